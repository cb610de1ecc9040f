using UnityEngine;
using SkyGameKit;

/// <summary>
/// Manager all Round in Play
/// </summary>
public class LoopWave : WaveManager
{
}
