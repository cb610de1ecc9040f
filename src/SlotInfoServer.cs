using System;

/// <summary>
/// One aircraft slot as the server sends it: the AircraftKind as a number, -1 for an empty slot.
/// </summary>
[Serializable]
public class SlotInfoServer
{
    public int aircraftHoldingByInt;

    public SlotInfoServer()
    {
        aircraftHoldingByInt = -1;
    }
}
