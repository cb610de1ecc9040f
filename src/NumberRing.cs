/*
 * Decides once, in Start, whether the event ring counter and its icon are visible. After that, it
 * keeps the counter's text in step with the ring total through the OnChangeRing event. Later
 * changes to the event or to the difficulty do not change visibility.
 */
using MoreMountains.Tools;
using SkyGameKit;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NumberRing : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtNumberRing;

    [SerializeField]
    Image imgRing;

    string activeSceneName;

    void Start()
    {
        activeSceneName = SceneManager.GetActiveScene().name;
        // The difficulty enum is cast to int, so any value above the zero member counts as a
        // raised difficulty.
        var numberDifficult = (int)CampainLevelManager.Instance.CurrentDifficult;

        if (XmasEventManager.Instance.IsInEvent())
        {
            // The counter and icon are shown only while the event runs and only in scenes whose
            // names contain Level, Protect or Bombarding. Even there, they need HighestLevel above
            // 3 or a difficulty above zero. For example, HighestLevel 2 at difficulty 0 hides
            // both, while HighestLevel 2 at difficulty 1 shows both.
            if (activeSceneName.Contains("Level") || activeSceneName.Contains("Protect") || activeSceneName.Contains("Bombarding"))
            {
                if (CampainLevelManager.Instance.HighestLevel > 3)
                {
                    txtNumberRing.gameObject.SetActive(true);
                    imgRing.gameObject.SetActive(true);
                }
                else
                {
                    if (numberDifficult > 0)
                    {
                        txtNumberRing.gameObject.SetActive(true);
                        imgRing.gameObject.SetActive(true);
                    }
                    else
                    {
                        txtNumberRing.gameObject.SetActive(false);
                        imgRing.gameObject.SetActive(false);
                    }
                }
            }else
            {
                txtNumberRing.gameObject.SetActive(false);
                imgRing.gameObject.SetActive(false);
            }
 
        }
        else
        {
            imgRing.gameObject.SetActive(false);
            txtNumberRing.gameObject.SetActive(false);
        }

       

        // The subscription is made whatever visibility was chosen above, so a hidden counter still
        // gets its text updated.
        if (SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance.OnChangeRing += UpdateNumberRing;
        }
    }

    void OnDestroy()
    {
        if (SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SkyGameKit.SgkSingleton<UIStatePlayInGame>.Instance.OnChangeRing -= UpdateNumberRing;
        }
    }

    void UpdateNumberRing()
    {
        txtNumberRing.SetText("{0}", PersistentSingleton<GameStatistic>.Instance.ring);
    }
}
