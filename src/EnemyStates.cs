/// <summary>
/// Whether a part of the event boss is still alive. Saved with the boss state, so the order stays.
/// </summary>
public enum EnemyStates
{
    Live = 0,
    Dead = 1
}
