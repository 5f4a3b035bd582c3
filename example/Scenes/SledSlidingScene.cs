using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// Sled sliding: the sled slides between four tracks by swipe while gifts, obstacles and
	/// pickups come from the right; gifts pile up in the sled and shield it from obstacles.
	/// </summary>
	public static class SledSlidingScene
	{
		/// <summary>
		/// Where things come in, off the right of the screen.
		/// </summary>
		private const float spawnX = 8f;

		private const float sledX = -4f;

		public static void Register()
		{
			Kit.AddScene("SledSliding", false, () =>
			{
				GameScene scene = new GameScene(GameID.SledSliding, 0f, 2.1f, 3.6f);
				Transform world = scene.world;
				SledGame game = Kit.Add<SledGame>(Kit.Obj("Sled Game", world),
					"lives", 3,
					"scoreDisplayBaseIncreaseSpeed", 2000,
					"baseSpeed", 0.1f,
					"fastSpeed", 0.2f,
					"crashVoiceClips", Kit.Clips("crash voice", 2),
					"pickupVoiceClips", Kit.Clips("pickup voice", 3));

				GameObject background = Kit.Obj("Background", world, 0f, 2.1f, 10f);
				Kit.Add<MeshRenderer>(background).material = new Material("snowy hills");
				Kit.Add<BackgroundScrollerScript>(background, "game", game);

				Transform spawned = Kit.Obj("Spawned", world).transform;
				GameObject gift = Mover("Gift", "item", "gift");
				GameObject sled = Sled(game, world, spawned, gift);

				GameObject catcher = Kit.Obj("Catcher", world, -8f, 2.1f);
				Kit.Box(catcher, 1f, 20f, 40f, true);
				Kit.Set(game, "sled", sled, "catcher", Kit.Add<SledGameCatcher>(catcher, "game", game));

				// The spawners start their timers at Start, so they stay outside the game roots:
				// hidden by the instructions, they would lose those timers for good. What they
				// spawn goes under the world, and waits there while the instructions show.
				GameObject[] things =
				{
					gift,
					gift,
					Mover("Rock", "obstacle", "rock"),
					Mover("Tree", "obstacle", "tree"),
					Mover("Star", "powerup_score", "star"),
					Mover("Boost", "powerup_speed", "boost"),
					Mover("Net Pickup", "powerup_net", "net pickup"),
					Mover("Heart", "powerup_life", "heart"),
				};
				Kit.Add<SledSpawnScript>(Kit.Obj("Spawner", null, spawnX, 2.1f), "game", game, "spawnParent", spawned, "objectPrefabs", things);
				GameObject snowSpawner = Kit.Obj("Snow Spawner", null, spawnX, -1.2f);
				Kit.Box(snowSpawner, 0.5f, 0.6f, 1f, true);
				Kit.Add<SledSnowSpawnScript>(snowSpawner, "game", game, "spawnParent", spawned, "SpawnInterval", 1f,
					"objectPrefabs", new GameObject[] { Snow("Snow Drift", 6f), Snow("Snow Bank", 5f) });

				scene.Finish(game);
			});
		}

		/// <summary>
		/// The sled with John kicking it along, its gift piles and net, and its front.
		/// </summary>
		private static GameObject Sled(SledGame game, Transform world, Transform spawned, GameObject gift)
		{
			GameObject sled = Kit.Obj("Sled", world, sledX, game.y_positions[0], -0.5f);
			Kit.SpriteArt(sled, "sled");
			Kit.Box(sled, 1.6f, 0.8f);
			Kit.Add<SledController>(sled, "game", game);

			// The piles and the net have small boxes, so that `show` lists them.
			string[] piles = { "Gifts Few", "Gifts Some", "Gifts Many" };
			int[] least = { 1, 3, 6 };
			for (int i = 0; i < piles.Length; i++)
			{
				GameObject pile = Kit.Obj(piles[i], sled.transform, -0.1f, 0.3f + 0.2f * i, -0.1f);
				Kit.SpriteArt(pile, piles[i].ToLowerInvariant()).enabled = false;
				Kit.Box(pile, 1f, 0.3f);
				Kit.Add<SledGiftController>(pile, "game", game, "MinGiftsToShow", least[i], "MaxGiftsToShow", (i < 2) ? least[i + 1] - 1 : game.MaxNumGiftsInSled);
			}
			GameObject net = Kit.Obj("Net", sled.transform, -0.1f, 0.5f, -0.2f);
			Kit.SpriteArt(net, "net").enabled = false;
			Kit.Box(net, 1.2f, 0.4f);
			Kit.Add<SledNetController>(net, "game", game, "MinGiftsToShow", 0, "MaxGiftsToShow", game.MaxNumGiftsInSled);

			GameObject johnRun = Kit.Obj("John Run", sled.transform, -1.3f, 0.4f);
			Kit.SpriteArt(johnRun, "john run");
			Animator kick = Kit.Add<Animator>(johnRun);
			GameObject johnCollide = Kit.Obj("John Collide", sled.transform, -1.3f, 0.4f);
			Kit.SpriteArt(johnCollide, "john collide").enabled = false;
			Animator collide = Kit.Add<Animator>(johnCollide);
			Kit.Set(game, "johnRun", johnRun, "johnCollide", johnCollide);

			GameObject front = Kit.Obj("Sled Front", sled.transform, 1.3f, 0f);
			Kit.Box(front, 0.8f, 0.8f, 2f, true);
			Kit.Add<SledFrontCollider>(front,
				"game", game,
				"spawnParent", spawned,
				"objectPrefabs", new GameObject[] { gift },
				"itemEffect", Kit.Add<ParticleSystem>(Kit.Obj("Sparkle", front.transform)),
				"obstacleEffect", Kit.Add<ParticleSystem>(Kit.Obj("Snow Burst", front.transform)),
				"kick", kick,
				"collide", collide,
				"pickupGiftSound", Kit.Sound(front, AudioType.SoundEffect, Kit.Clip("gift pickup")),
				"pickupPowerupSound", Kit.Sound(front, AudioType.SoundEffect, Kit.Clip("powerup pickup")),
				"crashSound", Kit.Sound(front, AudioType.SoundEffect, Kit.Clip("crash")));
			return sled;
		}

		/// <summary>
		/// Something that slides in along a track: the tagged child carries the mover and the box,
		/// and a kinematic body that the sled's front wakes when it throws a gift out.
		/// </summary>
		private static GameObject Mover(string name, string tag, string art)
		{
			return Kit.Prefab<Transform>(name, root =>
			{
				GameObject body = Kit.Obj(name, root.transform);
				body.tag = tag;
				Kit.SpriteArt(body, art);
				Kit.Box(body, 1f, 1f);
				Kit.Add<Rigidbody>(body, "isKinematic", true, "useGravity", false, "mass", 3f);
				Kit.Add<SledMoverScript>(body);
			}).gameObject;
		}

		private static GameObject Snow(string name, float width)
		{
			return Kit.Prefab<Transform>(name, root =>
			{
				GameObject drift = Kit.Obj(name, root.transform);
				drift.tag = "snow";
				Kit.SpriteArt(drift, name.ToLowerInvariant());
				Kit.Box(drift, width, 0.6f);
				Kit.Add<SledMoverScript>(drift);
			}).gameObject;
		}
	}
}
