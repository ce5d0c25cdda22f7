using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Wraps the banner, interstitial and rewarded video, and reports results through menu counters and
/// main.VideoPlay.
/// </summary>
public class playAdmob : MonoBehaviour {
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    public bool Video = false;
    public bool Int = false;

    // Use this for initialization
    void Start () {
        // Get singleton reward based video ad reference.
            // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
     
            string appId = "ADMOB_APP_ID";
            // Initialize the Google Mobile Ads SDK.
            MobileAds.Initialize(appId);
            // The singleton outlives this scene, so OnDestroy removes these handlers again.
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;
            this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
            RequestRewardBasedVideo();
            RequestInterstitial();

    }

    void OnDestroy () {
            this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
    }

	public void playBann(){
            string adUnitId = "ADMOB_BANNER_AD_UNIT_ID";
                // Clean up banner ad before creating a new one.
             
                if (bannerView != null)
                {
                    bannerView.Destroy();
                }
                // Create a 280x40 banner at the bottom of the screen.
                AdSize _adsize = new AdSize(280, 40);
                this.bannerView = new BannerView(adUnitId, _adsize, AdPosition.Bottom);

                // Load a banner ad.
                this.bannerView.LoadAd(this.CreateAdRequest());
    }

	/// <summary>
	/// Call only after playBann; with no banner created this throws.
	/// </summary>
	public void remBann(){
		bannerView.Destroy ();
	}
	private AdRequest CreateAdRequest()
    {
        // The simulator and the listed device ID receive test ads instead of live ones.
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                                      .TagForChildDirectedTreatment(false)
            .Build();
        
    }
    public void RequestInterstitial()
    {
        string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";
        // Clean up interstitial ad before creating a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.LoadAd(this.CreateAdRequest());
        // 0 marks an interstitial as pending. Show_menu shows one only while it is 0, and a failed
        // load or a show sets it to 1.
        menu.IntNumb = 0;
    }

    // Shows the interstitial ad.
      public void ShowInterstitial()
    {
        // Needs RequestInterstitial first; otherwise interstitial is null.
        Int = interstitial.IsLoaded();
        if (interstitial.IsLoaded())
        {
            // Resets the death count, so the next interstitial waits for more than advNumb new
            // deaths.
            menu.gameNumb = 0;
            menu.IntNumb = 1;
            interstitial.Show();
        }
    }
    // Loads the video ad.
    public void RequestRewardBasedVideo()
    {
        string adUnitId = "ADMOB_REWARDED_AD_UNIT_ID";
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
        // 0 while a video is requested; a failed load or a show sets it to 1.
        menu.admobNumb = 0;
    }

    // Shows the video ad.
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            menu.admobNumb = 1;
        }
    }
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        menu.IntNumb = 1;

    }
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
     //Code to be executed when the rewarded ad is loaded.
        main.VideoPlay = 2;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        main.VideoPlay = 2;
        menu.admobNumb = 1;
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        main.VideoPlay = 2;
        //Code to be executed when rewarded ad is opened.
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        //Code to be executed when the rewarded ad starts to play
        main.VideoPlay = 2;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Keeps 1 when the reward came before closing; closing without a reward sets 0.
        if (main.VideoPlay == 1)
        {
            main.VideoPlay = 1;
        }
        else {
            main.VideoPlay = 0;
        }
       
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        //Code to be executed when the rewarded ad has rewarded the user.
        main.VideoPlay = 1;
    }

    /// <summary>
    /// Leaving the app counts the same as a reward.
    /// </summary>
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        // Code to be executed when the video Left Application.
        main.VideoPlay = 1;
    }
}
