// Stand-in for the Google Mobile Ads SDK: no network, so a request loads at once, and showing an ad prints it.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			/// <summary>
			/// The keyword is dropped here, whereas the real builder adds it to the request it
			/// builds.
			/// </summary>
			public Builder AddKeyword(string keyword) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public enum AdSize { Banner }
	public enum AdPosition { Bottom }

	public class BannerView
	{
		readonly string adUnitId;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;
		public void LoadAd(AdRequest request) => Console.WriteLine($"ad loaded and shown: banner ({adUnitId})");
		public void Destroy() => Console.WriteLine("ad destroyed: banner");
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
		public void LoadAd(AdRequest request) { loaded = true; Console.WriteLine($"ad loaded: interstitial ({adUnitId})"); }
		public bool IsLoaded() => loaded;
		public void Destroy() => Console.WriteLine("ad destroyed: interstitial");
		public void Show() { if (loaded) Console.WriteLine("ad shown: AdMob interstitial"); loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new();
		public void LoadAd(AdRequest request, string adUnitId) => Console.WriteLine($"ad loaded: rewarded video ({adUnitId})");
	}
}
