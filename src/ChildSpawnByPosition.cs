/*
 * Spawns enemies like the base spawner, but places each one relative to a parent spawn manager and
 * hands it over to that parent. Awake shifts the start time by the parent's start time and copies
 * its end time. SpawnEnemy positions each enemy at its own offset in position, passed through
 * RotateVector2 with the parent's z Euler angle and added to this object's position. It then
 * reparents the enemy and registers it in the parent's list. The editor gizmos draw the same
 * rotated points.
 */
using System;
using UnityEngine;
using SkyGameKit;

public class ChildSpawnByPosition : SpawnByPosition
{
    [Sirenix.OdinInspector.BoxGroup("Trạng thái của Enemy")]
    public ParentSpawnByPosition parentSpawnManager;

    private void Awake()
    {
        // Start delay is relative to the parent: a child value of 2 with a parent value of 5 gives
        // 7.
        timeToBegin += parentSpawnManager.timeToBegin;
        timeToEnd = parentSpawnManager.timeToEnd;
    }

    protected override BaseEnemy SpawnEnemy()
    {
        // Without a parent there is nowhere to register the enemy, so nothing is spawned and null
        // is returned.
        if (parentSpawnManager == null) return null;
        EnemyBehavior behavior = base.SpawnEnemy() as EnemyBehavior;
        // The enemy's Index selects its offset in position.
        behavior.transform.position = RotateLocalPosition(position[behavior.Index],
                                                          transform.position,
                                                          parentSpawnManager.transform.localEulerAngles.z);
        behavior.transform.SetParent(parentSpawnManager.enemyBehaviorParent.transform);
        parentSpawnManager.listEnemyBehaviors.Add(behavior);
        // The back-reference lets the enemy call the parent manager later, for example from its
        // actions or its death handling.
        behavior.parentSpawnByPosition = parentSpawnManager;
        return behavior;
    }

    private void OnDrawGizmosSelected()
    {
        // Each point is drawn twice, as a yellow 0.3 sphere and a red 0.2 sphere, which gives
        // nested circles.
        Gizmos.color = Color.yellow;
        foreach (Vector2 point in position)
        {
            if (parentSpawnManager == null) continue;
            Gizmos.DrawWireSphere(RotateLocalPosition(point, transform.position,
                parentSpawnManager.transform.localEulerAngles.z),
                            0.3f);
        }
        Gizmos.color = Color.red;
        foreach (Vector2 point in position)
        {
            if (parentSpawnManager == null) continue;
            Gizmos.DrawWireSphere(RotateLocalPosition(point, transform.position,
                parentSpawnManager.transform.localEulerAngles.z),
                            0.2f);
        }
    }

    private Vector2 RotateLocalPosition(Vector2 pos, Vector2 parentPos, float angles)
    {
        return pos.RotateVector2(angles) + parentPos;
    }
}
