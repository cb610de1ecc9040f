/*
 * Drives a set of Uni Bullet Hell shot controllers. They are hidden on enable, all shown for
 * duration seconds when the device button is pressed, and then hidden again through the Delay
 * helper. Start writes the boosted power into the bullet damage of every shot, so that damage
 * applies to every bullet fired afterwards. Power is the upgrade damage plus the truncated
 * pilot-rank bonus.
 */
using SkyGameKit;
using UnityEngine;

public class DeviceMissile : DeviceStats
{
    [SerializeField] float bonusDameRatio;

    public int power;
    public UbhShotCtrl[] ubhShotCtrls;

    public float duration = 6;

    protected override void Awake()
    {
        base.Awake();

        duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
        power = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).damage;

        bonusDameRatio = PilotRankSheet.Get(UserInfoDataWrapper.GetUserInfo().pilotRank).bonusDamageRatio;
        power += (int)(power * bonusDameRatio);
    }

    void Start()
    {
        // A power of 0 or less leaves each shot's existing bullet damage unchanged.
        if (power > 0)
        {
            foreach (UbhShotCtrl item in ubhShotCtrls)
            {
                // Only shots already in m_shotList when Start runs receive the damage.
                for (int i = 0, len = item.m_shotList.Count; i < len; ++i)
                {
                    item.m_shotList[i].m_shotObj.m_bullet_damage = power;
                }
            }
        }
    }

    private void OnEnable()
    {
        // The controllers are hidden on every enable, so they only fire after a press.
        for (int i = 0; i < ubhShotCtrls.Length; i++)
        {
            ubhShotCtrls[i].gameObject.SetActive(false);
        }
        UIStatePlayInGame.Instance.useDevice += HandleDevice;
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
        // A duration of 0 or less, or an inactive object, makes the press do nothing.
        if (duration > 0 && gameObject.activeInHierarchy)
        {
            for (int i = 0; i < ubhShotCtrls.Length; i++)
            {
                ubhShotCtrls[i].gameObject.SetActive(true);
            }

            // A second press schedules another hide, and the first one turns the shooters off
            // before the second duration ends.
            this.Delay(duration, () =>
            {

                for (int i = 0; i < ubhShotCtrls.Length; i++)
                {
                    ubhShotCtrls[i].gameObject.SetActive(false);
                }
            });
        }
    }
}
