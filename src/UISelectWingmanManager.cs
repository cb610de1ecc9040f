using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wingman tab of the slot upgrade menu: the wingmans to choose from and the button putting the
/// chosen one in the slot.
/// </summary>
public class UISelectWingmanManager : MonoBehaviour
{
    public Button btnUseWingman;
}
