using UnityEngine;

/// <summary>
/// An enemy's hit box (the collider tagged "Enemy" on the enemy or one of its parts): a player
/// bullet that enters it takes its power off enemyBehavior's HP, blinks the listed renderers and
/// explodes, unless it pierces. Other damage sources call OnHit with their own power.
/// </summary>
public class EnemyHitDame : RendererBlink
{
    /// <summary>
    /// The enemy this box belongs to, set on the prefab.
    /// </summary>
    public EnemyBehavior enemyBehavior;

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("PlayerBullet"))
        {
            BulletCore bullet = col.GetComponent<BulletCore>();
            OnHit(bullet.power);
            // A piercing bullet spends its own power budget on the enemies it meets and ends itself.
            if (!(bullet is BulletBehaviorHavillandNormal))
                bullet.Explosion();
        }
    }

    public override void OnHit(float power)
    {
        enemyBehavior.CurrentHP -= (long)power;
        ActiveBlinkRenderer();
    }
}
