/*
 * Declares contracts shared by several classes: per-frame car actions, named objective attachment,
 * history text, level activation by number, and rewarded or plain ad display. It also holds the
 * banner size and position enums and the callback type used by the ad overloads.
 */
using UnityEngine;
using Moments;
using Analytics;
/// <summary>
/// 複数クラスで使えるインターフェース
/// </summary>

#region extra
public interface IExtra {
    void Rush();
    void Launch();
    void Frame();
    void Recycle();
}
#endregion

#region gacha
public interface ICounter {
    void AttachObjective(string name, Objective objective);
    void DetachObjective(string name, Objective objective);
}
#endregion

#region history
public interface IObjectHistory {
    string GetHistory();
}
#endregion

#region level
public interface ILevel {
    void Activate(int level);
    void Deactivate();
}
#endregion

#region ad
public interface IRewardedAds {
    bool IsRewardedAdReady();
    bool IsNonRewardedAdReady();
    void ShowRewardedAd(int adReward);
    /// <summary>
    /// This overload also takes a RewardedAddEnded callback, which reports success as a bool.
    /// </summary>
    void ShowRewardedAd(int adReward, RewardedAddEnded rewardedAddEnded);
    void ShowNonRewardedAd();

    /// <summary>
    /// Revive, car rent and level rent ads each repeat the same shape: a readiness query plus two
    /// show overloads.
    /// </summary>
    bool IsRewardedAdReviveReady();
    void ShowRewardedAdRevive(int adReward);
    void ShowRewardedAdRevive(int adReward, RewardedAddEnded rewardedAddEnded);

    bool IsRewardedAdCarRentReady();
    void ShowRewardedAdCarRent(int adReward);
    void ShowRewardedAdCarRent(int adReward, RewardedAddEnded rewardedAddEnded);

    bool IsRewardedAdLevelRentReady();
    void ShowRewardedAdLevelRent(int adReward);
    void ShowRewardedAdLevelRent(int adReward, RewardedAddEnded rewardedAddEnded);
}

public enum IronSourceBannerSize {
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    TABLET_BANNER = 4
}

public enum IronSourceBannerPosition {
    TOP = 1,
    BOTTOM = 2
}

public delegate void RewardedAddEnded(bool isSucess);
#endregion
