/*
 * Toggles the saved master mute on an NGUI click and swaps the button's normal sprite to the mute
 * or normal image to match. Start and OnEnable both reload the sprite from Preferences, so it
 * shows the current setting whenever the button appears.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	[RequireComponent(typeof(UIButton))]
	public sealed class MasterAudioButton : MonoBehaviour
	{
		public Sprite normalSprite;
		public Sprite muteSprite;
		public AudioSource clickAudio;

		private UIButton uiButton;

		private void Awake()
		{
			uiButton = GetComponent<UIButton>();
		}

		private void Start()
		{
			ConfigureComponents(Preferences.MasterMute);
		}

		private void OnEnable()
		{
			ConfigureComponents(Preferences.MasterMute);
		}

		public void OnNGUIClick()
		{
			bool mute = !Preferences.MasterMute;
			Preferences.MasterMute = mute;
			ConfigureComponents(mute);

			if (clickAudio != null)
			{
				clickAudio.Play();
			}
		}

		private void ConfigureComponents(bool mute)
		{
			if (mute)
			{
				uiButton.normalSprite2D = muteSprite;
			}
			else
			{
				uiButton.normalSprite2D = normalSprite;
			}
		}
	}
}
