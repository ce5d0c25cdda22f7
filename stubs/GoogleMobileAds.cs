// A plain stand-in for the mobile ad service, not the service: no ad is fetched or drawn. Every load
// succeeds, and each ad loaded or shown prints one line to the console, so a run shows what the
// player would see.
using System;

namespace GoogleMobileAds.Api {
	public static class MobileAds {
		/// <summary>
		/// Does nothing in this stub, unlike the SDK, which starts up the ads service.
		/// </summary>
		public static void Initialize(string appId) {
		}
	}

	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder {
			public Builder AddTestDevice(string deviceId) => this;
			public Builder TagForChildDirectedTreatment(bool tag) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize {
		public readonly int width, height;
		public AdSize(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs {
	}

	public class Reward : EventArgs {
	}

	public class BannerView {
		readonly AdSize size;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize size, AdPosition position) {
			this.size = size;
			this.position = position;
		}

		public void LoadAd(AdRequest request) => Console.WriteLine($"[ad] banner {size.width}x{size.height} shown at {position}");
		public void Destroy() => Console.WriteLine("[ad] banner removed");
	}

	public class InterstitialAd {
		bool loaded;
#pragma warning disable CS0067 // the stand-in's loads never fail
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067

		public InterstitialAd(string adUnitId) {
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
			Console.WriteLine("[ad] interstitial loaded");
		}

		public bool IsLoaded() => loaded;

		public void Show() {
			loaded = false;
			Console.WriteLine("[ad] interstitial shown");
		}

		public void Destroy() => loaded = false;
	}

	public class RewardBasedVideoAd {
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;
#pragma warning disable CS0067 // the stand-in's loads never fail, and the player never leaves the app
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		public void LoadAd(AdRequest request, string adUnitId) {
			loaded = true;
			Console.WriteLine("[ad] rewarded video loaded");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		/// <summary>
		/// Every showing rewards in this stub, raising opening, started, rewarded and closed in
		/// that order before Show returns. The real SDK raises them as the video plays and rewards
		/// only a video watched through.
		/// </summary>
		public void Show() {
			loaded = false;
			Console.WriteLine("[ad] rewarded video shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
