/*
 * Stand-in for the Google Mobile Ads plugin: no ad server is reached. A blank ad loads at once and
 * raises AdLoaded; showing and hiding print; a shown interstitial is closed at once, which raises
 * AdClosed. Each ad keeps its events as the plugin's do.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public abstract class Ad
	{
		// The plugin raises these two for real ads only; the blank ad never fails or leaves.
#pragma warning disable 67
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore 67

		protected readonly string kind;
		protected bool loaded;

		protected Ad(string kind)
		{
			this.kind = kind;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Player.Print("ads", kind + " loaded");
			Raise(AdLoaded);
		}

		public void Destroy()
		{
			loaded = false;
		}

		protected void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		protected void RaiseOpenedAndClosed()
		{
			Raise(AdOpened);
			Player.Print("ads", kind + " closed");
			Raise(AdClosing);
			Raise(AdClosed);
		}
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner")
		{
		}

		public void Show()
		{
			Player.Print("ads", "banner shown");
		}

		public void Hide()
		{
			Player.Print("ads", "banner hidden");
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) : base("interstitial")
		{
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>
		/// The blank ad is closed as soon as it is shown.
		/// </summary>
		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Player.Print("ads", "interstitial shown");
			RaiseOpenedAndClosed();
		}
	}
}
