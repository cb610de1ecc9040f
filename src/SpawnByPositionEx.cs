/*
 * Spawns an enemy through the base position spawner and places a warning object at that enemy's x
 * position and a fixed height posSpawn, then links the warning to the spawned enemy.
 */
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

public class SpawnByPositionEx : SpawnByPosition {
    public GameObject Warning;
    public float posSpawn = 7f;

    protected override BaseEnemy SpawnEnemy() {
        // The index is read before the base spawn, so the warning uses the slot of the enemy just
        // spawned even if that call changes enemyIndex.
        int index = enemyIndex;
        BaseEnemy baseEnemy = base.SpawnEnemy();
        Transform warningRocket = PoolManager.Pools["ItemPool"].Spawn(Warning, new Vector2(position[index].x, posSpawn), Quaternion.identity);
        warningRocket.GetComponent<WarningRocket>().enemySpawnTransform = baseEnemy.transform;

        return baseEnemy;
    }
}
