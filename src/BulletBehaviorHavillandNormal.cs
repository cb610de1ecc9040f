/*
 * A piercing bullet that grows from half scale to scale 2 over half a second. It keeps a running
 * power budget and spends each touched enemy's current HP from it until the budget runs out.
 */
using DG.Tweening;
using UnityEngine;

public class BulletBehaviorHavillandNormal : BulletBehavior
{
    #region VARIABLE
    long powerCur;
    private EnemyBehavior enemyBehavior;
    #endregion
    #region UNITY CALL
    protected override void OnEnable()
    {
        base.OnEnable();
        transform.SetLocalScale(0.5f, 0.5f, 0.5f);
        powerCur = power;
        transform.DOScale(2, 0.5f);
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            enemyBehavior = collision.GetComponent<EnemyHitDame>().enemyBehavior;
            HitDame(enemyBehavior.CurrentHP);
        }
    }
    #endregion
    #region FUNCTION
    /// <summary>
    /// The enemy's HP is taken off the remaining budget. For example, power 100 hitting enemies at
    /// 60 and then 50 HP leaves 40, then -10, so the bullet deactivates on the second hit.
    /// </summary>
    private void HitDame(long dame)
    {
        powerCur -= dame;
        if (powerCur <= 0)
        {
            gameObject.SetActive(false);
        }
    }
    #endregion
}
