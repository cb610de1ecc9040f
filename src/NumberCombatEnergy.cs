/*
 * Shows the combat energy counter in battle and keeps its text current. On Start it shows the text
 * and icon only when the combat energy event is open, the active scene name contains Level,
 * Protect or Bombarding, and either the highest campaign level is above 3 or the current
 * difficulty is above 0; otherwise both are hidden. It subscribes to the play UI's combat energy
 * change event and unsubscribes in OnDestroy.
 */
using SkyGameKit;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NumberCombatEnergy : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtNumberCombatEnergy;
    [SerializeField]
    private Image imgCombatEnergy;

    private string activeSceneName;

    private void Start()
    {
        activeSceneName = SceneManager.GetActiveScene().name;
        // Read as an int, so a nonzero difficulty shows the counter even when the highest level is
        // 3 or lower.
        int difficult = (int)MoreMountains.Tools.Singleton<CampainLevelManager>.Instance.CurrentDifficult;
        if (GameStatistic.Instance.isOpenEventCombatEnergy)
        {
            if (activeSceneName.Contains("Level")
            || activeSceneName.Contains("Protect")
            || activeSceneName.Contains("Bombarding"))
            {
                if (MoreMountains.Tools.Singleton<CampainLevelManager>.Instance.HighestLevel > 3)
                {
                    txtNumberCombatEnergy.gameObject.SetActive(true);
                    imgCombatEnergy.gameObject.SetActive(true);
                }
                else if (difficult > 0)
                {
                    txtNumberCombatEnergy.gameObject.SetActive(true);
                    imgCombatEnergy.gameObject.SetActive(true);
                }
                else 
                {
                    txtNumberCombatEnergy.gameObject.SetActive(false);
                    imgCombatEnergy.gameObject.SetActive(false);
                }
            }
            else
            {
                txtNumberCombatEnergy.gameObject.SetActive(false);
                imgCombatEnergy.gameObject.SetActive(false);
            }
        }
        else
        {
            txtNumberCombatEnergy.gameObject.SetActive(false);
            imgCombatEnergy.gameObject.SetActive(false);
        }

        // Without the play UI singleton nothing is subscribed, and the text keeps its initial
        // value.
        if (SgkSingleton<UIStatePlayInGame>.Instance != null) 
        {
            SgkSingleton<UIStatePlayInGame>.Instance.OnChangeCombatEnergy += UpdateNumberCombatEnergy;
        }
    }

    private void OnDestroy()
    {
        if (SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SgkSingleton<UIStatePlayInGame>.Instance.OnChangeCombatEnergy -= UpdateNumberCombatEnergy;
        }
    }

    private void UpdateNumberCombatEnergy()
    {
        // Reads the shared statistic rather than an event argument, so it shows the value at the
        // time of the call.
        txtNumberCombatEnergy.SetText("{0}", GameStatistic.Instance.combatEnergy);
    }
}
