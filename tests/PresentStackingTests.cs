/*
 * Plays the present-stacking game through Play and checks catching, multipliers, misses, power-ups
 * and taps. Tests place presents straight over the highest stacked present and advance a single
 * frame with Player.Step, so each landing happens at a known moment. Presents that still fall have
 * a rigidbody and stacked ones have none, which is how the helpers at the end tell the two apart.
 */
using System.Globalization;
using System.Linq;
using com.galdeno.santaquest.presentstacking;
using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;

namespace com.galdeno.santaquest.tests
{
	public sealed class PresentStackingTests
	{
		[Fact]
		public void PresentsStackUntilLostLivesEndTheGameThenBackLeadsToTheMenu()
		{
			using (Play play = new Play("GamesMenu"))
			{
				Assert.Contains("[scene] PresentStacking", play.Do("click PresentStacking", "run 1"));
				Assert.Contains("Instructions Text", play.Do("show"));
				// On the instructions screen, Escape skips to the countdown without pausing; the
				// next Escape pauses and sets the time scale to 0.
				string shown = play.Do("key Escape", "show");
				Assert.Contains("Count Down: 3\n", shown);
				Assert.DoesNotContain("Paused Title", shown);
				Assert.Contains("Paused Title: Paused\n", play.Do("key Escape", "show"));
				Assert.Equal(0f, Time.timeScale);
				Assert.DoesNotContain("Paused Title", play.Do("key Escape", "click Pause", "click Resume", "show"));
				Assert.Equal(1f, Time.timeScale);
				Assert.DoesNotContain("Count Down", play.Do("run 3", "show"));

				int score = 0;
				bool missed = false;
				// Plays for at most 1500 steps of 0.2 seconds (300 seconds) or until the Game Over
				// label exists, parsing the score with thousands separators; any drop in score
				// marks a miss.
				for (int i = 0; i < 1500 && Play.Find<UILabel>("Game Over Title") == null; i++)
				{
					// The tilt follows the next present's x divided by 18; for example, a present
					// at x = 9 gives tilt 0.5, written with a '.' decimal point.
					play.Do("tilt " + (NextPresent().transform.position.x / 18f).ToString(CultureInfo.InvariantCulture), "run 0.2");
					int shownScore = int.Parse(Play.Find<UILabel>("Score").text, NumberStyles.AllowThousands);
					missed |= shownScore < score;
					score = shownScore;
				}
				string printed = play.Output;
				Assert.Contains("[audio] catch", printed);
				Assert.Contains("[audio] bad catch", printed);
				Assert.True(missed);
				shown = play.Do("show");
				Assert.Contains("Lives: 0\n", shown);
				Assert.Contains("Game Over Title: Game Over\n", shown);
				// The submitted score must equal the last score shown on the label.
				Assert.Contains("[games] score " + score + " submitted to YOUR_PRESENT_STACKING_LEADERBOARD_ID", printed);
				// At game over, Pause shows no paused title and time stays stopped; Escape then
				// returns to the menu and restores the time scale to 1.
				Assert.DoesNotContain("Paused Title", play.Do("click Pause", "show"));
				Assert.Equal(0f, Time.timeScale);

				Assert.Contains("[scene] GamesMenu", play.Do("key Escape", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void CatchesChainTheMultiplierAndSinkTheStackAndSideHitsFallAsMisses()
		{
			using (Play play = new Play("PresentStacking", GameID.PresentStacking))
			{
				Catcher catcher = Play.Find<Catcher>("Catcher");
				// The starting top is destroyed once the stack has grown, and Unity's overloaded
				// == makes it compare equal to null.
				Catchable leaningBase = Top();
				string[] names = { "Red Present", "Red Present", "Red Present", "Red Present", "Green Present", "Blue Present", "Evasive Present", "Red Present" };
				// Four reds in a row climb 1x, 2x, 4x, 7x; the green resets the multiplier to 1x,
				// and each later catch adds one.
				string[] multipliers = { "1x", "2x", "4x", "7x", "1x", "2x", "3x", "4x" };
				for (int i = 0; i < names.Length; i++)
				{
					Catchable top = Top();
					Catchable present = Drop(names[i], top, 1.1f);
					// A caught present becomes a child of the previous top.
					Assert.Equal(top.transform, present.transform.parent);
					Assert.Equal(multipliers[i], Play.Find<UILabel>("Multiplier").text);
					// The catcher's target stays at −3 for the first five catches, then drops one
					// per catch: −4 at i = 5 and −6 at i = 7.
					Assert.Equal((i < 5) ? -3f : -3f - (i - 4), catcher.targetY);
				}
				Assert.True(leaningBase == null);

				// Two presents that land in one frame each drop a bottom.
				Place("Red Present", Top(), 2.2f);
				Drop("Red Present", Top(), 1.1f);
				Assert.Equal("7x", Play.Find<UILabel>("Multiplier").text);
				Assert.Equal(-8f, catcher.targetY);
				Assert.Equal(8, Presents().Count(present => present.rigidbody == null));

				// Below 0.8 over the top a present only fumbles; it falls on, and a miss costs
				// points by the multiplier, but a missed coal costs nothing.
				Catchable side = Drop("Red Present", Top(), 0.5f);
				Assert.Null(side.transform.parent);
				// Do with no lines just returns what the last step printed.
				Assert.Contains("[audio] fumble", play.Do());
				Drop("Coal", Top(), -2f);
				string shown = play.Do("run 4", "show");
				// After the fumble and the missed coal, the score is 3,330 at 6x, and the
				// background sits two units below the catcher.
				Assert.Contains("Score: 3,330\n", shown);
				Assert.Contains("Multiplier: 6x\n", shown);
				Assert.Contains("Lives: 3\n", shown);
				float catcherY = catcher.transform.position.y;
				Assert.InRange(catcherY, -8f, -5f);
				Assert.Equal(catcherY - 2f, Play.Find<Background>("Background").transform.position.y, 4);
			}
		}

		[Fact]
		public void PowerUpsGiveLivesSlowTimeAndRainBonanzasAndTapsSwapFallingPresents()
		{
			using (Play play = new Play("PresentStacking", GameID.PresentStacking))
			{
				Catcher catcher = Play.Find<Catcher>("Catcher");
				// A heart adds a life; the clock then slows time to 0.5, and pause and unpause
				// keep that rate.
				Drop("Heart Present", Top(), 1.1f);
				Assert.Contains("Lives: 4\n", play.Do("show"));
				Drop("Star Present", Top(), 1.1f);
				Drop("Clock Present", Top(), 1.1f);
				Assert.Equal(0.5f, Time.timeScale);
				play.Do("key Escape");
				Assert.Equal(0f, Time.timeScale);
				play.Do("key Escape");
				Assert.Equal(0.5f, Time.timeScale);

				// The slow rate and the normal rate both rise with the speed-up every 10 seconds.
				play.Do("run 25");
				// Worked numbers: after 25 seconds the slow rate has risen to 0.5 × 1.1 = 0.55,
				// and the bonanza drops only normal and evasive presents; nine seconds later the
				// slowdown and the bonanza end at 1.1.
				Assert.Equal(0.55f, Time.timeScale, 4);
				Assert.True(catcher.bonanza);
				Assert.NotEmpty(Falling());
				Assert.All(Falling(), present => Assert.Contains(present.type, new[] { Catchable.Type.Normal, Catchable.Type.Evasive }));
				play.Do("run 9");
				Assert.Equal(1.1f, Time.timeScale, 4);
				Assert.False(catcher.bonanza);

				Catchable red = null;
				// Waits in steps of 0.1 seconds, at most 100 times, for a falling red present
				// below y = 9.
				for (int i = 0; i < 100 && red == null; i++)
				{
					play.Do("run 0.1");
					red = Falling().FirstOrDefault(present => present.name.StartsWith("Red Present") && present.transform.position.y < 9f);
				}
				Vector3 position = red.transform.position;
				// The tap leads the present by velocity × timeScale / 30; for example, at scale
				// 1.1 a present falling at 6 units per second is aimed 0.22 units lower.
				play.Do(Tap(position + red.rigidbody.velocity * (Time.timeScale / 30f)));
				Assert.True(red == null);
				// The tapped red is gone, and a green or blue present falls at its x faster than 2
				// units per second.
				Catchable swapped = Falling().Single(present => Mathf.Abs(present.transform.position.x - position.x) < 0.01f);
				Assert.Contains(swapped.name.Substring(0, 4), new[] { "Gree", "Blue" });
				Assert.True(swapped.rigidbody.velocity.y < -2f);
			}
		}

		private static Catchable[] Presents()
		{
			return Player.ActiveComponents(typeof(Catchable)).Cast<Catchable>().ToArray();
		}

		private static Catchable[] Falling()
		{
			return Presents().Where(present => present.rigidbody != null).ToArray();
		}

		private static Catchable Top()
		{
			// The top is the highest present without a rigidbody, that is, the highest stacked
			// one.
			return Presents().Where(present => present.rigidbody == null).OrderBy(present => present.transform.position.y).Last();
		}

		/// <summary>
		/// The lowest present that still falls above the stack's top.
		/// </summary>
		private static Catchable NextPresent()
		{
			float topY = Top().transform.position.y;
			// Skips presents within one unit above the top, which are about to land, and falls
			// back to the top itself so the tilt aims at the stack.
			return Falling().Where(present => present.transform.position.y > topY + 1f).OrderBy(present => present.transform.position.y).FirstOrDefault() ?? Top();
		}

		/// <summary>
		/// A new present of the catcher's kinds at a height over the top.
		/// </summary>
		private static Catchable Place(string name, Catchable top, float height)
		{
			// The prefab is matched by exact name among the catcher's normal prefabs; First throws
			// if none matches.
			Catchable[] prefabs = Play.Field<Catchable[]>(Play.Find<Catcher>("Catcher"), "normalCatchablePrefabs");
			return (Catchable)Object.Instantiate(prefabs.First(prefab => prefab.name == name), top.transform.position + new Vector3(0f, height, 0f), Quaternion.identity);
		}

		/// <summary>
		/// A present placed over the top, and the frame in which it meets the top.
		/// </summary>
		private static Catchable Drop(string name, Catchable top, float height)
		{
			Catchable present = Place(name, top, height);
			Player.Step();
			return present;
		}

		private static string Tap(Vector3 position)
		{
			// Converts the world position to screen pixels, formatted with a '.' decimal point so
			// the tap line parses.
			Vector3 point = Camera.main.WorldToScreenPoint(position);
			return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", point.x, point.y);
		}
	}
}
