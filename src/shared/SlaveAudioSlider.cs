/*
 * Binds one NGUI slider to the saved volume of a single audio type. On start and on each enable,
 * the knob moves to the stored volume. When the user moves it, the value is saved, all audio is
 * reconfigured, the percentage label is updated and a click is played.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

	/// <summary>
	/// Moves a knob on an NGUI Slider and configures volume on audio clips in the game.
	/// </summary>
	[RequireComponent( typeof( UISlider ) )]
	public sealed class SlaveAudioSlider : MonoBehaviour {

		/// <summary>
		/// The audio type controlled by this slider.  Each audio type has a set volume of
		/// of effects volume and music volume, stored in Preferences.
		/// </summary>
		public AudioType audioType;

		/// <summary>
		/// A label for this slider.  If set, the volume will be displayed on this label.
		/// </summary>
		public UILabel volumeLabel;

		/// <summary>
		/// An audio source to be played when the user changes the slider.
		/// </summary>
		public AudioSource slideAudio;

		/// <summary>
		/// The NGUI Slider used to set the knob on the slider and read the slider's value.
		/// </summary>
		private UISlider slider;

		private void Awake() {
			slider = GetComponent<UISlider>();
		}

		private void Start() {
			// This install the right preferences.
			ConfigureComponents( Preferences.GetVolumeForAudioType( audioType ) );
		}

		private void OnEnable() {
			// Runs on every re-enable, so the knob shows the stored volume each time the control
			// reappears.
			ConfigureComponents( Preferences.GetVolumeForAudioType( audioType ) );
		}

		public void OnNGUISlider() {
			float volume = slider.value;
					
			Preferences.SetVolumeForAudioType( audioType, volume );
			SetVolumeFromPreferences.ConfigureAllAudio();

			ConfigureComponents( volume );

			if( volumeLabel != null ) {
				// Truncates rather than rounds, so 0.456 shows 45 and 1.0 shows 100.
				volumeLabel.text = ( (int)( volume * 100 ) ).ToString();
			}

			// The click only starts when it is not already playing, so fast dragging does not keep
			// restarting it.
			if( slideAudio != null && !slideAudio.isPlaying ) {
				slideAudio.Play();
			}
		}

		private void ConfigureComponents( float volume ) {
			slider.value = volume;
		}
	}
}
