/*
 * Hands out the rewarded ads of the ad network, created at start. A test may put its own
 * IRewardedAds here.
 */
using UnityEngine.Advertisements;

public static class MonetizationManager
{
    public static IRewardedAds iRewardedAds = new RewardedAds();
}
