/*
 * Base for every device. Awake writes the cooldown of this device kind's upgrade into the play
 * UI's button timer, and GetLevel chooses where the level comes from by the active scene's name.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeviceStats : MonoBehaviour {
    public DeviceKind deviceKind;

    protected virtual void Awake()
    {
        UIStatePlayInGame.Instance.timeRemainButtonDevice = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).coolDown;
    }

    public int GetLevel()
    {
        int level = 0;

        // Scene names containing "Level" use the owned level and names containing "TryEquipment"
        // use the trial level. "Level" is tested first, and any other scene gives level 0.
        if (SceneManager.GetActiveScene().name.Contains("Level"))
        {
            level = Singleton<DeviceHandler>.Instance.GetDeviceInfo(deviceKind).GetLevel();
        }
        else if (SceneManager.GetActiveScene().name.Contains("TryEquipment"))
        {
            level = Singleton<DeviceHandler>.Instance.GetDeviceInfo(deviceKind).GetLevelTry();
        }

        return level;
    }
}
