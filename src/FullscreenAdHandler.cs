/*
 * Decides whether to show an IronSource interstitial after a level. The player's highest campaign
 * level must exceed a configured minimum, the last game must be won and no "IsBuyIAP" save key may
 * exist; a random roll against a configured percentage then makes the final choice.
 */
using UnityEngine;
using System;

public class FullscreenAdHandler : MonoBehaviour
{
    private int theFirstPlayTimesNotShow = 3;
    private int theConsecutiveShowTime = 2;
   
    public void ShowFullScreen()
    {
        // The check uses <=, so with a minimum of 5, levels up to 5 never show and level 6 is the
        // first that can.
        if (MoreMountains.Tools.Singleton<CampainLevelManager>.Instance.HighestLevel <= ConfigManager.Instance.ExtData.minLevelShowInter)
            return;

        if (CheckCanPlayAds())
        {
            // Range(0, 100) gives 0 to 99, so a value of 100 or more always passes, and 0 never
            // does.
            if (UnityEngine.Random.Range(0, 100) < ConfigManager.Instance.ExtData.percentShowInter)
            {
                MoreMountains.Tools.Singleton<IronSourceManager>.Instance.ShowInterstitialAd();
            }
        }
        
    }

    bool CheckCanPlayAds()
    {
        if (EndGame.win != true)
            return false;

        if (SaveLoadHandler.Exist("IsBuyIAP"))
        {
            return false;
        }
        return true;
     
    }
}
