using com.galdeno.santaquest.example;
using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;

namespace com.galdeno.santaquest.tests
{
	public sealed class TiledGameTests
	{
		[Fact]
		public void TilesScrollInCatchesAndTapsScoreUntilGameOverThenBackToTheMenu()
		{
			using (Play play = new Play("TiledGame"))
			{
				Assert.Contains("Count Down: 3\n", play.Do("show"));
				string shown = play.Do("run 4", "show");
				Assert.DoesNotContain("Count Down", shown);
				Assert.Contains("Chain Tile(Clone) at (6.0, 0.0, 0.0)", shown);

				// A chain of one id: 50 at 1x, 50 at 2x, then 100 at 4x; the next tile is one
				// interval behind, and the score label rolls toward 200.
				shown = play.Do("run 3.5", "show");
				Assert.Contains("ScoreUp(Clone): 50\nScoreUp(Clone): 2x\nScoreUp(Clone): 100\nScoreUp(Clone): 4x\n", shown);
				Assert.Contains("Score: 132\nMultiplier: 4x\n", shown);
				Assert.Contains("Chain Tile(Clone) at (-8.0, 0.0, 0.0) [chain tile]\n", shown);
				Assert.Contains("Chain Tile(Clone) at (4.0, 0.0, 0.0) [chain tile]\n", shown);

				// Up a lane: a new id breaks the chain of three, and misses cost points and multiplier.
				shown = play.Do("swipe up", "run 1", "show");
				Assert.Contains("Catcher at (-4.0, 0.0, 0.0)", shown);
				Assert.Contains("ScoreUp(Clone): 200\nScoreUp(Clone): 1x\nScoreUp(Clone): 50\nScoreUp(Clone): 2x\n", shown);
				Assert.Contains("ScoreUp(Clone): -30\nScoreUp(Clone): 2x\n", play.Do("run 3", "show"));
				Assert.Equal(1.1f, Time.timeScale, 4);

				// A tapped goal scores; a missed one costs a life.
				Assert.Contains("[audio] goal hit", play.Do("swipe up", "run 0.5", "tap Goal Touchable"));
				Assert.Contains("Lives: 2\n", play.Do("run 1.5", "show"));
				Assert.Contains("[audio] gainlife hit", play.Do("run 1.3"));
				Assert.Contains("[audio] slow hit", play.Do("swipe up", "run 1.2"));
				Assert.Equal(0.55f, Time.timeScale, 4);

				Assert.Contains("Paused Title: Paused", play.Do("click Pause", "run 1", "show"));
				Assert.Equal(0f, Time.timeScale);
				play.Do("click Resume");
				Assert.Equal(0.55f, Time.timeScale, 4);
				play.Do("key Escape");
				Assert.Equal(0f, Time.timeScale);
				Assert.DoesNotContain("Paused Title", play.Do("key Escape", "show"));
				Assert.Equal(0.55f, Time.timeScale, 4);

				string played = play.Do("run 20", "show");
				Assert.Contains("[games] achievement unlocked: ACHIEVEMENT_ID_COMPETENT_CANDY_CANE_WALKER", played);
				Assert.DoesNotContain("VETERAN", played);
				Assert.Contains("[games] score 640 submitted to YOUR_CANDY_CANE_WALKING_LEADERBOARD_ID", played);
				Assert.Contains("Score: 640\n", played);
				Assert.Contains("Game Over Title: Game Over", played);
				Assert.Equal(0f, Time.timeScale);

				Assert.Contains("[scene] GamesMenu", play.Do("click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		/// <summary>
		/// A scene with its spawning stopped, so that only the items given to the game count.
		/// </summary>
		private static TiledGame Quiet(Play play)
		{
			Play.Find<TileSpawningPoint>("Tile Spawning Point").gameObject.SetActive(false);
			return Play.Find<TiledGame>("Tiled Game");
		}

		private static TiledGameItem Item(TiledGameItem.Type type, int id)
		{
			TiledGameItem item = new GameObject("Item").AddComponent<TiledGameCatchable>();
			Kit.Set(item, "_type", type, "_id", id);
			return item;
		}

		private static string Label(string name)
		{
			return Play.Find<UILabel>(name).text;
		}

		[Fact]
		public void ChainsMissesAndLivesFollowTheRulesAndAReviveKeepsTheScore()
		{
			using (Play play = new Play("TiledGame"))
			{
				TiledGame game = Quiet(play);
				play.Do("run 3.1");

				// Points use the multiplier before the catch: 50, 50, 100, 200 while it goes 1,
				// 2, 4, 7; a new id after a chain of 4 costs 14 (down to 1), after one gains 1,
				// after two costs 2. A goal caught scores like any other.
				int[] ids = { 1, 1, 1, 1, 2, 3, 3, 4 };
				string[] multipliers = { "1x", "2x", "4x", "7x", "1x", "2x", "3x", "1x" };
				for (int i = 0; i < ids.Length; i++)
				{
					game.OnHit(Item((i == 7) ? TiledGameItem.Type.Goal : TiledGameItem.Type.Normal, ids[i]));
					Assert.Equal(multipliers[i], Label("Multiplier"));
				}

				// A miss costs ten points a multiplier step and a step; a missed lose-life item costs
				// nothing; lose-life caught costs a life and resets the multiplier.
				game.OnHit(Item(TiledGameItem.Type.Normal, 5));
				Assert.Equal("2x", Label("Multiplier"));
				game.OnMiss(Item(TiledGameItem.Type.Normal, 6));
				Assert.Equal("1x", Label("Multiplier"));
				game.OnMiss(Item(TiledGameItem.Type.LoseLife, 7));
				game.OnHit(Item(TiledGameItem.Type.GainLife, 8));
				Assert.Equal("4", Label("Lives"));
				game.OnHit(Item(TiledGameItem.Type.Normal, 5));
				game.OnHit(Item(TiledGameItem.Type.LoseLife, 9));
				Assert.Equal("3", Label("Lives"));
				Assert.Equal("1x", Label("Multiplier"));
				game.OnHit(Item(TiledGameItem.Type.Normal, 9));
				Assert.NotEqual("1x", Label("Multiplier"));
				game.OnMiss(Item(TiledGameItem.Type.Goal, 4));
				Assert.Equal("1x", Label("Multiplier"));
				game.OnMiss(Item(TiledGameItem.Type.Goal, 4));
				Assert.Equal("1 Life", Label("Lives") + " " + Label("Lives Unit"));

				// 1,050 + 50 - 20 + 50 + 50 = 1,180: over the competent score only.
				game.OnMiss(Item(TiledGameItem.Type.Goal, 4));
				string played = play.Do("run 0.5", "show");
				Assert.Contains("Score: 1,180\n", played);
				Assert.Contains("[games] score 1180 submitted", played);
				Assert.Contains("COMPETENT", played);
				Assert.DoesNotContain("VETERAN", played);

				// The pause button cannot lift the game-over pause; a revive does.
				Assert.DoesNotContain("Paused Title", play.Do("click Pause", "show"));
				Assert.Equal(0f, Time.timeScale);
				SantaQuestStore.Instance.Grant(SantaQuestStoreAssets.REVIVES_CURRENCY);
				play.Do("click Revive");
				Assert.Equal(1f, Time.timeScale);
				Assert.True(Play.Find<TiledGameCatcher>("Catcher").enabled);
				Assert.Equal("3", Label("Lives"));
				Assert.Contains("Score: 1,180\n", play.Do("run 1", "show"));
			}
		}

		[Fact]
		public void SlowAndSpeedUpShareTheTimeScaleWithPauseAndLeavingRestoresIt()
		{
			using (Play play = new Play("TiledGame"))
			{
				TiledGame game = Quiet(play);
				play.Do("run 3");
				game.OnHit(Item(TiledGameItem.Type.Slow, 1));
				Assert.Equal(0.5f, Time.timeScale);

				// A pause keeps the slow scale and stops the slow clock: it lasts six seconds of play.
				play.Do("click Pause", "run 5", "key Escape");
				Assert.Equal(0.5f, Time.timeScale);
				play.Do("run 5.9");
				Assert.Equal(0.5f, Time.timeScale);
				play.Do("run 0.2");
				Assert.Equal(1f, Time.timeScale);

				// Ten seconds of game time in, the fast and the slow scales both rise a step; a
				// second pickup restarts the slow time.
				play.Do("run 4");
				Assert.Equal(1.1f, Time.timeScale, 4);
				game.OnHit(Item(TiledGameItem.Type.Slow, 1));
				Assert.Equal(0.55f, Time.timeScale, 4);
				play.Do("run 4");
				game.OnHit(Item(TiledGameItem.Type.Slow, 1));
				play.Do("run 5");
				Assert.Equal(0.55f, Time.timeScale, 4);
				play.Do("run 1.5");
				Assert.Equal(1.1f, Time.timeScale, 4);

				// Leaving from the pause menu mid-slow gives the menu its normal time.
				game.OnHit(Item(TiledGameItem.Type.Slow, 1));
				Assert.Contains("[scene] GamesMenu", play.Do("click Pause", "click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}
	}
}
