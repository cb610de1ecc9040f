/*
 * Computes power as the upgrade damage plus the truncated pilot-rank bonus. Each press of the
 * device button spawns the activeDevice prefab from the item pool at (0, -11) and passes it that
 * power through its TakeDameDeviceCoilOverload component, so the hits themselves happen on the
 * spawned object.
 */
using UnityEngine;

public class DeviceCoilOverload : DeviceStats
{
    [SerializeField] float bonusDameRatio;

    public int power;
    public GameObject activeDevice;

    Transform lighting;

    protected override void Awake()
    {
        base.Awake();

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
        // The spawned prefab needs a TakeDameDeviceCoilOverload component, since the next line
        // writes power into it.
        lighting = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(activeDevice, new Vector3(0, -11, 0), Quaternion.identity);
        lighting.GetComponent<TakeDameDeviceCoilOverload>().power = power;
    }
}
