namespace SkyGameKit
{
    /// <summary>
    /// A source of the background's scroll speed (DecorationManager), which point waves move with.
    /// </summary>
    public interface ICanGetSpeed
    {
        float GetSpeed();
    }
}
