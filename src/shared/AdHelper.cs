/*
 * Keeps one banner view and one interstitial ad for the whole app. The static constructor creates
 * and requests both the first time any member is used. Callers only show or hide the banner and
 * ask for the interstitial. When either ad raises its closed event, it is destroyed, rebuilt with
 * fresh handler subscriptions and requested again, so each static field holds a newly loaded ad.
 * Every request is built from the one shared builder.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace com.galdeno.santaquest.shared
{

public static class AdHelper
{
	private const string BANNER_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	private const string INTERSTITIAL_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// Shared by every load: each load calls Build on this same builder, so anything added to it
	/// applies to all later requests for both ads.
	/// </summary>
	private static AdRequest.Builder builder = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID");

	private static BannerView bannerAd;
	private static InterstitialAd interstitialAd;

	static AdHelper() {
		CreateBannerAd();
		LoadBannerAd();

		CreateInterstitialAd();
		LoadInterstitialAd();
	}

	public static void ShowBannerAd() {
		bannerAd.Show();
	}

	public static void HideBannerAd() {
		bannerAd.Hide();
	}

	/// <summary>
	/// If the interstitial has not finished loading, this call shows nothing and only starts
	/// another load request; a later call may then find it loaded and show it.
	/// </summary>
	public static void ShowInterstitialAd() {
		if (interstitialAd.IsLoaded()) {
			interstitialAd.Show();
		} else {
			LoadInterstitialAd();
		}
	}

#region Banner ad listeners

	/// <summary>
	/// Every new BannerView needs these subscriptions before it loads, because the closed handler
	/// below depends on them to rebuild the ad.
	/// </summary>
	private static void CreateBannerAd() {
		bannerAd = new BannerView(BANNER_AD_UNIT_ID, AdSize.Banner, AdPosition.Bottom);

		bannerAd.AdLoaded += OnBannerAdLoaded;
		bannerAd.AdFailedToLoad += OnBannerAdFailedToLoad;
		bannerAd.AdOpened += OnBannerAdOpened;
		bannerAd.AdClosing += OnBannerAdClosing;
		bannerAd.AdClosed += OnBannerAdClosed;
		bannerAd.AdLeftApplication += OnBannerAdLeftApplication;
	}

	private static void LoadBannerAd() {
		bannerAd.LoadAd(builder.Build());
	}

	private static void OnBannerAdLoaded(object sender, EventArgs args) {
	}

	private static void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
	}

	private static void OnBannerAdOpened(object sender, EventArgs args) {
	}

	private static void OnBannerAdClosing(object sender, EventArgs args) {
	}

	/// <summary>
	/// The closed view is not reused: it is destroyed and replaced by a new view with its own
	/// handlers, which is then requested again.
	/// </summary>
	private static void OnBannerAdClosed(object sender, EventArgs args) {
		bannerAd.Destroy();
		CreateBannerAd();
		LoadBannerAd();
	}

	private static void OnBannerAdLeftApplication(object sender, EventArgs args) {
	}

#endregion

#region Interstitial ad listeners

	private static void CreateInterstitialAd() {
		interstitialAd = new InterstitialAd(INTERSTITIAL_AD_UNIT_ID);

		interstitialAd.AdLoaded += OnInterstitialAdLoaded;
		interstitialAd.AdFailedToLoad += OnInterstitialAdFailedToLoad;
		interstitialAd.AdOpened += OnInterstitialAdOpened;
		interstitialAd.AdClosing += OnInterstitialAdClosing;
		interstitialAd.AdClosed += OnInterstitialAdClosed;
		interstitialAd.AdLeftApplication += OnInterstitialAdLeftApplication;
	}

	private static void LoadInterstitialAd() {
		interstitialAd.LoadAd(builder.Build());
	}

	private static void OnInterstitialAdLoaded(object sender, EventArgs args) {
	}

	private static void OnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
	}

	private static void OnInterstitialAdOpened(object sender, EventArgs args) {
	}

	private static void OnInterstitialAdClosing(object sender, EventArgs args) {
	}

	/// <summary>
	/// The same cycle as the banner: rebuild and load, so the next ShowInterstitialAd call has a
	/// fresh ad to show.
	/// </summary>
	private static void OnInterstitialAdClosed(object sender, EventArgs args) {
		interstitialAd.Destroy();
		CreateInterstitialAd();
		LoadInterstitialAd();
	}

	private static void OnInterstitialAdLeftApplication(object sender, EventArgs args) {
	}

#endregion

}

}
