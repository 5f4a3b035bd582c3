/*
 * Plays the Santa dancing game and a scripted bowl scene, checking which dancers stand on which
 * lanes, how taps score, how misses drain the meter and then lives, and how the time scale
 * changes. Lanes lists a spawn parent's children in order, each with its rounded lane height and
 * whether it is hidden. Probe clones a dancer at a chosen x on a lane of its own, so a tap by name
 * hits only it. Meter reads the meter bar's vertical scale as points. The tests compare these
 * readings with what the dance script places over time.
 */
using System.Collections.Generic;
using com.galdeno.santaquest.example;
using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;

namespace com.galdeno.santaquest.tests
{
	public sealed class SantaDancingTests
	{
		/// <summary>
		/// The dancers or bowls under the spawn parent, oldest first, each as its name, lane
		/// height and whether it is hidden, e.g. "Tap Dancer 4 hidden".
		/// </summary>
		private static string Lanes(string spawnParent)
		{
			List<string> lanes = new List<string>();
			Transform parent = Play.Find<Transform>(spawnParent);
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				// Instantiated copies carry a (Clone) suffix; dropping it makes clones and
				// originals read alike.
				string name = child.name.Replace("(Clone)", string.Empty);
				// Heights round to the nearest even number, e.g. 3.9 / 2 = 1.95, which rounds to
				// 2, times 2 = 4, so small drift still names the lane.
				lanes.Add(name + " " + 2 * (int)System.Math.Round(child.position.y / 2f) + (child.renderer.enabled ? string.Empty : " hidden"));
			}
			return string.Join(", ", lanes);
		}

		/// <summary>
		/// A copy of a dancer of the game's, named Probe, at x on a lane of its own.
		/// </summary>
		private static void Probe(DanceTouchable dancer, float x, DanceTouchable.Type type = DanceTouchable.Type.Normal)
		{
			// y 9.6 is above the lanes 2 to 8 that the scripted dancers use.
			DanceTouchable probe = (DanceTouchable)Object.Instantiate(dancer, new Vector3(x, 9.6f, 0f), Quaternion.identity);
			probe.name = "Probe";
			probe._type = type;
			probe.transform.parent = dancer.transform.parent;
		}

		private static int Meter()
		{
			// Scales the bar's y by 500, so 0.3 reads 150 and a full scale of 1 reads 500.
			return (int)System.Math.Round(Play.Find<SpriteRenderer>("Meter Level").transform.localScale.y * 500f);
		}

