/*
 * On click, flips the stored mute flag for one audio type and shows the muted or normal sprite on
 * the button. After writing the preference it calls SetVolumeFromPreferences.ConfigureAllAudio, so
 * every registered source picks up the change.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	[RequireComponent(typeof(UIButton))]
	/// <summary>
	/// Controls the mute state of the audio.
	/// </summary>
	public sealed class SlaveAudioButton : MonoBehaviour
	{
		public AudioType audioType;
		
		public Sprite normalSprite;

		public Sprite muteSprite;

		public AudioSource clickAudio;

		private UIButton uiButton;

		
		
		#region Initialization
		
		private void Awake()
		{
			uiButton = GetComponent<UIButton>();
		}
		
		private void Start()
		{
			ConfigureComponents(Preferences.GetMuteForAudioType(audioType));
		}
		
		/// <summary>
		/// Also refreshes the sprite each time the button is re-enabled, so it matches a mute
		/// change made elsewhere; this needs uiButton, which Awake sets before OnEnable runs.
		/// </summary>
		private void OnEnable()
		{
			ConfigureComponents(Preferences.GetMuteForAudioType(audioType));
		}
		
		#endregion
		
		
		
		#region Event handling
		
		public void OnNGUIClick()
		{
			var mute = !Preferences.GetMuteForAudioType(audioType);
			Preferences.SetMuteForAudioType(audioType, mute);
			SetVolumeFromPreferences.ConfigureAllAudio();

			ConfigureComponents(mute);
			
			if(clickAudio != null)
			{
				clickAudio.Play();
			}
		}
		
		private void ConfigureComponents(bool mute)
		{
			if(mute)
			{
				uiButton.normalSprite2D = muteSprite;
			}
			else
			{
				uiButton.normalSprite2D = normalSprite;
			}
		}
		
		#endregion
	}
}
