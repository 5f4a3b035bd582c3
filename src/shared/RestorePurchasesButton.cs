/*
 * Asks the shared store to restore earlier market transactions when the button is clicked.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class RestorePurchasesButton : MonoBehaviour
	{
		public AudioSource clickAudio;

		public void OnNGUIClick()
		{
			SantaQuestStore.Instance.RestorePurchases();
		}
	}
}
