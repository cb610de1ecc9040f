/*
 * Drives a dragon boss from level-script actions. It delays Spine animation switches, plays gun
 * and moc animator states, re-aims its LockOnTarget turrets, and spawns explosions parented to
 * itself. The moc loops replay an animator state every timeLoop seconds and clear every turret's
 * target on each pass, until StopMoc clears the shared mocLooping flag. DieBoss only raises the static
 * dieBoss flag, which BossDragonChild.Despawn reads and resets. DieCustom1 and DieCustom2
 * broadcast through BossDragonChild's static delegates, so every enabled child switches path at
 * once.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using SkyGameKit;

public class BossDragon : EnemyParent
{
    public SkeletonAnimation skeletonDragon;
    public Animator animGunDragon;
    public LockOnTarget [] lockOnTarget;
    public Animator animMocDragonMocLeft;
    public Animator animMocDragonMocRight;
    /// <summary>
    /// Static, so one value is shared by every dragon instance; BossDragonChild.Despawn consumes it
    /// and sets it back to false.
    /// </summary>
    public static bool dieBoss =false;
    
    private string shoot = "open idle";
    /// <summary>
    /// One flag serves both moc loops; StopMoc clears it and each PlayMoc sets it again.
    /// </summary>
    private bool mocLooping = true;

    [EnemyAction]
    public void PlaySkeletonAnimationDragon(float timeDelay ,string NameAnimation)
    {
        // The animation name is applied timeDelay seconds after the call, not immediately.
        this.Delay(timeDelay, () =>
        {
            skeletonDragon.AnimationName = NameAnimation;
        });
      
    }
    [EnemyAction]
    public void PlayAnimGunDragon(string nameAnimation)
    {
        animGunDragon.Play(nameAnimation);
    }
    [EnemyAction]
    public void LookAtPlayer()
    {
      if (lockOnTarget !=null)
        {
            for (int i = 0; i < lockOnTarget.Length; i++)
            {
                lockOnTarget[i].FindTarget();
            }
        }
    }
    [EnemyAction]
    public void DieBoss()
    {
        dieBoss = true;
    }

    [EnemyAction]
    public void PlayMocLeft(float timeLoop)
    {
        mocLooping = true;
        StartCoroutine(WaitMoc(animMocDragonMocLeft, timeLoop));
    }
    [EnemyAction]
    public void PlayMocRight(float timeLoop)
    {
        mocLooping = true;
        StartCoroutine(WaitMoc(animMocDragonMocRight,timeLoop));
    }
    IEnumerator WaitMoc(Animator animMoc, float timeLoop)
    {
        // Checked before each pass, so the loop also ends quietly when the dragon is deactivated.
        while (gameObject.activeInHierarchy && mocLooping == true)
        {
            animMoc.Play(shoot);

            if (lockOnTarget != null)
            {
                for (int i = 0; i < lockOnTarget.Length; i++)
                {
                    // Every pass wipes each turret's m_targetTransform, and in this class only a
                    // later LookAtPlayer call runs FindTarget again.
                    lockOnTarget[i].m_targetTransform = null;
                }
            }
            yield return new WaitForSeconds(timeLoop);
            
        }
    }
    [EnemyAction]
    public void StopMoc()
    {
        mocLooping = false;
    }
    [EnemyAction]
    public void SpawnExplose(float delay , GameObject explose)
    {
        this.Delay(delay, () =>
        {
            
            var boom = Fu.SpawnExplosion(explose, transform.position, Quaternion.identity);
            // Parenting makes the explosion follow the dragon as it moves.
            boom.SetParent(transform);
        });
    }
    [EnemyAction]
    public void DieCustom1()
    {
        BossDragonChild.changeMovePath2();
    }
    [EnemyAction]
    public void DieCustom2()
    {
        BossDragonChild.changeMovePath3();
    }
}
