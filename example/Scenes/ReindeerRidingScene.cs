using com.galdeno.santaquest.reindeerriding;
using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;
using Game = com.galdeno.santaquest.reindeerriding.Game;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// Reindeer riding: the reindeer bucks, tilting balances it, and its rider leans to catch the
	/// falling puddings. The rider prefab carries the catcher, so each life's catcher refers to its
	/// own rider; the destroyer below takes missed items and fallen riders.
	/// </summary>
	public static class ReindeerRidingScene
	{
		public static void Register()
		{
			Kit.AddScene("ReindeerRiding", false, () =>
			{
				GameScene scene = new GameScene(GameID.ReindeerRiding, 0f, 5f, 7f);
				Rigidbody pudding = Item("Pudding", Catchable.Type.Normal, 0, Kit.Prefab<Transform>("Pudding Splash", splash =>
				{
					Kit.SpriteArt(splash, "pudding splash");
					Kit.Box(splash, 0.4f, 0.4f);
					Kit.Add<Rigidbody>(splash);
				}));
				Game game = Kit.Add<Game>(scene.world.gameObject,
					"goodCatchVoiceClips", Kit.Clips("good catch", 3),
					"spawnParent", Kit.Obj("Spawned", scene.world).transform,
					"spawnPrefabs", new Rigidbody[] {
						pudding,
						pudding,
						pudding,
						Item("Lump Of Coal", Catchable.Type.LoseLife, 1),
						Item("Extra Life", Catchable.Type.GainLife, 2) });

				GameObject reindeer = Kit.Obj("Reindeer", scene.world, 0f, 1f);
				Kit.SpriteArt(reindeer, "reindeer");
				Kit.Add<Rigidbody>(reindeer).useGravity = false;
				Animation buck = Kit.Add<Animation>(reindeer);
				AnimationState buckState = new AnimationState();
				buckState.name = "buck";
				buck.states.Add(buckState);
				Kit.Set(game, "reindeer", Kit.Add<Reindeer>(reindeer,
					"game", game,
					"smoothedAccelerationX", new SmoothedAccelerationX(),
					"buckAnimation", buck,
					"riderPrefab", RiderPrefab()));

				GameObject destroyer = Kit.Obj("Destroyer", scene.world, 0f, -4f);
				Kit.Box(destroyer, 40f, 2f, 1f, true);
				Kit.Add<Destroyer>(destroyer, "game", game);

				scene.Finish(game);
			});
		}

		/// <summary>
		/// The rider, who holds the catcher: a trigger where the raised hands reach, so that it
		/// swings out to the side as the reindeer tilts.
		/// </summary>
		private static Rider RiderPrefab()
		{
			return Kit.Prefab<Rider>("Rider", rider =>
			{
				Kit.SpriteArt(rider, "rider legs");
				Kit.Box(rider, 1f, 1f);
				GameObject torso = Kit.Obj("Torso", rider.transform, 0f, 1f);
				Kit.SpriteArt(torso, "rider torso");
				Kit.Add<Rider>(rider,
					"fallVoiceClips", Kit.Clips("fall", 2),
					"torso", torso.transform,
					"armsRenderer", Kit.SpriteArt(Kit.Obj("Arms", torso.transform, 0f, 0.5f), "calm arms 1"),
					"faceRenderer", Kit.SpriteArt(Kit.Obj("Face", torso.transform, 0f, 1f), "calm face"),
					"blinkRenderer", Kit.SpriteArt(Kit.Obj("Blink", torso.transform, 0f, 1f), "blink 1"),
					"calmArms", Kit.Arts("calm arms", 2),
					"mediumArms", Kit.Arts("medium arms", 2),
					"panicArms", Kit.Arts("panic arms", 3),
					"calmFace", Kit.Art("calm face"),
					"mediumFace", Kit.Art("medium face"),
					"panicFace", Kit.Art("panic face"),
					"blinks", Kit.Arts("blink", 4));
				GameObject catcher = Kit.Obj("Catcher", rider.transform, 0f, 2.5f);
				Kit.Box(catcher, 1.5f, 1.5f, 1f, true);
				Kit.Add<Catcher>(catcher, "rider", rider.GetComponent<Rider>());
			});
		}

		/// <summary>
		/// A falling item, and the pieces that it leaves when caught.
		/// </summary>
		private static Rigidbody Item(string name, Catchable.Type type, int id, params Transform[] pieces)
		{
			return Kit.Prefab<Rigidbody>(name, item =>
			{
				Kit.SpriteArt(item, name.ToLowerInvariant());
				Kit.Box(item, 0.6f, 0.6f);
				Kit.Add<Rigidbody>(item);
				Kit.Add<Catchable>(item,
					"_type", type,
					"_id", id,
					"catchAudio", Kit.Sound(item, AudioType.SoundEffect, Kit.Clip(name.ToLowerInvariant() + " caught")),
					"prefabsToSpawnOnCatch", pieces);
			});
		}
	}
}
