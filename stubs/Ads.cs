// Stand-ins for the ad services (AdmobAd banners and GoogleMobileAds rewarded video). Not rebuilt:
// nothing is shown; each request is written to the log, and a rewarded video reports its reward at once.
using System;
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { Banner }
    public enum AdLayout { Top }

    static readonly AdmobAd instance = new AdmobAd();
    public static AdmobAd Instance() => instance;
    public void LoadBannerAd(BannerAdType type, AdLayout layout) => Debug.Log("[ads] banner shown");
    public void DestroyBannerAd() => Debug.Log("[ads] banner removed");
}

namespace GoogleMobileAds.Api
{
    public class Reward
    {
        public double Amount;
    }

    public class RewardedAd
    {
        readonly string adUnitId;
        public RewardedAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void Show(Action<Reward> userRewardEarnedCallback)
        {
            Debug.Log("[ads] rewarded video " + adUnitId + " watched");
            userRewardEarnedCallback(new Reward { Amount = 1 });
        }
    }
}
