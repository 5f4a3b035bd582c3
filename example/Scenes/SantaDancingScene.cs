using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// SantaDancing: dancers come in from the left on four lanes, as the spawn script says, and
	/// are tapped as they pass the target; the dance meter, its multiplier animation, powerups, and
	/// a trigger past the right edge where the dancers that nobody tapped leave.
	/// </summary>
	public static class SantaDancingScene
	{
		/// <summary>
		/// The world x where a tap scores best; the dancers come in at x -11 on four lanes.
		/// </summary>
		private const float targetX = 4f;

		public static void Register()
		{
			Kit.AddScene("SantaDancing", false, () =>
			{
				GameScene scene = new GameScene(GameID.SantaDancing, 0f, 5f, 5f);
				Kit.Set(scene.john, "autoStartIntro", true);
				Kit.SpriteArt(Kit.Obj("Stage", scene.world, 0f, 5f, 1f), "stage");
				Kit.SpriteArt(Kit.Obj("Target", scene.world, targetX, 5f, 0.5f), "target star");

				GameObject meter = Kit.Obj("Dance Meter", scene.world, -8f, 5f, 0.5f);
				Kit.SpriteArt(meter, "meter frame");
				Animator multiplierAnimator = Kit.Add<Animator>(meter);
				SpriteRenderer meterLevel = Kit.SpriteArt(Kit.Obj("Meter Level", meter.transform), "meter level");

				GameObject music = Kit.Obj("Dance Music", scene.world);
				AudioSource musicSource = Kit.Sound(music, AudioType.Music, Kit.Clip("dance music", 120f));
				Transform dancers = Kit.Obj("Dancers", scene.world).transform;

				GameObject gameObject = Kit.Obj("Dancing Game", scene.world);
				Kit.Sound(gameObject, AudioType.SoundEffect, Kit.Clip("click bell", 0.3f));
				DancingGame game = Kit.Add<DancingGame>(gameObject,
					"lameDanceVoiceClips", Kit.Clips("lame dance", 2),
					"slowDanceVoiceClips", Kit.Clips("slow dance", 2),
					"jiveDanceVoiceClips", Kit.Clips("jive dance", 2),
					"bodaciousDanceVoiceClips", Kit.Clips("bodacious dance", 2),
					"commandsPath", "DanceCommands",
					"spawnXs", new float[] { -11f },
					"spawnYs", new float[] { 2f, 4f, 6f, 8f },
					"targetX", targetX,
					"spawnParent", dancers,
					"normalTouchablePrefabs", new DanceTouchable[] {
						Dancer("Tap Dancer", DanceTouchable.Type.Normal, 1f),
						Dancer("Shake Dancer", DanceTouchable.Type.Normal, 1f),
						Dancer("Spotlight Dancer", DanceTouchable.Type.Normal, 1f) },
					"bonanzaTouchablePrefabs", new DanceTouchable[] { Dancer("Golden Dancer", DanceTouchable.Type.Normal, 2f) },
					"antiBonanzaTouchablePrefabs", new DanceTouchable[] { Dancer("Clumsy Dancer", DanceTouchable.Type.DoNothing, 0f) },
					"powerupTouchablePrefabs", new DanceTouchable[] {
						Dancer("Slow Motion", DanceTouchable.Type.Slow, 1f),
						Dancer("Extra Life", DanceTouchable.Type.GainLife, 1f) },
					"musicToScaleToSpeed", musicSource,
					"multiplierAnimator", multiplierAnimator,
					"meterLevel", meterLevel);

				GameObject destroyer = Kit.Obj("Dance Destroyer", scene.world, 11f, 5f);
				Kit.Box(destroyer, 1f, 12f, 1f, true);
				Kit.Add<DanceDestroyer>(destroyer, "game", game);

				// The game waits behind its intro panel until a tap, while John reads the intro.
				scene.Finish(game);
				GameObject intro = Kit.Obj("Game Intro", scene.ui);
				Kit.Label(intro.transform, "Game Intro Text", "Tap each dancer as it reaches the star: tap to start");
				Kit.Add<PlayGameIntro>(Kit.Obj("Play Game Intro", scene.ui), "game", game, "intro", intro);
			});
		}

		/// <summary>
		/// A dancer that waves along its lane to the right and, unless it does nothing, leaves when
		/// tapped.
		/// </summary>
		private static DanceTouchable Dancer(string name, DanceTouchable.Type type, float touchPointsMultiplier)
		{
			return Kit.Prefab<DanceTouchable>(name, dancer =>
			{
				Kit.SpriteArt(dancer, name.ToLowerInvariant());
				Kit.Box(dancer, 1f, 1.5f);
				Kit.Add<DanceTouchable>(dancer,
					"_type", type,
					"nextTypes", new DanceTouchable.Type[0],
					"nextSprites", new Sprite[0],
					"touchPointsMultiplier", touchPointsMultiplier,
					"velocityX", 3f);
			});
		}
	}
}
