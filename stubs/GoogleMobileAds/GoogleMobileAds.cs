// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api). No ad network and no ad inventory: a load
// reports loaded at once, and an ad only keeps whether it was loaded, shown and destroyed; a destroyed ad shows no more.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	// Shared part of the two ad kinds; All lists every ad made (host-side, for tests).
	public abstract class Ad
	{
		public static readonly List<Ad> All = new List<Ad>();
		public event EventHandler<EventArgs> AdLoaded;
		public bool IsLoaded { get; private set; }
		public bool IsShown { get; private set; }
		public bool IsDestroyed { get; private set; }

		protected Ad()
		{
			All.Add(this);
		}

		public void LoadAd(AdRequest request)
		{
			IsLoaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Show() { IsShown = !IsDestroyed; }
		public void Destroy() { IsShown = false; IsDestroyed = true; }
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) { }
	}
}
