namespace SkyGameKit
{
    /// <summary>
    /// What ended an enemy: the player (the only cause that gives score and the die explosion),
    /// leaving the play area through a dead zone, or a time limit (an enemy stuck off screen).
    /// </summary>
    public enum EnemyKilledBy
    {
        Player,
        DeadZone,
        TimeOut
    }
}
