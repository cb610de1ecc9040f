using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The aircraft field page of the menu: the squad's slots and the play button.
/// </summary>
public class AircraftField : MonoBehaviour
{
    public SlotField[] slotFields;
    public Button btnPlayGame;
}
