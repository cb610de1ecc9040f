/*
 * Builds one hidden copy aircraft at Start and reuses it for every press of the device button. On
 * a press the copy is shown with shooting stopped, begins firing weapon 0 after one second, and
 * after duration + 1 seconds stops shooting and halts its spline movement. It then tweens to
 * posEnd in 2 s and is parked, inactive, at posSpawn. The prefab is devicePlayerSpawn[0] in the
 * TryEquipment scene, and otherwise the one indexed by the aircraft in the unlocked slot that
 * holds this device. Disabling this component also hides the copy.
 */
using DG.Tweening;
using MoreMountains.Tools;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DiviceDoppelganger : DeviceStats
{
    public GameObject[] devicePlayerSpawn;
    GameObject aircraftHoldDevice;

    public float duration = 1;

    /// <summary>
    /// Exit target above the play area, while posSpawn is the point the copy starts from and is
    /// reset to.
    /// </summary>
    Vector2 posEnd = new Vector2(0, 11);
    Vector2 posSpawn = new Vector2(0, -11);

    protected override void Awake()
    {
        base.Awake();

        duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
    }

    private void OnEnable()
    {
        UIStatePlayInGame.Instance.useDevice += ActiveHandleDevice;
    }

    private void Start()
    {
        SpawnDeviceCopyPlayer();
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

        if (aircraftHoldDevice != null)
        {
            if (aircraftHoldDevice.activeInHierarchy)
            {
                aircraftHoldDevice.SetActive(false);
            }
        }
    }

    void ActiveHandleDevice()
    {
        aircraftHoldDevice.SetActive(true);
        // Shooting is stopped at once so the copy does not fire during its first second.
        aircraftHoldDevice.GetComponent<PlayerShotManager>().StopShotControl();

        if (gameObject.activeInHierarchy)
        {
            // Timeline example with duration 5: hold fire until 1 s, fire from 1 s to 6 s, then
            // fly out from 6 s to 8 s.
            this.Delay(1, () =>
            {
                aircraftHoldDevice.GetComponent<PlayerShotManager>().ShotControl();
                aircraftHoldDevice.GetComponent<PlayerShotManager>().SwitchWeapon(0);
            });

            this.Delay(duration + 1, () =>
            {
                // Skipped if the copy is already hidden, for example by OnDisable.
                if (aircraftHoldDevice.activeInHierarchy)
                {
                    aircraftHoldDevice.GetComponent<PlayerShotManager>().StopShotControl();
                    aircraftHoldDevice.GetComponent<MoveDeviceDoppelganger>()._splineMove.Stop();

                    // The copy is reset to posSpawn only after the tween completes, ready for the
                    // next press.
                    aircraftHoldDevice.transform.DOMove(posEnd, 2f).OnComplete(() =>
                    {
                        aircraftHoldDevice.transform.position = posSpawn;
                        aircraftHoldDevice.SetActive(false);
                    });
                }
            });
        }
    }

    void SpawnDeviceCopyPlayer()
    {
        if (SceneManager.GetActiveScene().name.Contains("TryEquipment"))
        {
            aircraftHoldDevice = Instantiate(devicePlayerSpawn[0], posSpawn, Quaternion.identity);
            aircraftHoldDevice.SetActive(false);
        }
        else
        {
            for (int i = 0; i < GameDataInfo.NUMBER_OF_SLOT; i++)
            {
                if (GetAircraftIndexInSlot(i) >= 0)
                {
                    SlotInfo slotInfo = Singleton<SlotHandler>.Instance.GetSlot(i);

                    aircraftHoldDevice = Instantiate(devicePlayerSpawn[GetAircraftIndexInSlot(i)], posSpawn, Quaternion.identity);
                    aircraftHoldDevice.SetActive(false);
                    // GetAircraftIndexInSlot finds the same slot for every i, so one copy is enough.
                    break;
                }
            }
        }

        aircraftHoldDevice.SetActive(false);
    }

    /// <summary>
    /// Scans the unlocked slots in order and returns the aircraftHolding of the first slot whose
    /// device is Doppelganger, cast to int, or -1 when no slot holds it.
    /// </summary>
    private int GetAircraftIndexInSlot(int indexOfSlot)
    {
        int slotSize = Singleton<SlotHandler>.Instance.GetNumberOfUnlockedSlot();

        for (int i = 0; i < slotSize; ++i)
        {
            DeviceKind? deviceKind = Singleton<SlotHandler>.Instance.GetSlot(i).deviceHolding;

            if (deviceKind == DeviceKind.Doppelganger && deviceKind != null)
            {
                return (int)Singleton<SlotHandler>.Instance.GetSlot(i).aircraftHolding;
            }
        }
        return -1;
    }

}
