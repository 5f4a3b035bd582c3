using com.galdeno.santaquest.presentstacking;
using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;
using Game = com.galdeno.santaquest.presentstacking.Game;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// PresentStacking: tilting moves a stack of presents under the ones that fall; a tap on a
	/// falling present swaps its colour, and the stack sinks and drops its bottom as it grows.
	/// </summary>
	public static class PresentStackingScene
	{
		/// <summary>
		/// A present's box is taller than its art: with no collision response a falling present
		/// sinks into the top, and its first overlapping frame must still see it 0.8 above. Its
		/// drag holds a fall under 5 units a second, 0.16 a frame at normal speed.
		/// </summary>
		private const float presentBoxHeight = 1.4f;
		private const float presentDrag = 2f;

		private const float catcherY = -3f;

		public static void Register()
		{
			Kit.AddScene("PresentStacking", false, () =>
			{
				GameScene scene = new GameScene(GameID.PresentStacking, 0f, 3.5f, 8.5f);
				// The game is the world root, so that while the first play's instructions show it
				// neither counts down nor pauses on the Escape that closes them.
				Game game = Kit.Add<Game>(scene.world.gameObject,
					"goodCatchVoiceClips", Kit.Clips("good catch", 3),
					"badCatchVoiceClips", Kit.Clips("bad catch", 2));

				Catchable red = Present("Red Present", Catchable.Type.Normal, 0);
				Catchable green = Present("Green Present", Catchable.Type.Normal, 1);
				Catchable blue = Present("Blue Present", Catchable.Type.Normal, 2);
				Catchable coal = Present("Coal", Catchable.Type.LoseLife, 3);
				Catchable heart = Present("Heart Present", Catchable.Type.GainLife, 4);
				Catchable clock = Present("Clock Present", Catchable.Type.Slow, 5);
				Catchable star = Present("Star Present", Catchable.Type.Bonanza, 6);
				Catchable evasive = Present("Evasive Present", Catchable.Type.Evasive, 7);
				// Heavier, so that its random pushes make it dodge rather than fly off the stack's reach.
				evasive.rigidbody.mass = 4f;
				Kit.Set(red, "_catchablePrefabsToSpawnOnTouch", new Catchable[] { green, blue });
				Kit.Set(green, "_catchablePrefabsToSpawnOnTouch", new Catchable[] { blue, red });
				Kit.Set(blue, "_catchablePrefabsToSpawnOnTouch", new Catchable[] { red, green });

				Transform spawnParent = Kit.Obj("Presents", scene.world).transform;
				GameObject catcher = Kit.Obj("Catcher", scene.world, 0f, catcherY);
				SmoothedAccelerationX smoothedAccelerationX = new SmoothedAccelerationX();
				smoothedAccelerationX.minDeltaValueMagnitude = 0.001f;
				Kit.Set(game, "catcher", Kit.Add<Catcher>(catcher,
					"game", game,
					"smoothedAccelerationX", smoothedAccelerationX,
					"spawnParent", spawnParent,
					"normalCatchablePrefabs", new Catchable[] { red, green, blue, red, green, blue, coal, coal, heart, clock, star, evasive },
					"bonanzaCatchablePrefabs", new Catchable[] { red, green, blue, evasive, evasive }));

				GameObject leaningBase = Kit.Obj("Leaning Base", catcher.transform);
				Kit.SpriteArt(leaningBase, "hands");
				Kit.Box(leaningBase, 2f, 1f);
				Kit.Add<Catchable>(leaningBase, "game", game, "isTop", true, "_catchablePrefabsToSpawnOnTouch", new Catchable[0]);

				// Below the stack's lowest present, which stays at most six under the top.
				GameObject destroyer = Kit.Obj("Destroyer", scene.world, 0f, catcherY - 5f);
				Kit.Box(destroyer, 30f, 2f, 1f, true);
				Kit.Add<Destroyer>(destroyer, "game", game);

				GameObject background = Kit.Obj("Background", scene.world, 0f, catcherY - 2f, 5f);
				background.transform.localScale = new Vector3(30f, 1f, 1f);
				Kit.Add<Background>(background,
					"catcherTransform", catcher.transform,
					"generateMeshOnAwake", true,
					"controlPoints", new Background.ControlPoint[] {
						Point(0f, new Color(0.55f, 0.75f, 0.95f)),
						Point(40f, new Color(0.1f, 0.2f, 0.5f)),
						Point(80f, new Color(0.02f, 0.02f, 0.1f)) });

				scene.Finish(game);
			});
		}

		/// <summary>
		/// A falling present with its art, box, rigidbody and sounds; it swaps into nothing on a
		/// tap until given prefabs to spawn.
		/// </summary>
		private static Catchable Present(string name, Catchable.Type type, int id)
		{
			return Kit.Prefab<Catchable>(name, present =>
			{
				Kit.SpriteArt(present, name.ToLowerInvariant());
				Kit.Box(present, 1f, presentBoxHeight);
				Kit.Add<Rigidbody>(present, "drag", presentDrag);
				Kit.Add<Catchable>(present,
					"_type", type,
					"_id", id,
					"catchAudio", Kit.Sound(present, AudioType.SoundEffect, Kit.Clip("catch", 0.3f)),
					"fumbleAudio", Kit.Sound(present, AudioType.SoundEffect, Kit.Clip("fumble", 0.3f)),
					"_catchablePrefabsToSpawnOnTouch", new Catchable[0]);
			});
		}

		private static Background.ControlPoint Point(float t, Color color)
		{
			Background.ControlPoint point = new Background.ControlPoint();
			point.t = t;
			point.color = color;
			return point;
		}
	}
}
