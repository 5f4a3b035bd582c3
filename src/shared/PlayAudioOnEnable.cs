/*
 * Plays an audio source each time the object is enabled, falling back to the object's own audio
 * component when none is assigned.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class PlayAudioOnEnable : MonoBehaviour
	{
		public AudioSource audioSource;

		private void OnEnable()
		{
			if (audioSource == null)
			{
				audioSource = audio;
			}

			if (audioSource != null)
			{
				audioSource.Play();
			}
		}
	}
}
