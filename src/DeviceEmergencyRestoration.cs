/*
 * Reads duration and ratioHealth for the current upgrade into static fields, so they are shared by
 * all instances and each Awake overwrites them. Each press of the device button invokes the static
 * useDeviceEmergencyRestoration action and then shows activeDevice for duration seconds. The
 * action is created as an empty lambda, so invoking it works even when nothing has been added to
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeviceEmergencyRestoration : DeviceStats
{
    public static float ratioHealth;
    public GameObject activeDevice;
    public static float duration = 6f;

    protected override void Awake()
    {
        base.Awake();

        duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
        ratioHealth = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).ratioByTime;
    }

    private void OnEnable()
    {
        UIStatePlayInGame.Instance.useDevice += HandleDevice;
        // The effect starts hidden on each enable and only shows after a press.
        activeDevice.SetActive(false);
    }

    private void OnDisable()
    {
        if (UIStatePlayInGame.Instance != null)
        {
            if (UIStatePlayInGame.Instance.useDevice != null)
            {
                UIStatePlayInGame.Instance.useDevice -= HandleDevice;
            }
        }
    }

    void HandleDevice()
    {
        useDeviceEmergencyRestoration();

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Wait());
        }
    }

    public static System.Action useDeviceEmergencyRestoration = () =>
    {

    };

    /// <summary>
    /// A second press while the effect is showing starts another coroutine, and the first one's
    /// SetActive(false) hides the effect before the second finishes.
    /// </summary>
    IEnumerator Wait()
    {
        activeDevice.SetActive(true);

        yield return new WaitForSeconds(duration);

        activeDevice.SetActive(false);
    }
}
