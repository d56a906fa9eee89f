/*
 * Wraps one Google Mobile Ads interstitial whose load starts in the constructor, tracking progress
 * in a Status value that ad events move from InProgress to Loaded or Failed. A caller polls
 * GetStatus, then calls Show with a close callback; closing the ad or failing to load asks
 * AdsManager to remove this wrapper. Destroy sets None and releases the interstitial.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;



public class FullScreenAd
{

	private AdRequest request;

	string interstitialAdUnitId;

	private Status status;

	InterstitialAd interstitial;

	Action closeCallback;


	public FullScreenAd(string interstitialAdUnitId)
    {
		request = new AdRequest.Builder().Build();
		this.interstitialAdUnitId = interstitialAdUnitId;
		RequestInterstitial();
	}

	public enum Status { None, InProgress, Loaded, Visible, Failed  }


	void RequestInterstitial()
	{
		status = Status.InProgress;
		interstitial = new InterstitialAd(interstitialAdUnitId);
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.LoadAd(request);

	}

	void HandleInterstitialLoaded(object sender, EventArgs e)
	{
		// A load event without a ready ad is handled as a failure, so the status becomes Failed
		// and the wrapper is removed.
		if (interstitial.IsLoaded())
		{
			status = Status.Loaded;
		}
		else
		{
			HandleInterstitialFailedToLoad(sender, null);
		}
	}

	void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		status = Status.Failed;
		AdsManager.Instance.RemoveFullScreenAd(this);
	}

   void HandleInterstitialClosed(object sender, EventArgs e)
	{
		AdsManager.Instance.RemoveFullScreenAd(this);

		if (closeCallback != null)
		{
			closeCallback();
		}
	}


	public Status GetStatus()
	{
		return status;
	}


	public void Show(Action closeCallback)
    {
		interstitial.Show();
		status = Status.Visible;
		// Kept so HandleInterstitialClosed can invoke it after the ad closes.
		this.closeCallback = closeCallback;
	}

	public void Destroy()
	{
		status = Status.None;
		interstitial.Destroy();
	}

}
