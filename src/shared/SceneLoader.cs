/*
 * Loads scenes by name through one guarded entry point and remembers whether the next scene should
 * show an interstitial ad; SceneLoaderEventListener reads that flag after the load.
 */
using System;
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public static class SceneLoader
	{
		public static bool ShowInterstitialAd
		{
			get { return _showInterstitialAd; }
		}

		private static bool _showInterstitialAd;

		public static void LoadGamesMenuIfSafe(bool showInterstitialAd = false)
		{
			LoadSceneIfSafe("GamesMenu", showInterstitialAd);
		}

		public static void LoadSceneIfSafe(string sceneName, bool showInterstitialAd = false)
		{
			// A null or empty name, or a load already in progress, makes the call do nothing and
			// keeps the previous flag.
			if (String.IsNullOrEmpty(sceneName) || Application.isLoadingLevel) return;

			_showInterstitialAd = showInterstitialAd;
			Application.LoadLevel(sceneName);
		}
	}
}
