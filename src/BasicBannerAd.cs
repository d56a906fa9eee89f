using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Each button press builds a new ad and loads it. The ad is shown from its loaded callback, so
/// nothing appears until a load succeeds.
/// </summary>
public class BasicBannerAd : MonoBehaviour
{
    public string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
    public string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public string rewardBasedVideoAdUnitId = "YOUR_REWARD_BASED_VIDEO_AD_UNIT_ID";
    public string androidTestDeviceID = "YOUR_TEST_DEVICE_ID";

    private AdRequest request;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// One request, marked for the simulator and the configured test device, is shared by every
    /// load below.
    /// </summary>
    void Start()
    {
        // initialize ads
        request = new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)       // Simulator.
            .AddTestDevice(androidTestDeviceID)                 //  android phone.
            .Build();
    }


    public void HandleBannerButtonClick()
    {
        RequestBanner();
    }

    public void HandleInterstitialButtonClick()
    {
        RequestInterstitial();
    }

    public void HandleRewardBasedVideoButtonClick()
    {
        RequestRewardBasedVideo();
    }

    private void RequestBanner()
    {
        // The banner of an earlier press goes first.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        // Create a 320x50 banner at the top of the screen.
        bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Top);
        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleBannerAdLoaded;
        // Load a banner ad.
        bannerView.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        // The interstitial of an earlier press goes first.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Create an interstitial.
        interstitial = new InterstitialAd(interstitialAdUnitId);
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialAdLoaded;
        // Load an interstitial ad.
        interstitial.LoadAd(request);
    }

    private void RequestRewardBasedVideo()
    {
        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded; taken off first so that presses
        // don't add it again to the singleton.
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoAdLoaded;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoAdLoaded;

        // Load a reward based video ad.
        rewardBasedVideo.LoadAd(request, rewardBasedVideoAdUnitId);
    }

    private void HandleBannerAdLoaded(object sender, System.EventArgs args)
    {
        // Each press replaces bannerView, so this shows whichever banner was requested last.
        if (bannerView != null)
        {
            bannerView.Show();

        }
    }

    private void HandleInterstitialAdLoaded(object sender, System.EventArgs args)
    {
        // The interstitial is shown the moment it finishes loading, only if it still reports as
        // loaded.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    private void HandleRewardBasedVideoAdLoaded(object sender, System.EventArgs args)
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
