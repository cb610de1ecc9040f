using UnityEngine;

/// <summary>
/// The menu's event page: it holds the event screens and sets them up once when the page is built.
/// </summary>
public class UIEventManager : MonoBehaviour
{
    public UIEventCombatBoss uiEventCombatBoss;
    public EventChristmas eventChristmas;

    private void Start()
    {
        eventChristmas.uiEventManager = this;
        // SetupUI appends its listeners and reward rows, so it runs here once for the page's life.
        uiEventCombatBoss.SetupUI();
    }
}
