namespace SkyGameKit
{
    /// <summary>
    /// Where an enemy is in its life. Idle (also named None, the default) until its first Restart,
    /// Started while it is live, Stop once it has died and gone back to the pool. The dead state is
    /// Stop, under whatever name a caller asks for it (Enemy_State.DEAD).
    /// </summary>
    public enum EnemyState
    {
        Idle = 0,
        None = Idle,
        Started,
        Stop
    }
}
