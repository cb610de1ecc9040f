/*
 * Each press of the device button spawns the left and right bouncing-shot prefabs from the item
 * pool at (-3, -10) and (3, -10), skipping any prefab left unassigned. Awake only runs the base
 * setup, which sets the button cooldown from the upgrade level.
 */
using UnityEngine;

public class DeviceBouncingShot : DeviceStats {

    public GameObject bouncingShotLeft;
    public GameObject bouncingShotRight;

    protected override void Awake()
    {
        base.Awake();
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
        if (bouncingShotLeft != null)
        {
            PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(bouncingShotLeft, new Vector2(-3, -10), Quaternion.identity);
        }

        if (bouncingShotRight != null)
        {
            PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(bouncingShotRight, new Vector2(3, -10), Quaternion.identity);
        }
    }
}
