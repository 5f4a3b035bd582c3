/*
 * Checks shared rules in an empty scene: audio preferences kept across starts, parsing of the
 * spawn script, swipe detection, smoothing of sideways acceleration, and queuing of social
 * requests until sign-in. SwipeProbe updates a Swipe on every frame and records its value, so a
 * test can step frames with Player.Step and read the last value recorded. A second Play on the
 * same DataPath acts as a later start of the app, reading what the first one saved.
 */
using System.Collections.Generic;
using System.Globalization;
using com.galdeno.santaquest.shared;
using UnityEngine;
using Xunit;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.tests
{
	/// <summary>
	/// Rules of the shared scripts that need no scene.
	/// </summary>
	public sealed class SharedRulesTests
	{
		private sealed class SwipeProbe : MonoBehaviour
		{
			/// <summary>
			/// Update runs once per frame; values keeps every frame's result so the newest can be
			/// read after a step.
			/// </summary>
			public readonly Swipe swipe = new Swipe();
			public readonly List<Swipe.Value> values = new List<Swipe.Value>();

			private void Update()
			{
				swipe.Update();
				values.Add(swipe.value);
			}
		}

		[Fact]
		public void PreferencesKeepMuteAndVolumePerAudioTypeAcrossStarts()
		{
			string dataPath;
			using (Play play = new Play("Empty"))
			{
				dataPath = play.DataPath;
				foreach (AudioType audioType in new[] { AudioType.Music, AudioType.SoundEffect, AudioType.Voice })
				{
					// Before anything is set, every audio type is unmuted at full volume.
					Assert.False(Preferences.GetMuteForAudioType(audioType));
					Assert.Equal(1f, Preferences.GetVolumeForAudioType(audioType));
				}

				// Each setting changes only its own audio type; the others keep their defaults.
				Preferences.SetMuteForAudioType(AudioType.Voice, true);
				Preferences.SetVolumeForAudioType(AudioType.SoundEffect, 0.3f);
				Assert.True(Preferences.VoiceMute);
				Assert.False(Preferences.GetMuteForAudioType(AudioType.Music));
				Assert.Equal(0.3f, Preferences.SoundEffectsVolume);
				Assert.Equal(1f, Preferences.GetVolumeForAudioType(AudioType.Voice));

				// Master mute puts the listener at volume 0 without losing the master volume,
				// which comes back on unmute.
				Preferences.MasterVolume = 0.5f;
				Assert.Equal(0.5f, AudioListener.volume);
				Preferences.MasterMute = true;
				Assert.Equal(0f, AudioListener.volume);
				Preferences.MasterMute = false;
				Assert.Equal(0.5f, AudioListener.volume);
				Preferences.MasterVolume = 1f;
			}
			using (new Play("Empty", dataPath))
			{
				Assert.True(Preferences.GetMuteForAudioType(AudioType.Voice));
				Assert.Equal(0.3f, Preferences.GetVolumeForAudioType(AudioType.SoundEffect));
				Assert.False(Preferences.MasterMute);
			}
		}

		[Fact]
		public void SpawnScriptSkipsAndLogsBadLines()
		{
			using (Play play = new Play("Empty"))
			{
				// A device whose decimal mark is a comma reads the script's "1.5" all the same.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				// Unreadable lines are skipped rather than ending the parse, so five commands
				// remain, in file order.
				HorizontalSpawnAndTouchCommand[] commands = HorizontalSpawnAndTouchCommand.parseFromResource("SpawnScriptWithBadLine").ToArray();

				Assert.Equal(new[] {
					HorizontalSpawnAndTouchCommand.CommandType.Wait,
					HorizontalSpawnAndTouchCommand.CommandType.Spawn0,
					HorizontalSpawnAndTouchCommand.CommandType.Show,
					HorizontalSpawnAndTouchCommand.CommandType.Hide,
					HorizontalSpawnAndTouchCommand.CommandType.Spawn1 }, System.Array.ConvertAll(commands, command => command.type));
				Assert.Equal(1.5f, commands[0].duration);
				Assert.Equal(1, commands[1].track);
				Assert.Equal(3, commands[4].track);
				string printed = play.Do();
				// Each skipped line is logged with its number and the word that failed.
				Assert.Contains("Line 3: Failed to parse as command type: jump", printed);
				Assert.Contains("Line 4: Failed to parse as track number: x", printed);
			}
		}

		[Fact]
		public void SwipeNeedsAQuarterInchAlongItsLongerAxis()
		{
			using (Play play = new Play("Empty"))
			{
				SwipeProbe probe = new GameObject("Probe").AddComponent<SwipeProbe>();
				Vector2 start = new Vector2(640f, 360f);
				Swipe.Value[] expected = { Swipe.Value.Up, Swipe.Value.None, Swipe.Value.Right, Swipe.Value.Down, Swipe.Value.Left };
				// The longer component decides the direction, e.g. (10, 70) is Up and (100, -30)
				// is Right; (40, 10) is too short and gives None. An equal pull of (-61, -61)
				// gives Down, so a tie goes to the vertical.
				Vector2[] deltas = { new Vector2(10f, 70f), new Vector2(40f, 10f), new Vector2(100f, -30f), new Vector2(-61f, -61f), new Vector2(-65f, 0f) };
				for (int i = 0; i < deltas.Length; i++)
				{
					Input.SetTouch(start, TouchPhase.Began);
					Player.Step();
					// A touch that has only just begun gives no swipe.
					Assert.Equal(Swipe.Value.None, probe.values[probe.values.Count - 1]);
					Input.SetTouch(start + deltas[i], TouchPhase.Ended);
					Player.Step();
					Assert.Equal(expected[i], probe.values[probe.values.Count - 1]);
				}

				// A released down arrow counts as a swipe down for one frame only.
				Input.SetKeyUp(KeyCode.DownArrow);
				Player.Step();
				Assert.Equal(Swipe.Value.Down, probe.values[probe.values.Count - 1]);
				Player.Step();
				Assert.Equal(Swipe.Value.None, probe.values[probe.values.Count - 1]);
			}
		}

		[Fact]
		public void SmoothedAccelerationIsClampedAndIgnoresChangesInsideTheDeadZone()
		{
			using (new Play("Empty"))
			{
				SmoothedAccelerationX acceleration = new SmoothedAccelerationX();
				acceleration.valueSmoothingAlpha = 0.5f;
				acceleration.minDeltaValueMagnitude = 0.02f;

				// The expected values follow from moving halfway to the input, then clamping to
				// plus or minus 1/6, with relativeValue being value divided by 1/6. E.g. 0.5 × 0.2
				// = 0.1, and 0.1 / (1/6) = 0.6; next, 0.5 × 1 + 0.5 × 0.1 = 0.55 clamps to 1/6.
				Input.acceleration = new Vector3(0.2f, 0f, -1f);
				acceleration.Update();
				Assert.Equal(0.1f, acceleration.value, 4);
				Assert.Equal(0.6f, acceleration.relativeValue, 4);

				Input.acceleration = new Vector3(1f, 0f, -1f);
				acceleration.Update();
				Assert.Equal(1f / 6f, acceleration.value, 4);
				Assert.Equal(1f, acceleration.relativeValue, 4);

				// Halfway to 0.18 is about 0.173, under 0.02 from 1/6, so the value stays and
				// deltaValue is 0.
				Input.acceleration = new Vector3(0.18f, 0f, -1f);
				acceleration.Update();
				Assert.Equal(1f / 6f, acceleration.value, 4);
				Assert.Equal(0f, acceleration.deltaValue);

				// Halfway to -1 clamps to -1/6; the change of -1/3, divided by 1/6, gives a
				// relative delta of -2.
				Input.acceleration = new Vector3(-1f, 0f, -1f);
				acceleration.Update();
				Assert.Equal(-1f / 6f, acceleration.value, 4);
				Assert.Equal(-2f, acceleration.relativeDeltaValue, 4);
			}
		}

		[Fact]
		public void SocialRequestsBeforeSignInWaitForOneSignInThenRunInOrder()
		{
			using (Play play = new Play("Empty"))
			{
				// Signs out first so the requests below find no signed-in player.
				Play.SignOut();
				play.Do();

				SocialHelper.UnlockAchievement(AchievementID.WalkTheLine);
				SocialHelper.SubmitScore(GameID.SledSliding, 1200);
				SocialHelper.ShowAchievements();
				// Three requests start only one sign-in, and none of them runs yet.
				Assert.Equal("[games] signing in\n", play.Do().Replace("\r", string.Empty));

				// One frame later sign-in completes and the waiting requests run in the order they
				// were made.
				Player.Step();
				Assert.Equal(
					"[games] signed in as Local Player\n" +
					"[games] achievement unlocked: ACHIEVEMENT_ID_WALK_THE_LINE\n" +
					"[games] score 1200 submitted to YOUR_SLED_SLIDING_LEADERBOARD_ID (best 1200)\n" +
					"[games] achievements: ACHIEVEMENT_ID_WALK_THE_LINE\n", play.Do().Replace("\r", string.Empty));

				// A lower score is still submitted; the best stays at 1200.
				SocialHelper.SubmitScore(GameID.SledSliding, 800);
				Assert.Equal("[games] score 800 submitted to YOUR_SLED_SLIDING_LEADERBOARD_ID (best 1200)\n", play.Do().Replace("\r", string.Empty));
			}
		}
	}
}
