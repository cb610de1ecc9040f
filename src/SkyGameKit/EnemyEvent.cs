namespace SkyGameKit
{
    /// <summary>
    /// An enemy event: the designer's units for it, which call the enemy's [EnemyAction] methods
    /// with their arguments, in order. The turn that spawns the enemy sets it (null when the
    /// designer gave it no unit), and the enemy raises it with Invoke() or as a call.
    /// </summary>
    public delegate void EnemyEvent();
}
