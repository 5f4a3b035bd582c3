using System;
using System.Text.RegularExpressions;
using com.galdeno.santaquest.example;
using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;

namespace com.galdeno.santaquest.tests
{
	public sealed class PorridgeEatingTests
	{
		[Fact]
		public void PorridgeEatingPlaysFromTheMenuToGameOverAndBack()
		{
			using (Play play = new Play("GamesMenu", GameID.PorridgeEating))
			{
				Assert.Contains("[scene] PorridgeEating", play.Do("click PorridgeEating", "run 1"));
				Assert.Contains("Count Down: 3\n", play.Do("show"));
				string shown = play.Do("run 5", "show");
				Assert.DoesNotContain("Count Down", shown);
				Transform firstBowl = Play.Find<Touchable>("Bowl").transform;
				float x = firstBowl.position.x;

				string burnt = play.Do("tap Bowl", "tap Bowl", "run 1");
				Assert.Single(Regex.Matches(burnt, @"\[log\] multiplier: -0\.9"));
				Assert.Contains("[audio] burning", burnt);
				Assert.True(Play.Find<SpriteRenderer>("Burn").enabled);
				Assert.True(firstBowl.position.x > x);

				play.Do("run 5.5", "blow on", "run 0.8", "blow off");
				Assert.Equal(Touchable.Temperature.JustRight, Play.Find<Touchable>("Bowl").temperature);
				string eaten = play.Do("tap Bowl", "tap Bowl", "tap Bowl", "show", "run 1");
				Assert.Contains("Multiplier: 4x\n", eaten);
				Assert.Contains("[audio] empty bowl", eaten);
				Assert.Contains("[audio] just right", eaten);
				Assert.NotEqual("0", Play.Find<UILabel>("Score").text);

				play.Do("click Pause");
				Vector3 at = Play.Find<Touchable>("Bowl").transform.position;
				Assert.Contains("Paused Title: Paused\n", play.Do("run 1", "show"));
				Assert.Equal(at, Play.Find<Touchable>("Bowl").transform.position);
				play.Do("click Resume");
				Assert.True(Time.timeScale > 0f);
				Assert.Contains("Paused Title", play.Do("key Escape", "show"));
				Assert.Equal(0f, Time.timeScale);
				Assert.DoesNotContain("Paused Title", play.Do("key Escape", "show"));

				string taken = play.Do("run 4", "tap Powerup", "show");
				Assert.Contains("ScoreUp(Clone): Perfect Powerup\n", taken);
				Assert.Contains("Perfect Porridge Icon: [perfect porridge icon]\n", taken);
				Assert.Contains("Lives: 1\nLives Unit: Life\n", taken);

				string over = play.Do("run 30", "show");
				Assert.Contains("[games] score 101 submitted to YOUR_PORRIDGE_EATING_LEADERBOARD_ID", over);
				Assert.Contains("Lives: 0\n", over);
				Assert.Contains("Game Over Title: Game Over\n", over);
				Assert.Equal(0f, Time.timeScale);
				Assert.Contains("[scene] GamesMenu", play.Do("click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void PowerupsAddALifeSlowTimeAndGuardTheMouthForAWhile()
		{
			using (Play play = new Play("PorridgeEating", GameID.PorridgeEating))
			{
				HorizontalSpawnAndTouchGame game = QuietGame(play);

				Spawn(game, "powerupTouchablePrefabs", Touchable.Type.GainLife);
				Assert.Contains("Lives: 4\n", play.Do("tap Powerup", "show"));

				Spawn(game, "powerupTouchablePrefabs", Touchable.Type.Slow);
				play.Do("tap Powerup");
				Assert.Equal(0.5f, Time.timeScale);
				play.Do("key Escape");
				Assert.Equal(0f, Time.timeScale);
				play.Do("key Escape");
				Assert.Equal(0.5f, Time.timeScale);

				Spawn(game, "powerupTouchablePrefabs", Touchable.Type.Asbestos);
				string guarded = play.Do("tap Powerup", "show");
				Assert.Contains("ScoreUp(Clone): Asbestos Mouth Powerup\n", guarded);
				Assert.Contains("Asbestos Mouth Icon: [asbestos mouth icon]\n", guarded);
				Spawn(game, "normalTouchablePrefabs", Touchable.Type.Normal);
				guarded = play.Do("tap 640 360", "tap 640 360", "run 2");
				Assert.Equal(2, Regex.Matches(guarded, @"\[log\] multiplier: -").Count);
				Assert.Contains("[audio] too hot", guarded);
				Assert.False(Play.Find<SpriteRenderer>("Burn").enabled);

				// The guard lasts ten seconds of game time and the slowdown fifteen, both at about half speed.
				Assert.DoesNotContain("Asbestos Mouth Icon", play.Do("run 19", "show"));
				play.Do("run 11");
				Assert.True(Time.timeScale >= 1f);

				Spawn(game, "normalTouchablePrefabs", Touchable.Type.Normal);
				string burnt = play.Do("tap 640 360", "tap 640 360", "run 1");
				Assert.Single(Regex.Matches(burnt, @"\[log\] multiplier: -"));
				Assert.True(Play.Find<SpriteRenderer>("Burn").enabled);
			}
		}

		[Fact]
		public void GameOverUnlocksOnlyPassedThresholdsHoldsPauseAndRevives()
		{
			using (Play play = new Play("PorridgeEating", GameID.PorridgeEating))
			{
				HorizontalSpawnAndTouchGame game = Play.Find<HorizontalSpawnAndTouchGame>("Porridge Game");
				play.Do("run 3.5");
				Kit.Set(game, "lives", 1, "score", 250011);

				string over = play.Do("run 20");
				Assert.Contains("[games] achievement unlocked: ACHIEVEMENT_ID_COMPETENT_PORRIDGE_EATER", over);
				Assert.DoesNotContain("VETERAN", over);
				Assert.Contains("[games] score 250001 submitted", over);
				string held = play.Do("click Pause", "show");
				Assert.Contains("Revive: Buy 5 Revives\n", held);
				Assert.DoesNotContain("Paused Title", held);
				Assert.Equal(0f, Time.timeScale);

				SantaQuestStore.Instance.Grant(SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID, 2);
				string revived = play.Do("show", "click Revive", "show");
				Assert.Contains("Revive: Use Revive (2 Left)\n", revived);
				Assert.Contains("Lives: 3\n", revived);
				Assert.DoesNotContain("Game Over Title", revived.Substring(revived.IndexOf("Lives: 3", StringComparison.Ordinal)));
				Assert.True(Time.timeScale > 0f);

				play.Do("key Escape");
				Assert.Equal(0f, Time.timeScale);
				Assert.Contains("[scene] GamesMenu", play.Do("click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		/// <summary>
		/// The game after its countdown, with its own spawning held off so that only the test's
		/// bowls and powerups are on the screen.
		/// </summary>
		private static HorizontalSpawnAndTouchGame QuietGame(Play play)
		{
			HorizontalSpawnAndTouchGame game = Play.Find<HorizontalSpawnAndTouchGame>("Porridge Game");
			Kit.Set(game, "timeToNextSpawning", 1000f, "timeToNextPowerupSpawning", 1000f);
			play.Do("run 3.5");
			return game;
		}

		/// <summary>
		/// One of the game's prefabs of that type, at the middle of the screen.
		/// </summary>
		private static void Spawn(HorizontalSpawnAndTouchGame game, string prefabsField, Touchable.Type type)
		{
			Touchable[] prefabs = Play.Field<Touchable[]>(game, prefabsField);
			Touchable prefab = Array.Find(prefabs, touchable => touchable.type == type);
			UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 5f, 0f), Quaternion.identity);
		}
	}
}
