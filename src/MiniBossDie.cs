/*
 * Plays the dead mini-boss animation, waits timeDrop seconds, spawns an explosion at its position
 * and returns itself to the enemy pool.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class MiniBossDie : MonoBehaviour {
    public GameObject Explose;
    public Animation anim;
    public float timeDrop = 1.2f;

    private void OnEnable() {
        if (anim != null) {
            anim.Play();
        }

        // The wait starts again on each enable, so a reused pooled instance runs the full sequence
        // once more.
        StartCoroutine(Die());
    }

    IEnumerator Die() {
        yield return new WaitForSeconds(timeDrop);
        PoolManager.Pools["ExplosionPool"].Spawn(Explose, transform.position, Quaternion.identity);
        PoolManager.Pools["EnemyPool"].Despawn(transform);
    }
}
