/*
 * Gives animation or event hooks two actions for an enemy: spawn an explosion at every listed
 * point, or kill the enemy as if by the player.
 */
using SkyGameKit;
using UnityEngine;

public class SpawnExploseEnemyWarning : MonoBehaviour
{
    public EnemyEx enemyEx;
    public GameObject explose;
    public Transform[] point;



    public void SpawnExplose() {
        for (int i = 0; i < point.Length; i++) {
            Fu.SpawnExplosion(explose, point[i].position, Quaternion.identity);
        }
    }

    public void DestroyEnemy() {
        enemyEx.DieByPlayer();
    }
}
