/*
 * Shows notAvailablePanel when the rewarded level-rent ad isn't ready, but never hides it again.
 */
using UnityEngine;

public class BuyPanel : MonoBehaviour
{
    public GameObject notAvailablePanel;

    public void CheckVideo()
    {
        if (!MonetizationManager.iRewardedAds.IsRewardedAdLevelRentReady())
            notAvailablePanel.SetActive(true);
    }
}
