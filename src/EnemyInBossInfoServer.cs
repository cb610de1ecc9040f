using System;

/// <summary>
/// One boss part as it is sent to the server. state is the EnemyStates name ("Live" or "Dead").
/// </summary>
[Serializable]
public class EnemyInBossInfoServer
{
    public string id;
    public string state;
    public long currentHp;
    public bool isCollectReward;

    public EnemyInBossInfoServer() { }
}
