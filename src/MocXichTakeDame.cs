/*
 * Sets this damage zone's power once in Awake from the linked enemy's chapter id, the next chapter
 * number and the current difficulty.
 */
using UnityEngine;
using MoreMountains.Tools;
public class MocXichTakeDame : BulletCore
{
    public EnemyBehavior enemyBehavior;
    protected override void Awake()
    {
        power = EnemyInfoWrapper.GetEnemyDamage(enemyBehavior.powerEnemyEditor.IDEnemyChapter, CampainLevelManager.Instance.CurrentChapter + 1, 0, CampainLevelManager.Instance.CurrentDifficult);
    }
}
