using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The slot upgrade menu (ZUI menu "UISlotUpgrade"): tabs for the aircraft, wingman and device of
/// a slot, each with its selection list, and the way to the gold shop.
/// </summary>
public class UISlotUpgrade : MonoBehaviour
{
    public Button[] btnOpenTabUpgrades;
    public Button btnCloseUpgrade;
    public Button btnOpenShopMoney;
    public UISelectAircraftManager uiSelectAircraftManager;
    public UISelectWingmanManager uiSelectWingmanManager;
    public UISelectDeviceManager uiSelectDeviceManager;
}
