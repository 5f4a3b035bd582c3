/*
 * Plays the candy cane walking game through the Play helper's text commands and checks the lines
 * they print, the shown screen and Time.timeScale. The first test goes from the games menu through
 * pause, steering and game over back to the menu. The other two deactivate the spawner's object
 * first, so each gate, checker or powerup comes only from Meet, which instantiates one of the
 * spawner's prefabs at the walker.
 */
using System;
using System.Linq;
using com.galdeno.santaquest.example;
using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace com.galdeno.santaquest.tests
{
	public sealed class CandyCaneWalkingTests
	{
		private CandyCaneSpawnScript spawner;

		[Fact]
		public void CandyCaneWalkingPlaysFromTheMenuToGameOverAndBack()
		{
			using (Play play = new Play("GamesMenu", GameID.CandyCaneWalking))
			{
				Assert.Contains("[scene] CandyCaneWalking", play.Do("click CandyCaneWalking", "run 1"));
				Assert.Contains("Count Down: 3\n", play.Do("show"));

				Assert.Contains("Paused Title: Paused\n", play.Do("key Escape", "run 1", "show"));
				Assert.Contains("Count Down: 3\n", play.Do("show"));
				Assert.DoesNotContain("Paused Title", play.Do("click Resume", "show"));
				play.Do("click Pause");
				Assert.Equal(0f, Time.timeScale);
				play.Do("key Escape");
				Assert.Equal(1f, Time.timeScale);
				Assert.DoesNotContain("Count Down", play.Do("run 3", "show"));

				Transform walker = Play.Find<CandyCaneController>("Walker").transform;
				play.Do("swipe up", "swipe up", "run 1");
				Assert.Equal(0.7f, walker.position.y);

				// Steers for the next gate for 20 seconds, then lets the gates pass.
				string played = string.Empty;
				// Eighty quarter-second runs. Before each run the test swipes toward the nearest
				// gate of either kind that is still ahead on x, so the walker stays in that gate's
				// lane.
				for (int i = 0; i < 80; i++)
				{
					GameObject gate = Player.Find("Gate").Concat(Player.Find("Striped Gate")).Where(g => g.transform.position.x > walker.position.x).OrderBy(g => g.transform.position.x).FirstOrDefault();
					if (gate != null && gate.transform.position.y != walker.position.y)
					{
						played += play.Do((gate.transform.position.y > walker.position.y) ? "swipe up" : "swipe down");
					}
					played += play.Do("run 0.25");
				}
				// The ninety-second run with no steering lets the remaining gates be missed until
				// the lives run out and the game-over screen and score submission appear.
				played += play.Do("run 90");
				Assert.Contains("[log] hit gate# ", played);
				Assert.Contains("[audio] dizzy", played);
				Assert.Contains("[games] score 14000 submitted to YOUR_CANDY_CANE_WALKING_LEADERBOARD_ID", played);
				string shown = play.Do("show");
				Assert.Contains("Game Over Title: Game Over\n", shown);
				Assert.Contains("Score: 14,000\n", shown);
				Assert.Contains("Lives: 0\n", shown);
				Assert.Contains("ScoreUp(Clone): MISS\n", shown);
				Assert.Equal(0f, Time.timeScale);

				Assert.Contains("[scene] GamesMenu", play.Do("click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void GatesScoreTimesTheMultiplierAndPowerupsLastTheirTime()
		{
			using (Play play = StartWithoutSpawning())
			{
				CandyCaneGame game = Play.Find<CandyCaneGame>("Candy Cane Game");
				Meet("Gate", 1);
				// The checker has the same id as the gate met just before it, so it trails that
				// gate and no MISS is shown; one gate at 1x gives 2,000.
				Meet("Checker", 1);
				string shown = play.Do("run 1.5", "show");
				Assert.Contains("Score: 2,000\n", shown);
				Assert.DoesNotContain("MISS", shown);

				Meet("Multiplier Powerup");
				Assert.Contains("Multiplier: 2x\n", play.Do("run 0.1", "show"));
				// At 2x one gate adds 4,000 (2,000 to 6,000); at 4x, after the score powerup, one
				// gate adds 8,000 (6,000 to 14,000).
				Meet("Gate", 2);
				Assert.Contains("Score: 6,000\n", play.Do("run 1.5", "show"));
				Assert.Contains("Multiplier: 1x\n", play.Do("run 9", "show"));

				Meet("Score Powerup");
				play.Do("run 0.1");
				Meet("Multiplier Powerup");
				Assert.Contains("Multiplier: 4x\n", play.Do("run 0.1", "show"));
				Meet("Gate", 3);
				Assert.Contains("Score: 14,000\n", play.Do("run 1.5", "show"));
				Assert.Contains("Multiplier: 1x\n", play.Do("run 9", "show"));

				Meet("Speed Powerup");
				Assert.Contains("Powerup begins! current Speed: 0.4", play.Do("run 0.1"));
				Assert.Equal(game.high_speed, game.speed);
				Assert.Contains("Powerup ends! current Speed: 0.2", play.Do("run 10"));

				Meet("Straight Powerup");
				play.Do("run 0.1");
				int lane = game.y_track;
				// The swipe direction depends on the lane, so the move stays in range from any
				// lane; later lane changes are then checked against the straight powerup.
				string swipe = (lane < 3) ? "swipe up" : "swipe down";
				play.Do(swipe);
				Assert.Equal(lane + ((lane < 3) ? 1 : -1), game.y_track);
				lane = game.y_track;
				play.Do("run 9.5");
				Assert.Equal(lane, game.y_track);
				play.Do("run 0.5");
				Assert.False(game.straight_powerup);
			}
		}

		[Fact]
		public void EveryThirdMissedGateCostsALifeAndTheLastEndsTheGameUntilRevived()
		{
			using (Play play = StartWithoutSpawning())
			{
				CandyCaneGame game = Play.Find<CandyCaneGame>("Candy Cane Game");
				// With competentScore 7999 and veteranScore 8000, a final score of 8000 must give
				// the competent achievement and not the veteran one.
				Kit.Set(game, "competentScore", 7999, "veteranScore", 8000);
				SantaQuestStore.Instance.Grant(SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID, 1);
				Meet("Score Powerup");
				play.Do("run 0.1");
				Meet("Gate", 5);
				play.Do("run 0.1");
				// Checker 5 follows gate 5. No gate has id 6, 7 or 8, so those three checkers are
				// misses: two leave four lives' worth at 3, and the third costs a life and resets
				// the multiplier.
				Meet("Checker", 5);
				Meet("Checker", 6);
				Assert.Contains("ScoreUp(Clone): MISS\n", play.Do("run 0.1", "show"));
				Meet("Checker", 7);
				play.Do("run 0.1");
				Assert.Contains("Lives: 3\n", play.Do("show"));
				Meet("Checker", 8);
				string shown = play.Do("run 0.1", "show");
				Assert.Contains("Lives: 2\n", shown);
				Assert.Contains("Multiplier: 1x\n", shown);

				// Six more misses take the last two lives and end the game; the one revive granted
				// above is offered.
				string over = MissGates(play, 6);
				Assert.Contains("[games] score 8000 submitted", over);
				Assert.Contains("ACHIEVEMENT_ID_COMPETENT_CANDY_CANE_WALKER", over);
				Assert.DoesNotContain("ACHIEVEMENT_ID_VETERAN_CANDY_CANE_WALKER", over);
				Assert.Contains("Revive: Use Revive (1 Left)\n", play.Do("show"));
				Assert.Equal(0f, Time.timeScale);

				shown = play.Do("click Revive", "show");
				Assert.Contains("Lives: 3\n", shown);
				Assert.DoesNotContain("Game Over Title", shown);
				Assert.Equal(1f, Time.timeScale);
				Assert.True(Play.Find<CandyCaneGameCatcher>("Catcher").enabled);

				// After the revive restores three lives, nine misses at three per life bring them
				// to zero again.
				MissGates(play, 9);
				Assert.Contains("Lives: 0\n", play.Do("click Pause", "show"));
				Assert.Equal(0f, Time.timeScale);
				Assert.Contains("[scene] GamesMenu", play.Do("key Escape", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		/// <summary>
		/// The game after its countdown, with the spawner stopped so that only placed movers come.
		/// </summary>
		private Play StartWithoutSpawning()
		{
			Play play = new Play("CandyCaneWalking", GameID.CandyCaneWalking);
			spawner = Play.Find<CandyCaneSpawnScript>("Spawner");
			// The spawner is deactivated before the 3.1 second run that passes the countdown, so
			// Meet is the only source of movers. Meet also reads the spawner's prefabs through
			// this field, so every test that calls Meet must start here.
			spawner.gameObject.SetActive(false);
			play.Do("run 3.1");
			return play;
		}

		/// <summary>
		/// A gate or powerup placed on the walker as the spawner would place it in the walker's
		/// lane, or a checker with the id of the gate it trails.
		/// </summary>
		private void Meet(string prefabName, int id = 0)
		{
			Vector3 walker = Play.Find<CandyCaneController>("Walker").transform.position;
			GameObject prefab = (prefabName == "Checker") ? spawner.checkerPrefab : Array.Find(spawner.objectPrefabs, candidate => candidate.name == prefabName);
			// A checker is placed at the walker's x on y and z zero. Gates and powerups are placed
			// in the walker's lane, 0.46 lower on z.
			Vector3 position = (prefabName == "Checker") ? new Vector3(walker.x, 0f, 0f) : new Vector3(walker.x, walker.y, walker.z - 0.46f);
			((GameObject)Object.Instantiate(prefab, position, Quaternion.identity)).GetComponent<CandyCaneMoverScript>().id = id;
		}

		private string MissGates(Play play, int count)
		{
			string printed = string.Empty;
			for (int i = 0; i < count; i++)
			{
				// Ids from 100 up match no placed gate, so each checker counts as a missed gate.
				Meet("Checker", 100 + i);
				printed += play.Do("run 0.1");
			}
			return printed;
		}
	}
}
