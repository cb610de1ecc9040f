/*
 * Spawns one enemy for each offset in position and places it at this turn's world position plus
 * that offset, turned by parentTurnA's z angle. It then reparents the enemy under rootParent, the
 * transform that ParentTurnA creates and hands out. Spawn reports position.Count to the base
 * TurnManager flow, which then calls BeforeSetFieldAndAction for each enemy. FireEventEnemyActive
 * is the hook that ParentTurnA's rounds call to wake this group's alive enemies. The gizmo
 * previews the rotated spawn points in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Random = UnityEngine.Random;
using Sirenix.OdinInspector;
using SkyGameKit;

public class ChildTurnA : TurnManager
{
    #region Variable


    [Header("Turn Manager")]
    public ParentTurnA parentTurnA;
    [HideInInspector]
    public Transform rootParent;
    public List<Vector2> position = new List<Vector2>();
    public List<int> sttBone = new List<int>();
    private float timeToNextEnemy;
    #endregion

    #region Core
    protected override int Spawn()
    {
        if (position.Count > 0)
        {
            this.DoActionEveryTime(timeToNextEnemy, position.Count, () =>
            {
                SpawnEnemy();
            });
        }

        // The count is returned whether or not the scheduled spawns have run yet; an empty list
        // yields 0.
        return position.Count;
    }

    protected override bool BeforeSetFieldAndAction(BaseEnemy enemy)
    {
        // enemy.Index selects the offset, so it must be lower than position.Count. The offset turns
        // by the parent turn's z angle, as the gizmo previews it.
        Vector2 offset = parentTurnA != null ? Fu.RotateVector2(position[enemy.Index], parentTurnA.transform.localEulerAngles.z) : position[enemy.Index];
        // transform.position is in world space, so the rotated offset is added without this turn's
        // own rotation or scale.
        enemy.transform.position = transform.position + (Vector3)offset;
        // Turn Parent to Child
        enemy.transform.SetParent(rootParent);


        return base.BeforeSetFieldAndAction(enemy);
    }

    /// <summary>
    /// Fire the active event on every alive enemy
    /// </summary>
    public void FireEventEnemyActive()
    {
        var aliveEnemies = GetAliveEnemy();
        if (aliveEnemies.Count > 0)
        {
            for (int i = aliveEnemies.Count - 1; i >= 0; i--)
            {
                // Each alive enemy must carry an EnemyBehavior component; enemyActive is invoked
                // only if it has been assigned.
                aliveEnemies[i].gameObject.GetComponent<EnemyBehavior>().enemyActive?.Invoke();
            }
        }
    }
    #endregion

    #region Tool
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        foreach (var pos in position)
        {
            // Points are drawn only while parentTurnA is set, using the same rotation as the real
            // spawn placement.
            if (parentTurnA != null)
            {
                Gizmos.DrawWireSphere(RotateLocalPosition(pos, transform.position, parentTurnA.transform.localEulerAngles.z), 0.3f);
            }
        }

        Gizmos.color = Color.red;
        foreach (var pos in position)
        {
            if (parentTurnA != null)
            {
                Gizmos.DrawWireSphere(RotateLocalPosition(pos, transform.position, parentTurnA.transform.localEulerAngles.z), 0.3f);
            }
        }
    }

    /// <summary>
    /// Rotates pos by angles, given in degrees since callers pass euler angles, then offsets it by
    /// parentPos; the caller's Vector3 position loses its z when passed in.
    /// </summary>
    private Vector2 RotateLocalPosition(Vector2 pos, Vector2 parentPos, float angles)
    {
        var rotate = Fu.RotateVector2(pos, angles);
        return rotate + parentPos;
    }

    #endregion
}
