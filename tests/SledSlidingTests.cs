/*
 * Plays the sled game, steering between tracks to meet gifts, obstacles and powerups, and checks
 * the gift count, lives, multiplier, net, pause, game over and revive. Meet finds the nearest
 * thing with a wanted tag that has nothing ahead of it on its track, swipes the sled onto that
 * track, and runs in short steps until the thing is destroyed. While no such thing is coming, it
 * waits on a free track. StopSpawner turns the spawner off so that Send can place exact things on
 * chosen tracks and at chosen x positions, under the sled front's spawnParent.
 */
using System;
using System.Linq;
using com.galdeno.santaquest.shared;
using Soomla.Store;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace com.galdeno.santaquest.tests
{
	public sealed class SledSlidingTests
	{
		[Fact]
		public void SledChangesTracksCollectsGiftsLosesThemAndLivesToObstaclesTakesPickupsAndEnds()
		{
			using (Play play = new Play("SledSliding", GameID.SledSliding))
			{
				SledGame game = Play.Find<SledGame>("Sled Game");
				Assert.Contains("Count Down: 3\n", play.Do("show"));
				// Steering works during the countdown: both a swipe down and the down arrow move
				// the sled, changing its height and depth.
				play.Do("swipe down", "key DownArrow");
				Assert.Contains("Sled at (-4.0, 1.2, -2.5) [sled]\n", play.Do("show"));
				play.Do("swipe up", "run 3");
				string shown = play.Do("show");
				Assert.Contains("Sled at (-4.0, 2.9, -1.5) [sled]\n", shown);
				Assert.DoesNotContain("Count Down", shown);

				// Three gifts give 3,000 points and switch the sled's gift art to some.
				for (int i = 0; i < 3; i++)
				{
					Assert.Contains("[audio] gift pickup", Meet(play, "item"));
				}
				Assert.Equal(3, game.NumGiftsInSled);
				shown = play.Do("run 1", "show");
				Assert.Contains("Score: 3,000\n", shown);
				Assert.Contains("[gifts some]", shown);

				// A crash while gifts are aboard costs one gift but no life; the lost gift is left
				// at z -10.
				Assert.Contains("[audio] crash", Meet(play, "obstacle"));
				Assert.Equal(2, game.NumGiftsInSled);
				shown = play.Do("show");
				Assert.Contains(", -10.0) [gift]\n", shown);
				Assert.Contains("Lives: 3\n", shown);

				Meet(play, "powerup_score");
				Assert.Contains("Multiplier: 2x\n", play.Do("show"));
				// The speed powerup sets the speed to 0.2.
				Meet(play, "powerup_speed");
				Assert.Equal(0.2f, game.speed);
				Meet(play, "powerup_net");
				Assert.Contains(") [net]\n", play.Do("show"));

				// Ten seconds lets the net taken above wear off, so crashes count again. Once the
				// sled is empty, the next crash takes a life.
				play.Do("run 10");
				while (game.NumGiftsInSled > 0)
				{
					Meet(play, "obstacle");
				}
				Meet(play, "obstacle");
				Assert.Contains("Lives: 2\n", play.Do("show"));
				Meet(play, "powerup_life");
				Assert.Contains("Lives: 3\n", play.Do("show"));

				play.Do("click Pause");
				Assert.Contains("Paused Title: Paused\n", play.Do("show"));
				Assert.Equal(0f, Time.timeScale);
				play.Do("click Resume");
				Assert.Equal(1f, Time.timeScale);
				// Escape pauses and Escape again resumes.
				play.Do("key Escape");
				Assert.Equal(0f, Time.timeScale);
				play.Do("key Escape");
				Assert.DoesNotContain("Paused", play.Do("show"));

				string ended = string.Empty;
				// Crashes until no lives are left; the submitted score is the Score label without
				// its thousands commas.
				while (game.lives > 0)
				{
					ended += Meet(play, "obstacle");
				}
				Assert.Contains("[games] score " + Play.Find<UILabel>("Score").text.Replace(",", string.Empty) + " submitted to YOUR_SLED_SLIDING_LEADERBOARD_ID", ended);
				Assert.Contains("Game Over Title: Game Over\n", play.Do("show"));
				Assert.Equal(0f, Time.timeScale);
				// At game over, Pause shows no pause menu.
				play.Do("click Pause");
				Assert.DoesNotContain("Paused", play.Do("show"));
				Assert.Contains("[scene] GamesMenu", play.Do("click Back", "run 1"));
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void FrontTakesOnlyItsOwnTrackAfterTheCountdownAndARevivedGameGoesOn()
		{
			using (Play play = new Play("SledSliding", GameID.SledSliding))
			{
				SledGame game = Play.Find<SledGame>("Sled Game");
				// An item sent during the countdown is still there 1.2 seconds later but adds no
				// gift.
				GameObject[] prefabs = StopSpawner();
				SledMoverScript early = Send(prefabs, "item", 0, 0f);
				play.Do("run 1.2");
				Assert.True(early != null);
				Assert.Equal(0, game.NumGiftsInSled);

				play.Do("run 2.3");
				// After the countdown, an item on track 1 goes by and is destroyed uncollected;
				// Unity's == null turns true once an object is destroyed.
				SledMoverScript passing = Send(prefabs, "item", 1, 0f);
				play.Do("run 2.5");
				Assert.True(passing == null);
				Assert.Equal(0, game.NumGiftsInSled);

				// An item and then an obstacle on the sled's track: the crash takes the gift back,
				// no life is lost, and no Rigidbody is left non-kinematic.
				Send(prefabs, "item", 0, 0f);
				Send(prefabs, "obstacle", 0, 2f);
				string crashed = play.Do("run 1.5");
				Assert.Contains("[audio] crash", crashed);
				Assert.Equal(0, game.NumGiftsInSled);
				Assert.DoesNotContain(((Rigidbody[])Object.FindObjectsOfType(typeof(Rigidbody))), body => !body.isKinematic);
				Assert.Equal(3, game.lives);

				Send(prefabs, "powerup_score", 0, 0f);
				Assert.Contains("Multiplier: 2x\n", play.Do("run 1.5", "show"));
				// Three obstacles with an empty sled take all three lives; the multiplier drops
				// back to 1x and the 1000 points from the first item are submitted.
				for (int i = 0; i < 3; i++)
				{
					Send(prefabs, "obstacle", 0, 2f * i);
				}
				string ended = play.Do("run 2");
				Assert.Contains("Lives: 0\nLives Unit: Lives\n", play.Do("show"));
				Assert.Equal("1x", Play.Find<UILabel>("Multiplier").text);
				Assert.Contains("[games] score 1000 submitted", ended);
				// With no revives, the button offers to buy a 5-pack.
				Assert.Contains("Revive: Buy 5 Revives\n", play.Do("show"));

				// With one revive the game goes on with three lives, and a new item at 1x brings
				// the score to 2,000.
				StoreInventory.GiveItem(SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID, 1);
				play.Do("click Revive");
				Assert.Equal(1f, Time.timeScale);
				Send(prefabs, "item", 0, 0f);
				string shown = play.Do("run 2", "show");
				Assert.Contains("Lives: 3\n", shown);
				Assert.Contains("Score: 2,000\n", shown);
				Assert.DoesNotContain("Game Over", shown);
			}
		}

		[Fact]
		public void GiftsAndLivesAndTheMultiplierAreCappedAndTheNetStopsCrashesForItsTime()
		{
			using (Play play = new Play("SledSliding", GameID.SledSliding))
			{
				SledGame game = Play.Find<SledGame>("Sled Game");
				GameObject[] prefabs = StopSpawner();
				play.Do("run 3.5");
				// Eleven items at 1.5 spacing, but the sled holds ten at most.
				for (int i = 0; i < 11; i++)
				{
					Send(prefabs, "item", 0, 1.5f * i);
				}
				play.Do("run 5");
				Assert.Equal(10, game.NumGiftsInSled);
				Assert.Contains("Gifts Many at (-4.1, 5.3, -0.6) [gifts many]\n", play.Do("show"));

				// A crash then an extra life: gifts drop to 9 and lives stay capped at 3.
				Send(prefabs, "obstacle", 0, 0f);
				Send(prefabs, "powerup_life", 0, 2f);
				play.Do("run 1.5");
				Assert.Equal(9, game.NumGiftsInSled);
				Assert.Equal(3, game.lives);

				// Four score powerups stop the multiplier at 4x.
				for (int i = 0; i < 4; i++)
				{
					Send(prefabs, "powerup_score", 0, 1.5f * i);
				}
				play.Do("run 2.5");
				Assert.Contains("Multiplier: 4x\n", play.Do("show"));

				// While the net is up, an obstacle causes no crash and costs no gift.
				Send(prefabs, "powerup_net", 0, 0f);
				Send(prefabs, "obstacle", 0, 2f);
				string netted = play.Do("run 1.5");
				Assert.DoesNotContain("[audio] crash", netted);
				Assert.Equal(9, game.NumGiftsInSled);
				Assert.Contains(") [net]\n", play.Do("show"));

				// Nine seconds later the net is gone and crashes count again.
				play.Do("run 9");
				Send(prefabs, "obstacle", 0, 0f);
				Assert.Contains("[audio] crash", play.Do("run 1"));
				Assert.Equal(8, game.NumGiftsInSled);
				Assert.DoesNotContain(") [net]\n", play.Do("show"));
			}
		}

		/// <summary>
		/// Stops the spawner, so that only what a test sends comes, and gives its prefabs.
		/// </summary>
		private static GameObject[] StopSpawner()
		{
			SledSpawnScript spawner = Play.Find<SledSpawnScript>("Spawner");
			// Turning off the spawner's object stops new spawns; its prefabs stay available to
			// Send.
			spawner.gameObject.SetActive(false);
			return spawner.objectPrefabs;
		}

		/// <summary>
		/// One of the spawner's things, with the tag, coming along the track from x.
		/// </summary>
		private static SledMoverScript Send(GameObject[] prefabs, string tag, int track, float x)
		{
			SledGame game = Play.Find<SledGame>("Sled Game");
			// First picks the earliest prefab whose mover has the tag, and throws if none has.
			GameObject prefab = prefabs.First(candidate => candidate.GetComponentInChildren<SledMoverScript>().tag == tag);
			// The track sets both height and depth, e.g. track 2 sits at y_positions[2] and z
			// -1.96.
			GameObject thing = (GameObject)Object.Instantiate(prefab, new Vector3(x, game.y_positions[track], 0.04f - track), Quaternion.identity);
			thing.transform.parent = Play.Find<SledFrontCollider>("Sled Front").spawnParent;
			return thing.GetComponentInChildren<SledMoverScript>();
		}

		/// <summary>
		/// Steers the sled into the track of the nearest coming thing with the tag that has nothing
		/// before it, out of the way of the rest while it waits, and runs until the thing is gone.
		/// </summary>
		private static string Meet(Play play, string tag)
		{
			SledGame game = Play.Find<SledGame>("Sled Game");
			float front = Play.Find<SledFrontCollider>("Sled Front").transform.position.x;
			string printed = string.Empty;
			// Gives up after 400 passes.
			for (int i = 0; i < 400; i++)
			{
				// Every mover but snow that is in front of z -5, which leaves out dropped gifts
				// such as the one at z -10, and not more than half a unit behind the front.
				SledMoverScript[] coming = ((SledMoverScript[])Object.FindObjectsOfType(typeof(SledMoverScript)))
					.Where(mover => mover.tag != "snow" && mover.transform.position.z > -5f && mover.transform.position.x > front - 0.5f).ToArray();
				// The target must be more than one unit ahead of the front, with nothing nearer on
				// the same track.
				SledMoverScript target = coming
					.Where(mover => mover.tag == tag && mover.transform.position.x > front + 1f
						&& !coming.Any(other => other.transform.position.y == mover.transform.position.y && other.transform.position.x < mover.transform.position.x))
					.OrderBy(mover => mover.transform.position.x).FirstOrDefault();
				// With no target, takes the first of tracks 0 to 3 with nothing coming on it, or
				// stays put if all four are taken.
				int track = (target != null)
					? Array.IndexOf(game.y_positions, target.transform.position.y)
					: Enumerable.Range(0, 4).Where(free => !coming.Any(other => other.transform.position.y == game.y_positions[free])).DefaultIfEmpty(game.y_track).First();
				while (game.y_track != track)
				{
					// A lower track index is reached by swiping up.
					printed += play.Do((track < game.y_track) ? "swipe up" : "swipe down");
				}
				if (target == null)
				{
					printed += play.Do("run 0.5");
					continue;
				}
				while (target != null)
				{
					printed += play.Do("run 0.1");
				}
				return printed;
			}
			// Fails the test if no thing with the tag came in 400 passes.
			throw new Xunit.Sdk.XunitException("no " + tag + " came");
		}
	}
}
