/*
 * Each press of the device button shows Device for duration + 1 seconds. DeviceNoelTakeDame reads
 * this component's power when Device touches an enemy. Power is the upgrade damage plus the
 * truncated pilot-rank bonus.
 */
using SkyGameKit;
using UnityEngine;

public class DeviceNoel : DeviceStats
{
    [SerializeField] float bonusDameRatio;

    public int power;
    public GameObject Device;

    public float duration = 6.0f;

    protected override void Awake()
    {
        base.Awake();

        duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
        power = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).damage;

        bonusDameRatio = PilotRankSheet.Get(UserInfoDataWrapper.GetUserInfo().pilotRank).bonusDamageRatio;
        power += (int)(power * bonusDameRatio);
    }

    private void OnEnable()
    {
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
        if (gameObject.activeInHierarchy)
        {
            Device.SetActive(true);

            // The extra second is added to the upgrade duration, so a duration of 6 keeps Device
            // shown for 7 s.
            this.Delay(duration + 1, () =>
            {
                Device.SetActive(false);
            });
        }
    }
}
