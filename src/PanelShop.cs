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
}
