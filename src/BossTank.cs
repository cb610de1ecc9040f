/*
 * Runs the tank boss. HP changes rescale the health bar, and the first drop to zero kills the
 * boss, counts a boss kill and drops money. PoolVetXeTang starts an endless coroutine that spawns
 * a randomly chosen track-mark prefab at point1 and at point2 every timeDelay seconds.
 * ChangeFireRate sets the after-delay of the second shot pattern in the inherited ubhShotCtrl.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using SkyGameKit;
public class BossTank : EnemyParent
{
    private Vector2 lasPosTank;
    public GameObject[] VetxeTang;
    public SkeletonAnimation skeletonAnimation;
    public Transform point1;
    public Transform point2;
    public float timeDelay = 0.7f;

    //-----------------!Properties-----------
    public override long CurrentHP
    {
        get { return _currentHP; }
        set
        {
            _currentHP = value;
            if (State != EnemyState.None)
            {
                // Unlike the two-phase boss, the first zero kills at once; Die runs before the
                // kill counter and the money drop.
                if (_currentHP <= 0)
                {
                    if (BarHp != null)
                        BarHp.SetActive(false);
                    Die(SkyGameKit.EnemyKilledBy.Player);
                    PersistentSingleton<GameStatistic>.Instance.enemyBossKilledNumber += 1;
                    DropMoney();
                }
                else
                {
                    // The bar shrinks in x to the HP fraction, e.g. 450 of 900 gives 0.5.
                    if (ProgessHp != null)
                        ProgessHp.transform.localScale = new Vector3((float)CurrentHP / startHP, ProgessHp.transform.localScale.y,
                            ProgessHp.transform.localScale.z);
                    if (BarHp != null)
                        BarHp.SetActive(true);
                }
            }
        }
    }
    [EnemyAction]
    public void PlaySkeletonAnimation(string NameAnimation)
    {
        skeletonAnimation.AnimationName = NameAnimation;
    }
    [EnemyAction]
    public void PoolVetXeTang()
    {
        StartCoroutine(Wait());
    }
    IEnumerator Wait()
    {
        while (true)
        {
            // The wait comes first, so the first marks appear timeDelay seconds after the call,
            // 0.7 s by default.
            yield return new WaitForSeconds(timeDelay);
            if (VetxeTang != null)
            {
                // Random.Range with int bounds excludes the upper bound, so every index from 0 to
                // Length-1 can be picked, separately for each point.
                Fu.SpawnExplosion(VetxeTang[Random.Range(0, VetxeTang.Length)], point1.position, Quaternion.identity);
                Fu.SpawnExplosion(VetxeTang[Random.Range(0, VetxeTang.Length)], point2.position, Quaternion.identity);
            }
        }
    }
    private void OnDisable()
    {
        StopCoroutine(Wait());
    }
    [EnemyAction]
    public void ChangeFireRate(float timeFireRate = 3f)
    {
        // Index 1 is the second entry in m_shotList, so that entry must exist.
        ubhShotCtrl.m_shotList[1].m_afterDelay = timeFireRate;
    }
}
