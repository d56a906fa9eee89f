// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): ads load and show at once and are only logged.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A request: the stand-in serves every request alike, so the test devices change nothing.
    /// </summary>
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            /// <summary>
            /// The device id is dropped, and Build always returns an empty request. The plug-in's
            /// builder keeps the test device ids in the request it builds.
            /// </summary>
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
        public static readonly AdSize Banner = new AdSize(320, 50);

        private readonly int width;
        private readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize adSize;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public void LoadAd(AdRequest request)
        {
            UnityEngine.Debug.Log("Ad stand-in: banner " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            UnityEngine.Debug.Log("Ad stand-in: banner " + adUnitId + " (" + adSize.Width + "x" + adSize.Height
                + ") shown at " + position);
        }

        public void Destroy()
        {
            UnityEngine.Debug.Log("Ad stand-in: banner " + adUnitId + " destroyed");
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable 67 // Never raised: the stand-in's loads never fail.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Loaded before OnAdLoaded is raised, so a handler may show the ad right away.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            UnityEngine.Debug.Log("Ad stand-in: interstitial " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// The ad opens and closes at once. It is used up before the events are raised, so a
        /// handler that loads again keeps its new ad.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                UnityEngine.Debug.Log("Ad stand-in: interstitial " + adUnitId + " not loaded, nothing shown");
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("Ad stand-in: interstitial " + adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            UnityEngine.Debug.Log("Ad stand-in: interstitial " + adUnitId + " closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            UnityEngine.Debug.Log("Ad stand-in: interstitial " + adUnitId + " destroyed");
        }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            UnityEngine.Debug.Log("Ad stand-in: rewarded video " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Only logs and clears loaded. No opening, reward or closed event exists here, while the
        /// plug-in's rewarded video raises OnAdOpening, OnAdRewarded and OnAdClosed.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                UnityEngine.Debug.Log("Ad stand-in: rewarded video not loaded, nothing shown");
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("Ad stand-in: rewarded video " + adUnitId + " shown");
        }
    }
}