		[Fact]
		public void SantaDancingPlaysFromTheMenuByItsScriptToGameOverAndBack()
		{
			using (Play play = new Play("GamesMenu"))
			{
				// Opening the scene from the menu unlocks the night-fever achievement at once.
				string opened = play.Do("click SantaDancing", "run 1");
				Assert.Contains("[scene] SantaDancing", opened);
				Assert.Contains("[games] achievement unlocked: ACHIEVEMENT_ID_SANTA_NIGHT_FEVER", opened);
				// On a first visit the instructions and intro show and no countdown runs; the
				// countdown only starts once the intro is tapped.
				string shown = play.Do("run 2", "show");
				Assert.Contains("Instructions Text: ", shown);
				Assert.Contains("Game Intro Text: ", shown);
				Assert.DoesNotContain("Count Down: ", shown);
				Assert.Contains("Count Down: 2\n", play.Do("tap Game Intro", "run 1.5", "show"));
				// Dance music and the first dancer come after the countdown, then the script's
				// dancers fill lanes 4 and 6.
				Assert.Contains("[audio] dance music", play.Do("run 2.6"));
				Assert.Equal("Tap Dancer 2", Lanes("Dancers"));
				play.Do("run 1");
				Assert.Equal("Tap Dancer 2, Tap Dancer 4, Shake Dancer 6", Lanes("Dancers"));

				string tapped = play.Do("run 4", "tap Tap Dancer");
				// The popup stands on the screen, in the UIRoot's centred space.
				Vector3 popup = Play.Find<Transform>("ScoreUp").localPosition;
				Assert.InRange(popup.x, -Screen.width / 2f, Screen.width / 2f);
				Assert.InRange(popup.y, -Screen.height / 2f, Screen.height / 2f);
				tapped += play.Do("run 0.4", "show", "tap Tap Dancer", "run 1.2");
				Assert.Contains("ScoreUp(Clone): 100\n", tapped);
				Assert.Contains("[audio] click bell", tapped);
				Assert.Contains("[audio] slow dance", tapped);
				// Escape pauses, and Escape again resumes, so the Pause click after it pauses once
				// more.
				shown = play.Do("key Escape", "run 1", "show");
				Assert.Contains("Paused Title: Paused\n", shown);
				Assert.Contains("Score: 140\n", shown);
				Assert.Equal(0f, Time.timeScale);
				play.Do("key Escape", "click Pause");
				Assert.Equal(0f, Time.timeScale);
				play.Do("click Resume");
				Assert.Equal(1f, Time.timeScale);

				play.Do("run 0.9");
				Assert.Equal("Shake Dancer 6, Tap Dancer 8, Spotlight Dancer 2, Tap Dancer 4, Tap Dancer 6, Spotlight Dancer 2, Shake Dancer 2", Lanes("Dancers"));
				play.Do("run 0.5");
				// Hidden dancers keep their places in the list. By now the game runs at 1.2 times
				// normal speed.
				Assert.Equal("Tap Dancer 8 hidden, Tap Dancer 4 hidden, Tap Dancer 6 hidden, Spotlight Dancer 2, Shake Dancer 2 hidden", Lanes("Dancers"));
				Assert.Equal(1.2f, Time.timeScale, 4);
				// Each of the two taps scores 100, and the multiplier popup after them goes from
				// 1x to 2x.
				tapped = play.Do("run 0.6", "tap 928 288", "tap 928 432", "run 0.5", "show");
				Assert.Contains("ScoreUp(Clone): 100\nScoreUp(Clone): 1x\nScoreUp(Clone): 100\nScoreUp(Clone): 2x\n", tapped);
				Assert.Contains("Lives Unit: Life\n", tapped);
				play.Do("run 2.5");
				Assert.Equal("Shake Dancer 2, Tap Dancer 2, Tap Dancer 4, Shake Dancer 6, Tap Dancer 8, Slow Motion 4, Spotlight Dancer 2", Lanes("Dancers"));
				// Tapping the slow-motion dancer sets the time scale to 0.5.
				play.Do("tap Slow Motion");
				Assert.Equal(0.5f, Time.timeScale);
				string over = play.Do("run 20", "show");
				Assert.Contains("[games] score ", over);
				Assert.Contains(" submitted to YOUR_SANTA_DANCING_LEADERBOARD_ID", over);
				Assert.Contains("Game Over Title: Game Over\n", over);
				Assert.Equal(0f, Time.timeScale);
				// At game over, Pause leaves time stopped.
				play.Do("click Pause");
				Assert.Equal(0f, Time.timeScale);
				Assert.Contains("[scene] GamesMenu", play.Do("click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
				// The achievements list ends with the one unlocked on opening.
				Assert.EndsWith(" ACHIEVEMENT_ID_SANTA_NIGHT_FEVER\n", play.Do("click Achievements", "run 0.5"));
				// On a second visit the instructions are skipped and the countdown starts by
				// itself.
				shown = play.Do("click SantaDancing", "run 3", "show");
				Assert.DoesNotContain("Instructions Text: ", shown);
				Assert.Contains("Count Down: 3\n", shown);
			}
		}

		[Fact]
		public void TapsScoreByDistanceToTheTargetAndMissesDrainTheMeterBeforeLives()
		{
			using (Play play = new Play("SantaDancing", GameID.SantaDancing))
			{
				// Taps the intro and runs past the countdown so dancers can be tapped.
				play.Do("tap Game Intro", "run 4.2");
				DanceTouchable dancer = Play.Find<DanceTouchable>("Tap Dancer");
				AudioSource voice = Play.Find<AudioSource>("John Dunsworth");
				// Positions step from far off to near; the last four repeat x 4 to show taps at
				// the same spot scoring more each time.
				float[] xs = { 5.5f, 4.3f, 2.8f, 1f, -0.5f, 5.5f, 4f, 4f, 4f, 4f };
				List<string> taps = new List<string>();
				foreach (float x in xs)
				{
					Probe(dancer, x);
					play.Do("tap Probe");
					List<GameObject> popups = new List<GameObject>(Player.Find("ScoreUp"));
					// A tap leaves a points popup and then a multiplier popup, as the 100 and 1x
					// lines above show, so the points are second from the end. Only the first word
					// of the voice clip's name is kept.
					taps.Add(Meter() + " " + popups[popups.Count - 2].GetComponent<UILabel>().text + " " + voice.clip.name.Split(' ')[0]);
				}
				// E.g. the first tap at 5.5 scores 0 with the meter at 0; at 4.3 it scores 100 and
				// the meter reads 100; a second tap at 5.5 scores 0 and drops the meter from 150
				// to 110. The four taps at x 4 score 800, 1,000, 1,200 and 1,400 and move the
				// voice from slow to jive to bodacious.
				Assert.Equal(new[] {
					"0 0 lame", "100 100 slow", "140 80 slow", "150 30 slow", "150 0 slow",
					"110 0 slow", "210 800 slow", "310 1,000 jive", "410 1,200 bodacious", "500 1,400 bodacious" }, taps);

				List<string> misses = new List<string>();
				foreach (DanceTouchable.Type type in new[] { DanceTouchable.Type.Normal, DanceTouchable.Type.GainLife, DanceTouchable.Type.Normal, DanceTouchable.Type.Normal, DanceTouchable.Type.Normal, DanceTouchable.Type.Normal })
				{
					// At x 10.4 a probe counts as missed within 0.1 seconds. Each missed Normal
					// takes 150 off the meter (500, 350, 200, 50), a missed GainLife takes
					// nothing, and the miss that meets 50 empties the meter and costs a life, as
					// does the next one.
					Probe(dancer, 10.4f, type);
					play.Do("run 0.1");
					misses.Add(Meter() + " " + Play.Find<UILabel>("Lives").text);
				}
				Assert.Equal(new[] { "350 3", "350 3", "200 3", "50 3", "0 2", "0 1" }, misses);
			}
		}

		/// <summary>
		/// HorizontalSpawnAndTouchGame's scripted branch, in a scene of its own that runs the
		/// dance script with two kinds of bowl; hide and show act at once on the bowls there are.
		/// </summary>
		[Fact]
		public void ScriptedBowlsSpawnAsTheScriptSaysAndStartOver()
		{
			// Builds a scene whose game reads the DanceCommands script with a tap bowl at index 0
			// and a shake bowl at index 1, and no powerups.
			Kit.AddScene("ScriptedBowls", false, () =>
			{
				GameScene scene = new GameScene(GameID.PorridgeEating, 0f, 5f, 5f);
				Touchable[] bowls = new Touchable[2];
				for (int i = 0; i < bowls.Length; i++)
				{
					bowls[i] = Kit.Prefab<Touchable>((i == 0) ? "Tap Bowl" : "Shake Bowl", bowl =>
					{
						Kit.SpriteArt(bowl, "bowl");
						Kit.Add<Touchable>(bowl, "nextTypes", new Touchable.Type[0], "nextSprites", new Sprite[0]);
					});
				}
				HorizontalSpawnAndTouchGame game = Kit.Add<HorizontalSpawnAndTouchGame>(Kit.Obj("Game", scene.world),
					"commandsPath", "DanceCommands",
					"spawnParent", Kit.Obj("Bowls", scene.world).transform,
					"normalTouchablePrefabs", bowls,
					"powerupTouchablePrefabs", new Touchable[0]);
				scene.Finish(game, false);
			});
			using (Play play = new Play("ScriptedBowls", GameID.PorridgeEating))
			{
				List<string> seen = new List<string>();
				// Runs add up, so the snapshots are taken at 3.9, 6.9, 7.9, 8.9 and 13.9 seconds.
				foreach (string seconds in new[] { "3.9", "3", "1", "1", "5" })
				{
					play.Do("run " + seconds);
					seen.Add(Lanes("Bowls"));
				}
				// The third snapshot hides every bowl at once; new bowls then spawn visible beside
				// hidden ones. The last shows them all again, and the script's opening bowls, Tap
				// 2, Tap 4 and Shake 6, start over.
				Assert.Equal(new[] {
					"",
					"Tap Bowl 2, Tap Bowl 4, Shake Bowl 6, Tap Bowl 8",
					"Tap Bowl 2 hidden, Tap Bowl 4 hidden, Shake Bowl 6 hidden, Tap Bowl 8 hidden",
					"Tap Bowl 2 hidden, Tap Bowl 4 hidden, Shake Bowl 6 hidden, Tap Bowl 8 hidden, Tap Bowl 4, Tap Bowl 6",
					"Tap Bowl 2, Tap Bowl 4, Shake Bowl 6, Tap Bowl 8, Tap Bowl 4, Tap Bowl 6, Shake Bowl 2, Tap Bowl 2, Tap Bowl 4, Shake Bowl 6" }, seen);
			}
		}
	}
}
