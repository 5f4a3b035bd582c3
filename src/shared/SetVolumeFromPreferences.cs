/*
 * Applies stored volume and mute preferences to a list of audio sources, scaling music and sound
 * effects down by fixed factors. Each live instance adds itself to a static list in Awake and
 * removes itself on destroy. ConfigureAllAudio walks that list, so one preference change reaches
 * every source at once.
 */
using System.Collections.Generic;

using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    /// <summary>
    /// Sets the volume(s) on the given AudioSource(s) based on the user's preferences.
    /// </summary>
    public sealed class SetVolumeFromPreferences : MonoBehaviour
    {
        [System.Serializable]
        public struct AudioConfig
        {
            public AudioSource audioSource;

            public AudioType audioType;
        }



        [SerializeField]
        private AudioConfig[] audioConfigs;



        /// <summary>
        /// Static, so it outlives scene loads; removal in OnDestroy keeps destroyed components out
        /// of it.
        /// </summary>
        private static List<SetVolumeFromPreferences> instances = new List<SetVolumeFromPreferences>();



        public static void ConfigureAllAudio()
        {
			int count = instances.Count;
			for(int i=0; i<count; i++) {
				instances[i].ConfigureAudio();
			}
        }



        private void Awake()
        {
			instances.Add(this);
            ConfigureAudio();
        }



        private void ConfigureAudio()
        {
            int count = audioConfigs.Length;

            for(int i=0; i<count; i++)
            {
                var audioConfig = audioConfigs[i];
                var audioType = audioConfig.audioType;
                var audioSource = audioConfig.audioSource;

                // The stored volume is scaled: a stored value of 1 becomes 0.2 for music and 0.4
                // for sound effects, and any other audio type keeps it unchanged.
                var volume = Preferences.GetVolumeForAudioType(audioType);
                switch(audioType)
                {
                    case AudioType.Music:
                        volume *= 0.2f;
                        break;

                    case AudioType.SoundEffect:
                        volume *= 0.4f;
                        break;
                }

                var mute = Preferences.GetMuteForAudioType(audioType);

                audioSource.volume = volume;
                audioSource.mute = mute;
            }
        }
		
		
		
		#region Destroy
		
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		private void OnDestroy()
		{
			instances.Remove(this);
		}
		
		#endregion
    }
}
