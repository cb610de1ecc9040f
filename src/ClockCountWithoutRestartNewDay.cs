/*
 * Every LateUpdate it copies the energy refill controller's remaining minutes and seconds into the
 * label while energy is below the cap, and shows the full-energy text otherwise; it keeps no timer
 * of its own.
 */
using UnityEngine;
using TMPro;
using MoreResolution;
using I2.Loc;
using MoreMountains.Tools;

public class ClockCountWithoutRestartNewDay : MonoBehaviour
{
    public TextMeshProUGUI txtTimer;
    public string textTimeFormat = "Recovery 1 in {0:00}:{1:00} minutes";
    public string textWhenFullEnergy = "Full Dogtag!";
    void LateUpdate()
    {
        CheckCanCountDown();
    }

    void CheckCanCountDown()
    {
        if (Singleton<RefillEnergyController>.Instance.CheckCanCount())
        {
            txtTimer.SetText(string.Format(textTimeFormat, Singleton<RefillEnergyController>.Instance.minutes, Singleton<RefillEnergyController>.Instance.seconds));
        }    
        else
        {
            txtTimer.SetText(textWhenFullEnergy);
        }
    }
}
