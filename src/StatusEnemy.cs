/*
 * Turns off the enemy's hit box whenever this enemy is disabled.
 */
using UnityEngine;

public class StatusEnemy : EnemyEx
{

    private void OnDisable() {
        boxEnemy.SetActive(false);
    }
}
