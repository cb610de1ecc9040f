using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The device tab of the slot upgrade menu: the devices to choose from and the button putting the
/// chosen one in the slot.
/// </summary>
public class UISelectDeviceManager : MonoBehaviour
{
    public Button btnUseDevice;
}
