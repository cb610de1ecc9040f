using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop panel. Data classes mark its tabs with a red dot through ActiveRedDotNotifyTabShop; the
/// marks are kept here for the panel to show.
/// </summary>
public class PanelShop : MonoBehaviour
{
    public enum RedDotNotifyTab
    {
        RedDotContainer,
        RedDotModule
    }

    /// <summary>
    /// The tabs whose red dot is on.
    /// </summary>
    public static readonly HashSet<RedDotNotifyTab> activeRedDotNotifyTabs = new HashSet<RedDotNotifyTab>();

    public static void ActiveRedDotNotifyTabShop(RedDotNotifyTab tab)
    {
        activeRedDotNotifyTabs.Add(tab);
    }

    /// <summary>
    /// The panel's tab pages, one shown at a time.
    /// </summary>
    public GameObject[] tabShops;

    /// <summary>
    /// Shows the tab page indexTab and hides the others, as tapping its tab would.
    /// </summary>
    public void ForceOpenTabShop(int indexTab)
    {
        for (int i = 0; i < tabShops.Length; i++)
        {
            tabShops[i].SetActive(i == indexTab);
        }
    }
}
