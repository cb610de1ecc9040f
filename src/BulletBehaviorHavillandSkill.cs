/*
 * A screen-wide skill that stays pinned at the world origin for timeLife seconds. Every duration
 * seconds it takes power off the HP of each alive enemy that is in its start state and within the
 * camera view. Rocket enemies lose all their HP instead. UpdateBullet runs the countdown, while a
 * coroutine started on enable applies the damage ticks and deactivates the object once the
 * countdown is no longer positive.
 */
using SkyGameKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletBehaviorHavillandSkill : BulletBehavior
{
    #region VARIABLE
    public float timeLife = 5f;
    public float duration = 1f;
    private float currentTime;
    #endregion

    #region UNITY CALL
    protected override void OnEnable()
    {
        base.OnEnable();
        currentTime = timeLife;
        StartCoroutine(Active());
    }
    public override void UpdateBullet(float deltaTime)
    {
        base.UpdateBullet(deltaTime);
        transform.position = Vector3.zero;
        currentTime -= deltaTime;
    }

    /// <summary>
    /// The countdown is checked before each wait, so one more tick lands after the wait even if the
    /// countdown expires during it. With timeLife 5 and duration 1, ticks land at roughly 1, 2, 3,
    /// 4 and 5 seconds.
    /// </summary>
    private IEnumerator Active()
    {
        while (currentTime > 0)
        {
            yield return new WaitForSeconds(duration);
            TakeDameEnemy();
        }
        gameObject.SetActive(false);
    }

    private void TakeDameEnemy()
    {
        try
            {
            for (int i = LevelManager.Instance.AliveEnemy.Count - 1; i >= 0; i--)
                {
                var enemyBehavior = LevelManager.Instance.AliveEnemy[i] as EnemyBehavior;
                if (enemyBehavior.stateEnemy == EnemyBehavior.StateEnemy.Running)
                    {
                        var view = Camera.main.WorldToViewportPoint(LevelManager.Instance.AliveEnemy[i].transform.position);
                        // Viewport coordinates run from 0 to 1 across the screen, and the 0.04
                        // margin also admits enemies just past an edge. The z > 0 check keeps only
                        // points in front of the camera.
                        if (view.x > -0.04f && view.x < 1.04f && view.y > -0.04f && view.y < 1.04f && view.z > 0)
                        {
                            if (enemyBehavior.id.Equals("Rocket"))
                            {
                                enemyBehavior.CurrentHP -= enemyBehavior.CurrentHP;
                            }
                            else
                            {
                                enemyBehavior.CurrentHP -= power;
                            }
                        }
                    }
            }
        }catch(System.ArgumentOutOfRangeException)
        {
            
        }
    }
    #endregion
}
