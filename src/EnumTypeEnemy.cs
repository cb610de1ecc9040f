/// <summary>
/// Kinds of enemy that the player's weapons treat apart, by the name an enemy's id holds: a
/// Rocket loses all its HP to any hit of a device or skill.
/// </summary>
public enum EnumTypeEnemy
{
    Rocket
}
