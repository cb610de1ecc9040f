/// <summary>
/// A device's stats at one upgrade level: the cooldown of its button and how long one use lasts,
/// in seconds, the damage it deals, and the share of the player's full health it restores each
/// second.
/// </summary>
public class DeviceUpgradeInfo
{
    public float coolDown;
    public float duration;
    public int damage;
    public float ratioByTime;
}
