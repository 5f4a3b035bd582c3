/*
 * Plays the reindeer riding game through a scripted Play session and checks its scene, labels,
 * audio and game-services lines: catching, falling off, the multiplier, pause, game over,
 * achievements and revive. Each test opens a Play on a scene, sends it commands such as run, tilt,
 * click, key and show, and searches the text that Do returns. Score reads the Score label as a
 * number. Drop places one of the Game's spawn prefabs on a named object and steps one frame, so a
 * catch or a miss happens at once.
 */
using System.Globalization;
using com.galdeno.santaquest.example;
using com.galdeno.santaquest.reindeerriding;
using com.galdeno.santaquest.shared;
using Soomla.Store;
using UnityEngine;
using Xunit;
using Game = com.galdeno.santaquest.reindeerriding.Game;

namespace com.galdeno.santaquest.tests
{
	public sealed class ReindeerRidingTests
	{
		[Fact]
		public void ReindeerRidingPlaysFromTheMenuToGameOverAndBack()
		{
			using (Play play = new Play("GamesMenu", GameID.ReindeerRiding))
			{
				// The first second of run lets the menu load the scene. Each label check ends in a
				// newline so that it matches the whole label text and not just its start.
				string shown = play.Do("click ReindeerRiding", "run 1", "show");
				Assert.Contains("[scene] ReindeerRiding", shown);
				Assert.Contains("Count Down: 3\n", shown);
				Assert.Contains("Score: 0\n", shown);
				Assert.Contains("Lives: 3\n", shown);

				// Leaning right, the rider catches a lump of coal and falls off; the next rider sits up.
				string fell = play.Do("run 6", "tilt 0.3", "run 1.2", "tilt -0.3", "run 1.2", "tilt 0", "run 1.5");
				Assert.Contains("[audio] lump of coal caught", fell);
				Assert.Contains("[audio] fall", fell);
				Assert.Contains("Lives: 2\n", play.Do("tilt -0.3", "run 1.2", "tilt 0.3", "run 1.2", "tilt 0", "show"));

				// Half a second later a pudding reaches the new rider, raising the multiplier to
				// 2x.
				shown = play.Do("run 0.5", "show");
				Assert.Contains("[audio] pudding caught", shown);
				Assert.Contains("Multiplier: 2x\n", shown);
				Assert.Contains("ScoreUp(Clone): 7,000\n", shown);
				int score = Score();
				// One second at the 2x multiplier must add 2000 points; the range allows one point
				// either way for where the frame falls.
				play.Do("run 1");
				Assert.InRange(Score() - score, 1999, 2001);

				score = Score();
				// While paused, a second of run leaves the score unchanged.
				Assert.Contains("Paused Title: Paused\n", play.Do("click Pause", "run 1", "show"));
				Assert.Equal(score, Score());
				// Escape right after Resume pauses again, so time stops; a second Escape resumes,
				// and the score grows again.
				play.Do("click Resume", "key Escape");
				Assert.Equal(0f, Time.timeScale);
				play.Do("key Escape", "run 0.5");
				Assert.True(Score() > score);

				// With no pudding caught since, the multiplier is back at 1x by now.
				Assert.Contains("Multiplier: 1x\n", play.Do("run 8.5", "show"));
				// A full tilt unseats the rider. With one life left, the unit label switches to
				// the singular Life.
				shown = play.Do("tilt 1", "run 4", "show");
				Assert.Contains("Lives: 1\n", shown);
				Assert.Contains("Lives Unit: Life\n", shown);
				string over = play.Do("run 6", "show");
				// The score submitted at game over is the one the Score label shows.
				Assert.Contains("[games] score " + Score() + " submitted to YOUR_REINDEER_RIDING_LEADERBOARD_ID", over);
				Assert.Contains("Game Over Title: Game Over\n", over);
				Assert.Equal(0f, Time.timeScale);

				// Back leaves for the menu and sets the time scale back to 1.
				Assert.Contains("[scene] GamesMenu", play.Do("click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void CatchesCountForASeatedRiderAndOnlyMissedPuddingsResetTheMultiplier()
		{
			using (Play play = new Play("ReindeerRiding", GameID.ReindeerRiding))
			{
				// 3.5 seconds takes the game past its countdown, so catches count.
				play.Do("run 3.5");
				Drop(play, "Pudding", "Catcher");
				Drop(play, "Pudding", "Catcher");
				Drop(play, "Extra Life", "Catcher");
				Assert.Equal("3x", Play.Find<UILabel>("Multiplier").text);
				Assert.Equal("4", Play.Find<UILabel>("Lives").text);
				// Items that reach the Destroyer are misses. A missed extra life or lump of coal
				// leaves the multiplier alone; only a missed pudding resets it to 1x.
				Drop(play, "Extra Life", "Destroyer");
				Drop(play, "Lump Of Coal", "Destroyer");
				Assert.Equal("3x", Play.Find<UILabel>("Multiplier").text);
				Drop(play, "Pudding", "Destroyer");
				Assert.Equal("1x", Play.Find<UILabel>("Multiplier").text);

				// A lump of coal unseats the rider, who then catches nothing and earns nothing.
				Rider rider = Play.Find<Catcher>("Catcher").transform.parent.GetComponent<Rider>();
				Drop(play, "Lump Of Coal", "Catcher");
				Assert.True(rider.hasFallen);
				int score = Score();
				// The fallen rider's catcher still exists but is moving down, and nothing it
				// touches scores.
				float y = Play.Find<Catcher>("Catcher").transform.position.y;
				Assert.DoesNotContain("caught", Drop(play, "Pudding", "Catcher") + play.Do("run 0.5"));
				Assert.Equal(score, Score());
				Assert.True(Play.Find<Catcher>("Catcher").transform.position.y < y);

				// The next rider's own catcher catches again.
				play.Do("run 1.5");
				Assert.Equal("3", Play.Find<UILabel>("Lives").text);
				Assert.False(Play.Find<Catcher>("Catcher").transform.parent.GetComponent<Rider>().hasFallen);
				Assert.Contains("[audio] pudding caught", Drop(play, "Pudding", "Catcher"));
				Assert.Equal("2x", Play.Find<UILabel>("Multiplier").text);
			}
		}

		[Fact]
		public void GameOverUnlocksEachPassedThresholdAndOnlyAReviveGoesOn()
		{
			using (Play play = new Play("ReindeerRiding", GameID.ReindeerRiding))
			{
				// Thresholds are set so one game over passes competent and veteran but not
				// olympian, which must stay locked.
				Kit.Set(Play.Find<Game>("Game"), "competentScore", 1000, "veteranScore", 2000, "olympianScore", 1000000);
				string over = play.Do("run 3", "tilt 1", "run 12");
				Assert.Contains("[games] achievement unlocked: ACHIEVEMENT_ID_COMPETENT_REINDEER_RIDER", over);
				Assert.Contains("[games] achievement unlocked: ACHIEVEMENT_ID_VETERAN_REINDEER_RIDER", over);
				Assert.DoesNotContain("OLYMPIAN", over);
				Assert.Contains("[games] score", over);

				int score = Score();
				// At game over, Pause leaves time stopped and shows no pause menu.
				play.Do("click Pause", "run 1");
				Assert.Equal(0f, Time.timeScale);
				Assert.Null(Play.Find<UILabel>("Paused Title"));

				// With one revive in stock, Revive gives three lives, closes game over, restarts
				// time, and scoring continues.
				StoreInventory.GiveItem(SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID, 1);
				string revived = play.Do("tilt 0", "click Revive", "run 1", "show");
				Assert.Contains("Lives: 3\n", revived);
				Assert.DoesNotContain("Game Over Title", revived);
				Assert.Equal(1f, Time.timeScale);
				Assert.True(Score() > score);
			}
		}

		private static int Score()
		{
			// The label groups thousands, e.g. 7,000, so parsing allows separators and uses the
			// invariant culture, where the comma always means thousands.
			return int.Parse(Play.Find<UILabel>("Score").text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Puts one of the game's falling items on the named object, and runs the frame that
		/// finds it there.
		/// </summary>
		private static string Drop(Play play, string itemName, string ontoName)
		{
			// Array.Find gives the first prefab whose name matches exactly.
			Rigidbody[] items = Play.Field<Rigidbody[]>(Play.Find<Game>("Game"), "spawnPrefabs");
			Object.Instantiate(System.Array.Find(items, item => item.name == itemName), Play.Find<Transform>(ontoName).position, Quaternion.identity);
			// Step runs the frame in which the item meets the object; Do with no commands then
			// returns what that frame printed.
			Player.Step();
			return play.Do();
		}
	}
}
