/*
 * Damage zone whose power is set once in Awake from the linked enemy's chapter id, the next
 * chapter and the difficulty. While enabled, a coroutine switches its box collider off and on
 * every collisionTriggerInterval seconds.
 */
using System.Collections;
using UnityEngine;
using MoreMountains.Tools;
public class FireTakeDame : BulletCore
{
    public BoxCollider2D box;
    public float collisionTriggerInterval = 0.25f;
    public EnemyBehavior enemyBehavior;
    private Coroutine hitTrigger;

    protected override void Awake()
    {
        power = EnemyInfoWrapper.GetEnemyDamage(enemyBehavior.powerEnemyEditor.IDEnemyChapter, CampainLevelManager.Instance.CurrentChapter + 1, 0, CampainLevelManager.Instance.CurrentDifficult);
    }
    protected override void OnEnable()
    {
        hitTrigger = StartCoroutine(HitTrigger());
    }
    protected override void OnDisable()
    {
        StopCoroutine(hitTrigger);
    }
    IEnumerator HitTrigger()
    {
        while (true)
        {
            yield return new WaitForSeconds(collisionTriggerInterval);
            // Switching the collider off and back on makes overlapping targets enter it again, so
            // something standing in the fire gets a new trigger enter about every two intervals,
            // 0.5 s by default.
            box.enabled = false;
            yield return new WaitForSeconds(collisionTriggerInterval);
            box.enabled = true;
        }
    }
}
