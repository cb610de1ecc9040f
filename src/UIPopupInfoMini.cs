/*
 * Fills and opens a small popup that shows one reward's icon and name. ShowPopupMini turns a
 * PopupMiniKind into a sprite from ResourceChapter or EzDataBindingMenu and a name from I2
 * localization or the equipment handlers, then ShowInfo writes both into imgIcon and txtName.
 * ForceOpen opens popupInfoMini through ZUIManager on the singleton instance. The PlatinumTools
 * and X kinds read the aircraftKind, wingmanKind or deviceKind field, so that field must be set
 * before the call.
 */
using I2.Loc;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small info window opened by tapping a reward icon: the reward's picture and name. It lives on
/// an object of the menu that stays active; the window itself is a popup it opens.
/// </summary>
public class UIPopupInfoMini : Singleton<UIPopupInfoMini>
{
    /// <summary>
    /// The Golden, Random and Container member names are also used as localization term keys, so
    /// renaming one changes which term ShowPopupMini looks up.
    /// </summary>
    public enum PopupMiniKind
    {
        GoldenAircraftModule,
        GoldenWingmanModule,
        GoldenDeviceModule,
        RandomAircraftModule,
        RandomWingmanModule,
        RandomDeviceModule,
        Container,
        AircraftPlatinumTools,
        WingmanPlatinumTools,
        DevicePlatinumTools,
        XAircraftModule,
        XWingmanModule,
        XDeviceModule
    }

    public Popup popupInfoMini;
    public Image imgIcon;
    public TextMeshProUGUI txtName;

    /// <summary>
    /// The equipment the *PlatinumTools and X*Module kinds are about; the caller sets it before
    /// ShowPopupMini.
    /// </summary>
    [HideInInspector] public AircraftKind aircraftKind;
    [HideInInspector] public WingmanKind wingmanKind;
    [HideInInspector] public DeviceKind deviceKind;

    /// <summary>
    /// Opens the window over the screen that asks for it.
    /// </summary>
    public static void ForceOpen()
    {
        // Goes through Instance, so any script can open it without a reference, but it opens only
        // the popup assigned on the singleton's own object.
        ZUIManager.Instance.OpenPopup(Instance.popupInfoMini);
    }

    /// <summary>
    /// Fills the window for kind; index picks the container kind (ChestKind) for Container.
    /// </summary>
    public void ShowPopupMini(PopupMiniKind kind, int index)
    {
        ResourceChapter resource = ResourceChapter.Instance;
        // There is no default case, so an int cast to a kind outside the enum leaves the previous
        // icon and name on screen.
        switch (kind)
        {
            case PopupMiniKind.GoldenAircraftModule:
                ShowInfo(resource.sprIconGoldenAircraftModule, LocalizationManager.GetTermTranslation(kind.ToString()));
                break;
            case PopupMiniKind.GoldenWingmanModule:
                ShowInfo(resource.sprIconGoldenWingmanModule, LocalizationManager.GetTermTranslation(kind.ToString()));
                break;
            case PopupMiniKind.GoldenDeviceModule:
                ShowInfo(resource.sprIconGoldenDeviceModule, LocalizationManager.GetTermTranslation(kind.ToString()));
                break;
            case PopupMiniKind.RandomAircraftModule:
                // Random modules show the generic game-unit icon from the menu's data binding,
                // indexed by the GameUnit value, not a chapter sprite.
                ShowInfo(EzDataBindingMenu.Instance.sprGameUnits[(int)GameUnit.ModuleAircraft], LocalizationManager.GetTermTranslation(kind.ToString()));
                break;
            case PopupMiniKind.RandomWingmanModule:
                ShowInfo(EzDataBindingMenu.Instance.sprGameUnits[(int)GameUnit.ModuleWingman], LocalizationManager.GetTermTranslation(kind.ToString()));
                break;
            case PopupMiniKind.RandomDeviceModule:
                ShowInfo(EzDataBindingMenu.Instance.sprGameUnits[(int)GameUnit.ModuleDevice], LocalizationManager.GetTermTranslation(kind.ToString()));
                break;
            case PopupMiniKind.Container:
                // index is read only here; it must be within sprIconContainer, for example 2 for
                // the third sprite, or the array access throws.
                ShowInfo(resource.sprIconContainer[index], LocalizationManager.GetTermTranslation(kind.ToString()));
                break;
            case PopupMiniKind.AircraftPlatinumTools:
                // The icon is picked by the enum's int value, and the name comes from the
                // handler's info, not from a localization term.
                ShowInfo(resource.iconAircraftKinds[(int)aircraftKind], AircraftHandler.Instance.GetAircraftInfo(aircraftKind).name);
                break;
            case PopupMiniKind.WingmanPlatinumTools:
                ShowInfo(resource.iconWingManKinds[(int)wingmanKind], WingmanHandler.Instance.GetWingmanInfo(wingmanKind).name);
                break;
            case PopupMiniKind.DevicePlatinumTools:
                ShowInfo(resource.iconDeviceKinds[(int)deviceKind], DeviceHandler.Instance.GetDeviceInfo(deviceKind).name);
                break;
            case PopupMiniKind.XAircraftModule:
                // The name is the equipment's name, then " - ", then the translated
                // shop_module_aircraft_title term.
                ShowInfo(resource.iconAircraftKinds[(int)aircraftKind], AircraftHandler.Instance.GetAircraftInfo(aircraftKind).name + " - " + LocalizationManager.GetTermTranslation("shop_module_aircraft_title"));
                break;
            case PopupMiniKind.XWingmanModule:
                ShowInfo(resource.iconWingManKinds[(int)wingmanKind], WingmanHandler.Instance.GetWingmanInfo(wingmanKind).name + " - " + LocalizationManager.GetTermTranslation("shop_module_wingman_title"));
                break;
            case PopupMiniKind.XDeviceModule:
                ShowInfo(resource.iconDeviceKinds[(int)deviceKind], DeviceHandler.Instance.GetDeviceInfo(deviceKind).name + " - " + LocalizationManager.GetTermTranslation("shop_module_device_title"));
                break;
        }
    }

    private void ShowInfo(Sprite icon, string name)
    {
        imgIcon.sprite = icon;
        // Resizes the image to the new sprite's pixel size, so each icon keeps its own proportions
        // instead of being stretched to the previous icon's size.
        imgIcon.SetNativeSize();
        txtName.SetText(name);
    }
}
