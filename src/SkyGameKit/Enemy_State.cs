namespace SkyGameKit
{
    /// <summary>
    /// The enemy states under their older names. DEAD is EnemyState.Stop, the state Die leaves an
    /// enemy in.
    /// </summary>
    public static class Enemy_State
    {
        public const EnemyState DEAD = EnemyState.Stop;
    }
}
