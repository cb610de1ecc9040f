using UnityEngine;

/// <summary>
/// The player's control of the aircraft. A skill that flies the aircraft itself (F86's dives)
/// locks the control for the time of its flight.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// True while the player's input must not move the aircraft.
    /// </summary>
    public bool LockMove { get; set; }
}
