/*
 * Static wrapper around PlayerPrefs for audio mute and volume settings, played-game flags and the
 * selected outfit index. Every setter stores the value and calls PlayerPrefs.Save at once. Master
 * mute and master volume also drive AudioListener.volume: the static constructor applies them when
 * the class is first used, and their setters reapply them. The music, sound-effect and voice
 * settings are only stored, and callers read them through the AudioType helpers.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public static class Preferences
	{
		private const string MASTER_MUTE_KEY = "com.santaquest.santaquest.shared.MasterMute";
		private const string SOUND_EFFECTS_MUTE_KEY = "com.santaquest.santaquest.shared.SoundEffectsMute";
		private const string VOICE_MUTE_KEY = "com.santaquest.santaquest.shared.VoiceMute";
		private const string MUSIC_MUTE_KEY = "com.santaquest.santaquest.shared.MusicMute";
		private const string MASTER_VOLUME_KEY = "com.santaquest.santaquest.shared.MasterVolume";
		private const string SOUND_EFFECTS_VOLUME_KEY = "com.santaquest.santaquest.shared.SoundEffectsVolume";
		private const string VOICE_VOLUME_KEY = "com.santaquest.santaquest.shared.VoiceVolume";
		private const string MUSIC_VOLUME_KEY = "com.santaquest.santaquest.shared.MusicVolume";
		private const string PLAYED_GAME_KEY_PREFIX = "com.santaquest.santaquest.shared.PlayedGame";
		private const string SELECTED_OUTFIT_INDEX_KEY = "com.santaquest.santaquest.shared.SelectedOutfitIndex";

		/// <summary>
		/// Runs once before any member is first used, so the listener picks up the saved master
		/// settings as soon as Preferences is touched.
		/// </summary>
		static Preferences()
		{
			ConfigureAudioListener();
		}

		private static void ConfigureAudioListener()
		{
			// Mute wins over volume: with mute on the listener is silent whatever the volume. With
			// mute off and volume 0.5, the listener gets 0.5.
			AudioListener.volume = MasterMute ? 0 : MasterVolume;
		}

		public static bool MasterMute
		{
			get
			{
				// Booleans are stored as 1 or 0. Any nonzero stored value reads as true, and a
				// missing key reads as false, meaning unmuted.
				return PlayerPrefs.GetInt(MASTER_MUTE_KEY, 0) != 0;
			}
			set
			{
				int intValue = value ? 1 : 0;
				PlayerPrefs.SetInt(MASTER_MUTE_KEY, intValue);
				PlayerPrefs.Save();

				ConfigureAudioListener();
			}
		}

		public static bool SoundEffectsMute
		{
			get
			{
				return PlayerPrefs.GetInt(SOUND_EFFECTS_MUTE_KEY, 0) != 0;
			}
			set
			{
				int intValue = value ? 1 : 0;
				PlayerPrefs.SetInt(SOUND_EFFECTS_MUTE_KEY, intValue);
				PlayerPrefs.Save();
			}
		}

		public static bool VoiceMute
		{
			get
			{
				return PlayerPrefs.GetInt(VOICE_MUTE_KEY, 0) != 0;
			}
			set
			{
				int intValue = value ? 1 : 0;
				PlayerPrefs.SetInt(VOICE_MUTE_KEY, intValue);
				PlayerPrefs.Save();
			}
		}

		public static bool MusicMute
		{
			get
			{
				return PlayerPrefs.GetInt(MUSIC_MUTE_KEY, 0) != 0;
			}
			set
			{
				int intValue = value ? 1 : 0;
				PlayerPrefs.SetInt(MUSIC_MUTE_KEY, intValue);
				PlayerPrefs.Save();
			}
		}

		public static float MasterVolume
		{
			get
			{
				// A missing volume key reads as 1, full volume. Values are stored as given, with
				// no clamping.
				return PlayerPrefs.GetFloat(MASTER_VOLUME_KEY, 1);
			}
			set
			{
				PlayerPrefs.SetFloat(MASTER_VOLUME_KEY, value);
				PlayerPrefs.Save();

				ConfigureAudioListener();
			}
		}

		public static float SoundEffectsVolume
		{
			get
			{
				return PlayerPrefs.GetFloat(SOUND_EFFECTS_VOLUME_KEY, 1);
			}
			set
			{
				PlayerPrefs.SetFloat(SOUND_EFFECTS_VOLUME_KEY, value);
				PlayerPrefs.Save();
			}
		}

		public static float VoiceVolume
		{
			get
			{
				return PlayerPrefs.GetFloat(VOICE_VOLUME_KEY, 1);
			}
			set
			{
				PlayerPrefs.SetFloat(VOICE_VOLUME_KEY, value);
				PlayerPrefs.Save();
			}
		}

		public static float MusicVolume
		{
			get
			{
				return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1);
			}
			set
			{
				PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Any type other than Music, SoundEffect or Voice is reported as unmuted.
		/// </summary>
		public static bool GetMuteForAudioType(AudioType audioType)
		{
			switch (audioType)
			{
				case AudioType.Music:
					return MusicMute;
				case AudioType.SoundEffect:
					return SoundEffectsMute;
				case AudioType.Voice:
					return VoiceMute;
				default:
					return false;
			}
		}

		/// <summary>
		/// Values for unlisted types are dropped without being stored.
		/// </summary>
		public static void SetMuteForAudioType(AudioType audioType, bool value)
		{
			switch (audioType)
			{
				case AudioType.Music:
					MusicMute = value;
					break;
				case AudioType.SoundEffect:
					SoundEffectsMute = value;
					break;
				case AudioType.Voice:
					VoiceMute = value;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Any type other than the three listed reports full volume, 1.
		/// </summary>
		public static float GetVolumeForAudioType(AudioType audioType)
		{
			switch (audioType)
			{
				case AudioType.Music:
					return MusicVolume;
				case AudioType.SoundEffect:
					return SoundEffectsVolume;
				case AudioType.Voice:
					return VoiceVolume;
				default:
					return 1;
			}
		}

		public static void SetVolumeForAudioType(AudioType audioType, float value)
		{
			switch (audioType)
			{
				case AudioType.Music:
					MusicVolume = value;
					break;
				case AudioType.SoundEffect:
					SoundEffectsVolume = value;
					break;
				case AudioType.Voice:
					VoiceVolume = value;
					break;
				default:
					break;
			}
		}

		public static bool GetPlayedGame(GameID gameID)
		{
			// The key is the prefix followed by the enum member's name, so each game has its own
			// flag.
			string playedGameKey = PLAYED_GAME_KEY_PREFIX + gameID.ToString();

			return PlayerPrefs.GetInt(playedGameKey, 0) != 0;
		}
		
		public static void SetPlayedGame(GameID gameID)
		{
			string playedGameKey = PLAYED_GAME_KEY_PREFIX + gameID.ToString();

			// The matching played-game achievement is unlocked on every call, even when the flag
			// is already set, before the flag is stored.
			AchievementID achievementID = GameIDUtils.ToPlayedGameAchievementID(gameID);
			SocialHelper.UnlockAchievement(achievementID);

			PlayerPrefs.SetInt(playedGameKey, 1);
			PlayerPrefs.Save();
		}

		public static int SelectedOutfitIndex
		{
			get
			{
				// Defaults to 0, the first outfit. The value is not range-checked here.
				return PlayerPrefs.GetInt(SELECTED_OUTFIT_INDEX_KEY, 0);
			}
			set
			{
				PlayerPrefs.SetInt(SELECTED_OUTFIT_INDEX_KEY, value);
				PlayerPrefs.Save();
			}
		}
	}
}
