/*
 * Spawns a single parent enemy and runs its rounds of child activations. Each spawned
 * EnemyBehavior is stored in listEnemyBehaviors and given a link back here, so it can report its
 * death through SendRemoveEnemyToParent. ActiveTurnParentSpawnByPosition opens round 1 once. Each
 * death report moves the enemy to listEnemyBehaviorDeads. When the round's active count reaches
 * zero, the parent fires that round's custom event and the next batch, taken from the end of the
 * list, is activated.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SkyGameKit;
using DG.Tweening;
using Sirenix.OdinInspector;

public class ParentSpawnByPosition : SpawnByNumber
{
    #region Variable

    [BoxGroup("Trạng thái của Enemy", showLabel: true, centerLabel: true)]
    [LabelText("Hiệp đấu")]
    [HideInInspector]
    public int round;

    [BoxGroup("Trạng thái của Enemy")]
    [LabelText("Số Enemy hợp lệ")]
    [HideInInspector]
    public int enemyActiveInRound;

    /// <summary>
    /// Read from the end: round r activates tarticleGroup[Length - r] enemies. For {2, 3}, round 1
    /// wakes the last three entries; after those three deaths, round 2 wakes the last two still
    /// listed.
    /// </summary>
    [BoxGroup("Trạng thái của Enemy")]
    [LabelText("Round : Number Enemy")]
    [TableMatrix]
    public int[] tarticleGroup = new int[] { 1, 0 };

    [HideInInspector]
    public EnemyBehavior enemyBehaviorParent;

    [HideInInspector]
    public List<EnemyBehavior> listEnemyBehaviors = new List<EnemyBehavior>();

    [HideInInspector]
    public List<EnemyBehavior> listEnemyBehaviorDeads = new List<EnemyBehavior>();

    private bool flagActiveParent;
    #endregion

    #region Mono

    void Awake()
    {
        // Overrides whatever spawn count the inspector holds.
        number = 1;

        var spRenderer = GetComponent<SpriteRenderer>();
        if (spRenderer != null)
            spRenderer.enabled = false;
    }
    #endregion

    #region Core
    protected override BaseEnemy SpawnEnemy()
    {
        // The cast result is dereferenced without a null check, so the spawned enemy has to be an
        // EnemyBehavior.
        enemyBehaviorParent = base.SpawnEnemy() as EnemyBehavior;
        listEnemyBehaviors.Add(enemyBehaviorParent);

        enemyBehaviorParent.parentSpawnByPosition = this;
        return enemyBehaviorParent;
    }
    #endregion

    #region Tool 

    private Vector2 RotateLocalPosition(Vector2 pos, Vector2 parentPos, float angles)
    {
        var rotate = SkyGameKit.Fu.RotateVector2(pos, angles);
        return rotate + parentPos;
    }


    public void ActiveTurnParentSpawnByPosition()
    {
        if (!flagActiveParent)
        {
            flagActiveParent = true;
            round = 1;
            enemyActiveInRound = tarticleGroup[tarticleGroup.Length - round];
            // Walks the last enemyActiveInRound indices from the end, so the value must not exceed
            // the list's count.
            for (int i = listEnemyBehaviors.Count - 1; i >= listEnemyBehaviors.Count - enemyActiveInRound; i--)
            {
                listEnemyBehaviors[i].enemyActive?.Invoke();
            }
        }
    }

    public void SendRemoveEnemyToParent(EnemyBehavior input)
    {
        // Unknown or already reported enemies are ignored, so a duplicate report does not count
        // twice.
        if (listEnemyBehaviors.Contains(input))
        {
            listEnemyBehaviors.Remove(input);
            listEnemyBehaviorDeads.Add(input);
            enemyActiveInRound--;
            input.enemyDeactive?.Invoke();
            // The last round never advances; rounds beyond eight still advance but fire no custom
            // event.
            if (enemyActiveInRound == 0 && round < tarticleGroup.Length)
            {
                switch (round)
                {
                    case 1:
                        enemyBehaviorParent.enemyCustom1?.Invoke();
                        break;
                    case 2:
                        enemyBehaviorParent.enemyCustom2?.Invoke();
                        break;
                    case 3:
                        enemyBehaviorParent.enemyCustom3?.Invoke();
                        break;
                    case 4:
                        enemyBehaviorParent.enemyCustom4?.Invoke();
                        break;
                    case 5:
                        enemyBehaviorParent.enemyCustom5?.Invoke();
                        break;
                    case 6:
                        enemyBehaviorParent.enemyCustom6?.Invoke();
                        break;
                    case 7:
                        enemyBehaviorParent.enemyCustom7?.Invoke();
                        break;
                    case 8:
                        enemyBehaviorParent.enemyCustom8?.Invoke();
                        break;
                }

                round++;
                enemyActiveInRound = tarticleGroup[tarticleGroup.Length - round];
                for (int i = listEnemyBehaviors.Count - 1; i >= listEnemyBehaviors.Count - enemyActiveInRound; i--)
                {
                    listEnemyBehaviors[i].enemyActive?.Invoke();
                }
            }
        }
    }
    #endregion
}
