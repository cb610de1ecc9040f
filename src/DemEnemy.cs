/*
 * Singleton holding enemy totals for easy, medium and hard plus a money drop count, all set in the
 * inspector. It subscribes to LevelManager state changes in Start.
 */
using SkyGameKit;
using UnityEngine;

public class DemEnemy : SgkSingleton<DemEnemy>
{
    public int totalEnemyEasy; // tổng số quái 

    public int totalEnemyMedium;

    public int totalEnemyHard;

    public int numberMoneyDrop;

    void Start()
    {
        SgkSingleton<LevelManager>.Instance.OnStateChange += StateLevel;
    }

    void StateLevel()
    {
        if (SgkSingleton<LevelManager>.Instance.State == LevelState.Victory)
        {

        }
    }
}
