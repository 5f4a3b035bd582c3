/*
 * After each scene load, shows an interstitial if the last SceneLoader call asked for one, and
 * shows or hides the banner according to this scene's setting.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class SceneLoaderEventListener : MonoBehaviour
	{
		[SerializeField]
		private bool sceneHasBannerAd;

		private void OnLevelWasLoaded()
		{
			if (SceneLoader.ShowInterstitialAd) AdHelper.ShowInterstitialAd();
			if (sceneHasBannerAd) AdHelper.ShowBannerAd();
			else AdHelper.HideBannerAd();
		}
	}
}
