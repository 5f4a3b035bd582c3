/*
 * On click, plays the click sound and opens a market URL once the sound has finished.
 */
using System.Collections;
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class RateButton : MonoBehaviour
	{
		public AudioSource clickAudio;

		public void OnNGUIClick()
		{
			StartCoroutine(PlayAudioAndOpenRatingsPage());
		}

		private IEnumerator PlayAudioAndOpenRatingsPage()
		{
			// Waits one frame at a time while the clip plays; without an AudioSource the URL opens
			// at once.
			if (clickAudio != null)
			{
				clickAudio.Play();
				while (clickAudio.isPlaying) yield return null;
			}
			Application.OpenURL("market://details?id=com.santaquest.santaquest");
		}
	}
}
