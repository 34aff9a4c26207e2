/*
 * Stand-in of the ad network's rewarded and non-rewarded ads: no ad is ever ready, and each Show
 * with a callback reports failure to it.
 */
namespace UnityEngine.Advertisements
{
    public class RewardedAds : IRewardedAds
    {
        public bool IsRewardedAdReady() => false;
        public bool IsNonRewardedAdReady() => false;
        public bool IsRewardedAdReviveReady() => false;
        public bool IsRewardedAdCarRentReady() => false;
        public bool IsRewardedAdLevelRentReady() => false;

        public void ShowRewardedAd(int adReward) { }
        public void ShowNonRewardedAd() { }
        public void ShowRewardedAdRevive(int adReward) { }
        public void ShowRewardedAdCarRent(int adReward) { }
        public void ShowRewardedAdLevelRent(int adReward) { }

        public void ShowRewardedAd(int adReward, RewardedAddEnded rewardedAddEnded) => rewardedAddEnded(false);
        public void ShowRewardedAdRevive(int adReward, RewardedAddEnded rewardedAddEnded) => rewardedAddEnded(false);
        public void ShowRewardedAdCarRent(int adReward, RewardedAddEnded rewardedAddEnded) => rewardedAddEnded(false);
        public void ShowRewardedAdLevelRent(int adReward, RewardedAddEnded rewardedAddEnded) => rewardedAddEnded(false);
    }
}
