/*
 * On an NGUI click, a coroutine plays the optional click sound and yields each frame until it
 * finishes. Only then does it ask SocialHelper to open the leaderboard for gameID, signing in
 * first if needed.
 */
using System.Collections;
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    /// <summary>
    /// Plays the click sound and then shows the leaderboard UI for the given game.
    /// </summary>
    public sealed class ShowLeaderboardOnClick : MonoBehaviour
	{
		public GameID gameID;
		
		public AudioSource clickAudio;
        
		

        #region Event handling
		
		public void OnNGUIClick()
		{
			StartCoroutine(PlayAudioAndShowLeaderboard());
		}
		
		private IEnumerator PlayAudioAndShowLeaderboard()
		{
			if(clickAudio != null)
			{
				clickAudio.Play();

				while(clickAudio.isPlaying)
				{
					yield return null;
				}
			}
			
			SocialHelper.ShowLeaderboard(gameID);
			yield break;
		}
		
        #endregion
    }
}
