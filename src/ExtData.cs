using System;

/// <summary>
/// The extra settings ConfigManager holds: when an interstitial may follow a won level.
/// </summary>
[Serializable]
public class ExtData
{
    /// <summary>
    /// Interstitials start once the highest unlocked level is above this one.
    /// </summary>
    public int minLevelShowInter = 3;

    /// <summary>
    /// Chance, in percent, that a won level is followed by an interstitial.
    /// </summary>
    public int percentShowInter = 50;
}
