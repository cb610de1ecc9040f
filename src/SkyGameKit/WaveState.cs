namespace SkyGameKit
{
    /// <summary>
    /// A wave's progress: not started yet, started (its turns running), ended.
    /// </summary>
    public enum WaveState
    {
        NotStarted,
        Started,
        Ended
    }
}
