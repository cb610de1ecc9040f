using System;
using UnityEngine;

/// <summary>
/// The menu's news page: the news popup, opened once a trusted day when the menu is ready, and
/// the premium pack's panel with its notice.
/// </summary>
public class UINotifyNews : MonoBehaviour
{
    private const string KEY_NOTIFY_NEWS_DAY = "NotifyNewsDay";

    /// <summary>
    /// The news of the day.
    /// </summary>
    public Popup popupNewsToDay;

    /// <summary>
    /// The panel of the premium pack (what the subscription gives each day).
    /// </summary>
    public Popup panelPremiumPack;

    /// <summary>
    /// The notice marking the premium pack's news.
    /// </summary>
    public GameObject notifyPremiumPack;

    /// <summary>
    /// Opens the news popup when it was not yet shown today, and saves today.
    /// </summary>
    public void SetupNotifyNewsToDay()
    {
        DateTime today = DateTime1945.Now.Date;
        if (SaveLoadHandler.Exist(KEY_NOTIFY_NEWS_DAY) && SaveLoadHandler.Load<DateTime>(KEY_NOTIFY_NEWS_DAY) == today)
        {
            return;
        }
        SaveLoadHandler.Save(KEY_NOTIFY_NEWS_DAY, today);
        ZUIManager.Instance.OpenPopup(popupNewsToDay);
    }

    /// <summary>
    /// Shows the premium pack's notice, as after buying the premium status.
    /// </summary>
    public void ForceShowNotifyPremiumPack()
    {
        notifyPremiumPack.SetActive(true);
    }
}
