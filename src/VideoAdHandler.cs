using System;
using GoogleMobileAds.Api;
using WelbeVel.Common;

/// <summary>
/// Shows a rewarded video ad and runs the reward once the ad reports that it was earned.
/// </summary>
public class VideoAdHandler : Singleton<VideoAdHandler>
{
    public string adUnitId;

    public void ShowAdvertisement(Action onReward)
    {
        RewardedAd ad = new RewardedAd(adUnitId);
        ad.Show(reward =>
        {
            if (onReward != null)
            {
                onReward();
            }
        });
    }
}
