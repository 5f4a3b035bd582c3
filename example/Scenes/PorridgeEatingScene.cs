using com.galdeno.santaquest.porridgeeating;
using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// Porridge eating: bowls spawn on the left and drift right past Santa's mouth; blowing into
	/// the microphone cools them, a tap eats, and a bowl that drifts off the right costs a life.
	/// </summary>
	public static class PorridgeEatingScene
	{
		/// <summary>
		/// Where bowls spawn, off the left of the screen, and where the destroyer takes them, off
		/// the right.
		/// </summary>
		private const float spawnX = -10f;
		private const float destroyerX = 11f;

		public static void Register()
		{
			Kit.AddScene("PorridgeEating", false, () =>
			{
				GameScene scene = new GameScene(GameID.PorridgeEating, 0f, 5f, 5f);

				// The game lives under the world root, so its countdown and spawning wait while
				// the first-play instructions hide the world.
				HorizontalSpawnAndTouchGame game = Kit.Add<HorizontalSpawnAndTouchGame>(Kit.Obj("Porridge Game", scene.world));
				Kit.Add<MicrophoneBlow>(Kit.Obj("Microphone", scene.world));
				GameObject destroyer = Kit.Obj("Destroyer", scene.world, destroyerX, 5f);
				Kit.Add<HorizontalSpawnAndTouchDestroyer>(destroyer, "game", game);
				Kit.Box(destroyer, 1f, 12f, 1f, true);

				// The game hides the flame itself; the burnt mouth starts hidden in the scene.
				GameObject burn = Kit.Obj("Burn", scene.world, 4f, 5f);
				Kit.SpriteArt(burn, "burnt mouth").enabled = false;
				Kit.Add<Animator>(burn);
				GameObject flame = Kit.Obj("Flame", scene.world, 4f, 6f);
				Kit.SpriteArt(flame, "flame");
				Kit.Add<Animator>(flame);

				GameObject music = Kit.Obj("Porridge Music", scene.world);
				AudioSource musicSource = Kit.Sound(music, AudioType.Music, Kit.Clip("porridge music", 120f));
				Kit.Add<PlayAudioOnEnable>(music, "audioSource", musicSource);

				Kit.Set(game,
					"hotporridgePowerup", false,
					"gameID", GameID.PorridgeEating,
					"competentAchievement", AchievementID.CompetentPorridgeEater,
					"veteranAchievement", AchievementID.VeteranPorridgeEater,
					"olympianAchievement", AchievementID.OlympianPorridgeEater,
					"eatPorridgeSound", Kit.Sound(Kit.Obj("Eat Sound", scene.world), AudioType.SoundEffect, Kit.Clip("eat porridge")),
					"emptyBowlSound", Kit.Sound(Kit.Obj("Empty Bowl Sound", scene.world), AudioType.SoundEffect, Kit.Clip("empty bowl")),
					"coldPorridgeVoiceClips", Kit.Clips("too cold", 2),
					"goodPorridgeVoiceClips", Kit.Clips("just right", 2),
					"hotPorridgeVoiceClips", Kit.Clips("too hot", 2),
					"burningPorridgeVoiceClips", Kit.Clips("burning", 2),
					"spawnParent", Kit.Obj("Spawned", scene.world).transform,
					"spawnXs", new float[] { spawnX },
					"normalTouchablePrefabs", new Touchable[] { BowlPrefab("Bowl", 3, 1.5f), BowlPrefab("Bowl Large", 5, 2f) },
					"bonanzaTouchablePrefabs", new Touchable[] { PlainBowlPrefab("Bowl Golden", Touchable.Type.Normal, Touchable.Temperature.JustRight, 3f) },
					"antiBonanzaTouchablePrefabs", new Touchable[] { PlainBowlPrefab("Bowl Empty", Touchable.Type.DoNothing, Touchable.Temperature.TooCold, 0f) },
					"powerupTouchablePrefabs", Powerups(),
					"musicToScaleToSpeed", musicSource,
					"multiplierAnimator", Kit.Add<Animator>(scene.multiplier.gameObject),
					"burnAnim", burn,
					"flameAnim", flame,
					"AsbestosMouth_icon", Kit.Sprite2D(scene.hud, "Asbestos Mouth Icon", "asbestos mouth icon", -600f, 250f),
					"SuperBreath_icon", Kit.Sprite2D(scene.hud, "Super Breath Icon", "super breath icon", -500f, 250f),
					"HotPorridge_icon", Kit.Sprite2D(scene.hud, "Hot Porridge Icon", "hot porridge icon", -400f, 250f),
					"PerfectPorridge_icon", Kit.Sprite2D(scene.hud, "Perfect Porridge Icon", "perfect porridge icon", -300f, 250f));

				scene.Finish(game);
			});
		}

		/// <summary>
		/// A porridge bowl whose Bowl sets its temperature; each tap eats a bite until it is empty.
		/// </summary>
		private static Touchable BowlPrefab(string name, int bites, float width)
		{
			return Kit.Prefab<Touchable>(name, bowl =>
			{
				Kit.Add<Bowl>(bowl, "multiplierChangeRateWhenNotBlowing", 0.05f);
				Touchable.Type[] nextTypes = new Touchable.Type[bites];
				nextTypes[bites - 1] = Touchable.Type.DoNothing;
				Kit.Add<Touchable>(bowl, "nextTypes", nextTypes, "nextSprites", Kit.Arts(name.ToLowerInvariant() + " eaten", 3));
				Kit.SpriteArt(bowl, name.ToLowerInvariant());
				Kit.Box(bowl, width, 1f);
			});
		}

		/// <summary>
		/// A bowl without a Bowl, so its temperature and points stay as set.
		/// </summary>
		private static Touchable PlainBowlPrefab(string name, Touchable.Type type, Touchable.Temperature temperature, float touchPointsMultiplier)
		{
			return Kit.Prefab<Touchable>(name, bowl =>
			{
				Kit.Add<Touchable>(bowl,
					"_type", type,
					"temperature", temperature,
					"touchPointsMultiplier", touchPointsMultiplier,
					"nextTypes", new Touchable.Type[] { Touchable.Type.Normal, Touchable.Type.DoNothing },
					"nextSprites", Kit.Arts(name.ToLowerInvariant() + " eaten", 1));
				Kit.SpriteArt(bowl, name.ToLowerInvariant());
				Kit.Box(bowl, 1.5f, 1f);
			});
		}

		/// <summary>
		/// One powerup for each powerup type; a tap takes it, as its empty nextTypes destroy it.
		/// </summary>
		private static Touchable[] Powerups()
		{
			Touchable.Type[] types =
			{
				Touchable.Type.GainLife, Touchable.Type.Slow, Touchable.Type.Bonanza, Touchable.Type.AntiBonanza, Touchable.Type.OmniTarget,
				Touchable.Type.Asbestos, Touchable.Type.Superbreath, Touchable.Type.Hotporridge, Touchable.Type.PerfectPorridge
			};
			Touchable[] powerups = new Touchable[types.Length];
			for (int i = 0; i < types.Length; i++)
			{
				string name = "Powerup " + types[i];
				Touchable.Type type = types[i];
				powerups[i] = Kit.Prefab<Touchable>(name, powerup =>
				{
					Kit.Add<Touchable>(powerup, "_type", type, "nextTypes", new Touchable.Type[0]);
					Kit.SpriteArt(powerup, name.ToLowerInvariant());
					// Deeper than a bowl's, so a tap takes the powerup before a bowl behind it.
					Kit.Box(powerup, 1f, 1f, 2f);
				});
			}
			return powerups;
		}
	}
}
