using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.galdeno.santaquest.example;
using com.galdeno.santaquest.porridgeeating;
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

				// The first bowls come just right: each bite scores and raises the multiplier.
				string eaten = play.Do("tap Bowl", "tap Bowl", "run 1", "show");
				Assert.Equal(2, Regex.Matches(eaten, @"\[log\] multiplier: 0\.9").Count);
				Assert.Contains("[audio] just right", eaten);
				Assert.Contains("Multiplier: 2x\n", eaten);
				Assert.True(firstBowl.position.x > x);

				// Blowing cools them past just right.
				play.Do("run 5.5", "blow on", "run 0.8", "blow off");
				Assert.Equal(Touchable.Temperature.TooCold, Play.Find<Touchable>("Bowl").temperature);
				string cold = play.Do("tap Bowl", "run 1", "show");
				Assert.Contains("[audio] too cold", cold);
				Assert.Contains("Multiplier: 1x\n", cold);

				play.Do("click Pause");
				Vector3 at = Play.Find<Touchable>("Bowl").transform.position;
				Assert.Contains("Paused Title: Paused\n", play.Do("run 1", "show"));
				Assert.Equal(at, Play.Find<Touchable>("Bowl").transform.position);
				play.Do("click Resume");
				Assert.True(Time.timeScale > 0f);
				Assert.Contains("Paused Title", play.Do("key Escape", "show"));
				Assert.Equal(0f, Time.timeScale);
				Assert.DoesNotContain("Paused Title", play.Do("key Escape", "show"));

				// Bowls that nobody eats cost a life each.
				string over = play.Do("run 4", "show");
				Assert.Contains("[games] score 0 submitted to YOUR_PORRIDGE_EATING_LEADERBOARD_ID", over);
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

				// A hot porridge pickup makes the next bowl start like unto hellfire, and the guard
				// keeps it from burning.
				Take(play, game, Touchable.Type.Hotporridge);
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

				Take(play, game, Touchable.Type.Hotporridge);
				Spawn(game, "normalTouchablePrefabs", Touchable.Type.Normal);
				string burnt = play.Do("tap 640 360", "tap 640 360", "run 1");
				Assert.Single(Regex.Matches(burnt, @"\[log\] multiplier: -"));
				Assert.True(Play.Find<SpriteRenderer>("Burn").enabled);
			}
		}

		[Fact]
		public void BowlsStartJustRightForThirtySecondsThenByTheOddsUnlessAPickupHoldsForTenSeconds()
		{
			using (Play play = new Play("PorridgeEating", GameID.PorridgeEating))
			{
				// Just right for thirty seconds, like unto hellfire while a hot porridge pickup holds,
				// three in five just right up to sixty seconds and none after, unless a perfect
				// porridge pickup holds.
				HorizontalSpawnAndTouchGame game = QuietGame(play);
				List<string> starts = new List<string> { Starts(game) };
				Take(play, game, Touchable.Type.Hotporridge);
				starts.Add(Starts(game));
				play.Do("run 10.5");
				starts.Add(Starts(game));
				play.Do("run 20");
				starts.Add(Starts(game));
				play.Do("run 30");
				starts.Add(Starts(game));
				Take(play, game, Touchable.Type.PerfectPorridge);
				starts.Add(Starts(game));
				play.Do("run 10.5");
				starts.Add(Starts(game));
				Assert.Equal(new[] {
					"1 1 1 1",
					"-1 -1 -1 -1",
					"1 1 1 1",
					"-0.7 1 1 1",
					"0 -0.8 -0.6 -0.2",
					"1 1 1 1",
					"-1 -0.1 -0.9 -0.5" }, starts);
			}
		}

		[Fact]
		public void BlowingHoldsOnEveryFrameOnceRecordedAcrossTheLoopingClipsEnd()
		{
			using (Play play = new Play("PorridgeEating", GameID.PorridgeEating))
			{
				MicrophoneBlow microphone = Play.Find<MicrophoneBlow>("Microphone");
				play.Do("blow on");
				Player.Step();
				Assert.False(microphone.blowing);
				for (int frame = 0; frame < 90; frame++)
				{
					Player.Step();
					Assert.True(microphone.blowing);
				}
				play.Do("blow off", "run 0.1");
				Assert.False(microphone.blowing);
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
		private static Touchable Spawn(HorizontalSpawnAndTouchGame game, string prefabsField, Touchable.Type type)
		{
			Touchable[] prefabs = Play.Field<Touchable[]>(game, prefabsField);
			Touchable prefab = Array.Find(prefabs, touchable => touchable.type == type);
			return (Touchable)UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 5f, 0f), Quaternion.identity);
		}

		/// <summary>
		/// A powerup of that type, tapped.
		/// </summary>
		private static void Take(Play play, HorizontalSpawnAndTouchGame game, Touchable.Type type)
		{
			Spawn(game, "powerupTouchablePrefabs", type);
			play.Do("tap Powerup");
		}

		/// <summary>
		/// The multipliers, to a tenth, that four new bowls start at, 1 being just right and -1 like
		/// unto hellfire, after their first frame; the bowls are then taken away.
		/// </summary>
		private static string Starts(HorizontalSpawnAndTouchGame game)
		{
			Touchable[] bowls = new Touchable[4];
			for (int i = 0; i < bowls.Length; i++)
			{
				bowls[i] = Spawn(game, "normalTouchablePrefabs", Touchable.Type.Normal);
			}
			Player.Step();
			string[] multipliers = new string[bowls.Length];
			for (int i = 0; i < bowls.Length; i++)
			{
				multipliers[i] = Math.Round(bowls[i].touchPointsMultiplier, 1).ToString();
				UnityEngine.Object.Destroy(bowls[i].gameObject);
			}
			Player.Step();
			return string.Join(" ", multipliers);
		}
	}
}
