/*
 * Each press of the device button enables Gun for duration seconds. The hits are dealt by
 * DeviceFlamethrowerTakeDame, which reads power and bonusPower from this component. Power is the
 * upgrade damage plus the truncated pilot-rank bonus, and bonusPower adds a further bonusRatio
 * share of that boosted power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeviceFlamethrower : DeviceStats
{
    [SerializeField] float bonusDameRatio;

    public int power;
    public int bonusPower;
    public GameObject Gun;

    public float duration = 6.0f;
    public float bonusRatio = 0.2f;

    float timer;
    Coroutine wait;

    protected override void Awake()
    {
        base.Awake();

        duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
        power = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).damage;

        bonusDameRatio = PilotRankSheet.Get(UserInfoDataWrapper.GetUserInfo().pilotRank).bonusDamageRatio;
        power += (int)(power * bonusDameRatio);

        // With power 115 and bonusRatio 0.2, bonusPower is (int)23.0 = 23, so each flame hit deals
        // 138.
        bonusPower = (int)(power * bonusRatio);
    }

    private void OnEnable()
    {
        UIStatePlayInGame.Instance.useDevice += ActiveHandleDevice;
    }

    private void OnDisable()
    {
        if (UIStatePlayInGame.Instance != null)
        {
            if (UIStatePlayInGame.Instance.useDevice != null)
            {
                UIStatePlayInGame.Instance.useDevice -= ActiveHandleDevice;
            }
        }
    }

    void ActiveHandleDevice()
    {
        Gun.SetActive(true);

        if (wait != null)
        {
            StopCoroutine(wait);
        }
        wait = StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        // A second press stops the running Wait, so the flame burns duration from the last press.
        timer = duration;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        if (gameObject.activeInHierarchy)
        {
            Gun.SetActive(false);
        }
    }
}
