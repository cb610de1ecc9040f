using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the aircraft field; tapping it opens the slot upgrade menu for that slot.
/// </summary>
public class SlotField : MonoBehaviour
{
    public Button btnSelectSlot;
}
