/*
 * Drives Play runs from the games menu and checks how an unplayed game's instructions gate its
 * start, and how the social buttons reach the games service. Each Do call returns only what was
 * printed since the previous call, so every assertion reads one step's output, while Output holds
 * the whole run.
 */
using System.Linq;
using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;

namespace com.galdeno.santaquest.tests
{
	public sealed class GameIntroAndSocialTests
	{
		[Fact]
		public void FirstPlayShowsInstructionsUntilATapAndTheNextPlayStartsWithoutThem()
		{
			using (Play play = new Play("GamesMenu"))
			{
				// An unplayed game opens on its instructions: the intro audio starts, there is no
				// countdown and no Game object yet, and the camera shows the instructions colour.
				string shown = play.Do("click CandyCaneWalking", "run 1", "show");
				Assert.Contains("[games] achievement unlocked: ACHIEVEMENT_ID_WALK_THE_LINE", play.Output);
				Assert.Contains("Instructions Text: ", shown);
				Assert.Contains("[audio] intro 1 ", shown);
				Assert.DoesNotContain("Count Down", shown);
				Assert.DoesNotContain(Player.Find("Game"), gameObject => gameObject.name == "Game");
				Assert.Equal((Color)new Color32(107, 139, 139, 255), Camera.main.backgroundColor);
				Assert.Contains("[audio] intro 2 ", play.Do("run 2"));

				// A tap dismisses the instructions, starts the countdown at 3, changes the
				// background and stops the intro before its third line.
				shown = play.Do("tap 640 360", "show");
				Assert.DoesNotContain("Instructions Text", shown);
				Assert.Contains("Count Down: 3\n", shown);
				Color gameColor = Camera.main.backgroundColor;
				Assert.NotEqual((Color)new Color32(107, 139, 139, 255), gameColor);
				Assert.DoesNotContain("[audio] intro 3", play.Do("run 3"));

				// After one play, reopening the game skips its instructions and reuses the same
				// background colour.
				shown = play.Do("click Pause", "click Back", "run 1", "click CandyCaneWalking", "run 1", "show");
				Assert.Contains("[scene] CandyCaneWalking", shown);
				Assert.DoesNotContain("Instructions Text", shown);
				Assert.Contains("Count Down: ", shown);
				Assert.Equal(gameColor, Camera.main.backgroundColor);

				// Closed before John's first line starts, the intro stays silent.
				play.Do("click Pause", "click Back", "run 1", "click ReindeerRiding", "run 0.3");
				Assert.Contains("Instructions Text: ", play.Do("show"));
				Assert.DoesNotContain("[audio] intro", play.Do("tap 640 360", "run 2"));
				Assert.Equal(0, Play.Find<Animator>("John Dunsworth").GetInteger("state"));
			}
		}

		[Fact]
		public void SocialButtonsSignInFirstThenShowWhatEarlierGamesGave()
		{
			using (Play play = new Play("GamesMenu"))
			{
				// With a fresh client, Achievements only plays a click at first; signing in
				// follows within half a second.
				Play.SignOut();
				Assert.Equal("[audio] click\n", play.Do("click Achievements"));
				Assert.Equal("[games] signing in\n[games] signed in as Local Player\n[games] achievements: none unlocked\n", play.Do("run 0.5"));

				Assert.Contains("[games] achievement unlocked: ACHIEVEMENT_ID_BARE_BACK_RIDING", play.Do("click ReindeerRiding", "run 1", "key Escape"));
				string over = play.Do("tilt 1", "run 20", "tilt 0");
				// The score is the third word of the single score line, and the leaderboard must
				// report it as the best score.
				string score = over.Split('\n').Single(line => line.StartsWith("[games] score ")).Split(' ')[2];
				Assert.Contains("[games] leaderboard YOUR_REINDEER_RIDING_LEADERBOARD_ID: best " + score + "\n", play.Do("click Leaderboard", "run 0.5"));
				Assert.Contains("[games] achievements: ACHIEVEMENT_ID_BARE_BACK_RIDING\n", play.Do("click Back", "run 1", "click Achievements", "run 0.5"));
			}
		}
	}
}
