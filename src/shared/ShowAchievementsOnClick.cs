/*
 * On an NGUI click, a coroutine plays the optional click sound and waits frame by frame until it
 * stops. It then opens the achievements screen through SocialHelper, which signs in first if
 * needed.
 */
using System.Collections;
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    /// <summary>
    /// Plays the click sound and then shows the achievements UI.
    /// </summary>
    public sealed class ShowAchievementsOnClick : MonoBehaviour
	{
		public AudioSource clickAudio;
        
		

        #region Event handling
		
		public void OnNGUIClick()
		{
			StartCoroutine(PlayAudioAndShowAchievements());
		}
		
		private IEnumerator PlayAudioAndShowAchievements()
		{
			if(clickAudio != null)
			{
				clickAudio.Play();

				while(clickAudio.isPlaying)
				{
					yield return null;
				}
			}
			
			SocialHelper.ShowAchievements();
			yield break;
		}
		
        #endregion
    }
}
