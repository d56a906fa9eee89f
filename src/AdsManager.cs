using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the game's ads: full-screen interstitials, one loaded ahead and the next loaded once it shows, and the
/// rewarded video that lets a player continue from the last wave. The unit id, game id and placement are inspector
/// values.
/// </summary>
public class AdsManager : Singleton<AdsManager>
{
    public string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public string gameId = "YOUR_GAME_ID";
    public string rewardedPlacementId = "rewardedVideo";
    public bool testMode = true;

    private readonly List<FullScreenAd> _FullScreenAds = new List<FullScreenAd>();

    private void Start()
    {
        Advertisement.Initialize(gameId, testMode);
        LoadFullScreenAd();
    }

    public void ShowFullScreenAd(Action closeCallback = null)
    {
        FullScreenAd ad = _FullScreenAds.Find(x => x.GetStatus() == FullScreenAd.Status.Loaded);
        if (ad != null)
        {
            ad.Show(closeCallback);
        }
        LoadFullScreenAd();
    }

    public void RemoveFullScreenAd(FullScreenAd ad)
    {
        _FullScreenAds.Remove(ad);
    }

    public bool IsRewardedAdAvailable()
    {
        return Advertisement.IsReady(rewardedPlacementId);
    }

    public void ShowRewardedAd(Action<ShowResult> resultCallback)
    {
        Advertisement.Show(rewardedPlacementId, new ShowOptions { resultCallback = resultCallback });
    }

    /// <summary>
    /// Starts loading a full-screen ad unless one is loaded or loading.
    /// </summary>
    private void LoadFullScreenAd()
    {
        if (!_FullScreenAds.Exists(x => x.GetStatus() == FullScreenAd.Status.Loaded || x.GetStatus() == FullScreenAd.Status.InProgress))
        {
            _FullScreenAds.Add(new FullScreenAd(interstitialAdUnitId));
        }
    }
}
