/*
 * Backs the share buttons. The Android handler plays an optional click, writes imageTexture as a
 * PNG under the app's persistent data folder, and hands that file with a fixed subject and message
 * to AndroidUtils.shareImage; the iOS handlers only play the click.
 */
using System.IO;
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// Plays a click sound and shares an image together with a subject and message.
	/// </summary>
	public sealed class ShareButtons : MonoBehaviour
	{
		public AudioSource clickAudio;
		
		public Texture2D imageTexture;
		
		private string imageURL;
		private string subject = "Santa Quest: Winter Games";
		private string message = "Check out the Santa Quest movie and Santa Quest: Winter Games mobile app! Sam Carter is Santa! http://www.movie.example/santa.html";
		
		
		
		#region Initialization
		
		private void Awake()
		{
			// Set in Awake because Unity APIs such as persistentDataPath are not to be called from
			// a MonoBehaviour's constructor or field initializers; Share_Android relies on Awake
			// having run.
			imageURL = Application.persistentDataPath + "/SantaQuestWinterGames.png";
		}
		
		#endregion
		
		
		
		#region Function
		
		public void Share_Android()
		{
			if(clickAudio != null)
			{
				clickAudio.Play();
			}

			AndroidUtils.deleteContent(imageURL);
			
			// EncodeToPNG requires imageTexture to be readable, and File.WriteAllBytes overwrites
			// whatever is already at that path.
			byte[] _bytes = imageTexture.EncodeToPNG();
			File.WriteAllBytes(imageURL, _bytes);
			
			AndroidUtils.shareImage(imageURL, subject, message, "image/png", "Share photo via");
		}
		
		public void ShareViaMail_iOS()
		{
			if(clickAudio != null)
			{
				clickAudio.Play();
			}
		}
		
		public void ShareViaTwitter_iOS()
		{
			if(clickAudio != null)
			{
				clickAudio.Play();
			}
		}
		
		public void ShareViaFacebook_iOS()
		{
			if(clickAudio != null)
			{
				clickAudio.Play();
			}
		}
		
		#endregion
	}
}
