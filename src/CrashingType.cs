/// <summary>
/// What an enemy does to the player's aircraft when they crash into each other. Saved as numbers:
/// 0 deals the enemy's damageCrashHit, PlayerDie takes all the player's HP.
/// </summary>
public enum CrashingType
{
    DamageCrashHit = 0,
    PlayerDie = 1
}
