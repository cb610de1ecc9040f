/*
 * Keeps two on-screen counters showing the stored gold and gem totals. Start subscribes to the
 * OnChangeMoney and OnChangeGem events of the UIStatePlayInGame singleton, and each event redraws
 * its label from the persistent GameStatistic values. OnDestroy removes the same handlers. If the
 * singleton does not exist at Start, the counters are never updated.
 */
using TMPro;
using UnityEngine;

public class NumberMoney : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtNumberGold;
    [SerializeField]
    TextMeshProUGUI txtNumberGem;

    string activeSceneName;

    void Start()
    {
        if (SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance.OnChangeMoney += UpdateNumberGold;
            SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance.OnChangeGem += UpdateNumberGem;
        }
    }

    void OnDestroy()
    {
        if (SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance.OnChangeMoney -= UpdateNumberGold;
            SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance.OnChangeGem -= UpdateNumberGem;
        }
    }

    void UpdateNumberGold()
    {
        // The value is read from GameStatistic when the event fires, because the event carries no
        // value. A label that is hidden in the scene is switched on by its first update.
        txtNumberGold.SetText("{0}", PersistentSingleton<GameStatistic>.Instance.money);
        if (!txtNumberGold.gameObject.activeInHierarchy)
        {
            txtNumberGold.gameObject.SetActive(true);
        }
    }

    void UpdateNumberGem()
    {
        txtNumberGem.SetText("{0}", PersistentSingleton<GameStatistic>.Instance.gem);
        if (!txtNumberGem.gameObject.activeInHierarchy)
        {
            txtNumberGem.gameObject.SetActive(true);
        }
    }
}
