using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The aircraft tab of the slot upgrade menu: the aircrafts to choose from and the button putting the
/// chosen one in the slot.
/// </summary>
public class UISelectAircraftManager : MonoBehaviour
{
    public Button btnUseAircraft;
}
