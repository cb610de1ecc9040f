using System;
using System.Collections.Generic;

/// <summary>
/// The event boss as it is sent to the server: a copy of CombatEventManager.CombatEventBossState
/// with each part's state as text.
/// </summary>
[Serializable]
public class CombatEventBossStateServer
{
    public string eventName;
    public int currentCompartment;
    public bool isFistTimeFighting;
    public List<EnemyInBossInfoServer> listEnemies;

    public CombatEventBossStateServer() { }
}
