/*
 * Each press of the device button spawns a separate saw from the item pool at this object's
 * position. The saw's DeadSawControl gets the boosted power and the upgrade duration as its timer.
 * Power is the upgrade damage plus the pilot-rank bonus, truncated to an int.
 */
using SkyGameKit;
using UnityEngine;

public class DeviceDeadSaw : DeviceStats {

    [SerializeField] float bonusDameRatio;

    public int power;
    public GameObject deadSaw;

    public float duration = 6.0f;

    protected override void Awake()
    {
        base.Awake();

        duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
        deadSaw.GetComponent<DeadSawControl>().timer = duration;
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
        // Every press creates a new saw, and saws already spawned are not touched here.
        var saw = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(deadSaw, transform.position, Quaternion.identity);
        saw.GetComponent<DeadSawControl>().power = power;
        saw.GetComponent<DeadSawControl>().timer = duration;
    }
}
