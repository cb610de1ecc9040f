/*
 * Drives a boss helicopter through enemy actions. An HP change either updates a scaled progress
 * bar or, at zero, hides the bar, drops money, raises CheckHetHp and counts a boss kill. Other
 * actions start and stop 1-based bullet emitters, play an animation on every animCanh animator,
 * toggle parts and the Enemy tag, and spawn an explosion. ShootControl shows a warning for two
 * seconds, then starts a loop: every five seconds the main gun and laser fire for timeStopToShot
 * seconds while the lock-on target is cleared, and afterwards the target is found again and the
 * warning returns.
 */
using SkyGameKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeliSpectre : EnemyMamaPlane
{
    public GameObject explose;

    [EnemyEventCustom(displayName = "Sự kiện dùng để Check Hết Hp")]
    public EnemyEvent CheckHetHp;

    public Animator[] animCanh;
    public GameObject Vo;
    public GameObject Avatar;
    public GameObject[] TrailRocket;
    
    public UbhShotCtrl[] ubh_ShotCtrl;

    public LockOnTarget lockOnTarget;
    public UbhShotCtrl ubhShotCtrlMain;
    public GameObject gunLaser;
    public GameObject gunWarning;
    public float timeStopToShot = 1.5f;

    public override long CurrentHP
    {
        get
        {
            return _currentHP;
        }
        set
        {
            _currentHP = value;
            // While State is None nothing reacts, though the value is still stored.
            if (State != EnemyState.None)
            {
                if (CurrentHP <= 0)
                {
                    if (BarHp != null)
                    {
                        BarHp.SetActive(false);
                    }
                    if (!GameStatistic.Instance.isStopDropMoney)
                    {
                        DropMoney();
                    }

                    if (CheckHetHp != null)
                    {
                        CheckHetHp();
                    }

                    GameStatistic.Instance.enemyBossKilledNumber += 1;
                }
                else
                {
                    // Bar scale is the remaining fraction, so 300 of 1200 HP gives 0.25 on x.
                    float hpRatio = (float)CurrentHP / startHP;
                    EventCheckHPEnemy(hpRatio);
                    if (ProgessHp != null)
                    {
                        ProgessHp.transform.localScale = new Vector3(hpRatio, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
                    }

                    if (BarHp != null)
                    {
                        BarHp.SetActive(true);
                    }
                }
            }
        }
    }

    [EnemyAction]
    public void ShotBulletbyId(int IdGun, float timeDelay)
    {
        if (ubh_ShotCtrl.Length > 0)
        {
            // Gun ids are 1-based here too, and the start waits timeDelay seconds.
            this.Delay(timeDelay, () =>
            {
                ubh_ShotCtrl[IdGun - 1].StartShotRoutine();
            });
        }
    }

    [EnemyAction]
    public void StopBulletbyId(int IdGun)
    {
        if (ubh_ShotCtrl.Length > 0)
        {
            ubh_ShotCtrl[IdGun - 1].StopShotRoutine();
        }
    }

    [EnemyAction]
    public void PlayAnimationCanh(string NameAnimation)
    {
        for (int i = 0; i < animCanh.Length; i++)
        {
            animCanh[i].Play(NameAnimation);
        }
    }

    [EnemyAction]
    public void ActiveExplose()
    {
        if (explose != null)
        {
            // Nothing spawns when no explosion prefab is set.
            Fu.SpawnExplosion(explose, transform.position, transform.rotation);
        }
    }

    private void OnDisable()
    {
        StopCoroutine(Wait());
    }

    #region Custom Create

    [EnemyAction]
    public void ActiveAvatar(bool active)
    {
        Avatar.SetActive(active);
    }

    [EnemyAction]
    public void ActiveVo(bool active)
    {
        Vo.SetActive(active);
    }

    [EnemyAction]
    public void ActiveTrailRocket(bool active)
    {
        for (int i = 0; i < TrailRocket.Length; i++)
        {
            TrailRocket[i].SetActive(active);
        }
    }

    [EnemyAction]
    public void ActiveTag(bool active)
    {
        if (active) 
        {
            gameObject.tag = "Enemy";
        }
        else
        {
            gameObject.tag = "Default";
        }
    }

    [EnemyAction]
    public void ShootControl()
    {
        gunWarning.SetActive(true);
        // The warning shows for two seconds before the first lock-on and the repeating shot loop
        // begin.
        this.Delay(2f, () =>
        {
            lockOnTarget.FindTarget();
            StartCoroutine(Wait());
        });
    }

    public IEnumerator Wait()
    {
        while (true)
        {
            ShootTarget();
            // The five-second period counts from the start of each burst, so with timeStopToShot
            // at 1.5 the gun rests 3.5 seconds between bursts.
            yield return new WaitForSeconds(5f);
        }
    }

    private void ShootTarget()
    {
        // The target is cleared for the burst and looked up again when the burst ends.
        lockOnTarget.m_targetTransform = null;
        ubhShotCtrlMain.StartShotRoutine();
        gunLaser.SetActive(true);
        gunWarning.SetActive(false);
        this.Delay(timeStopToShot, () =>
        {
            lockOnTarget.FindTarget();
            ubhShotCtrlMain.StopShotRoutine();
            gunLaser.SetActive(false);
            gunWarning.SetActive(true);
        });
    }
    #endregion
}
