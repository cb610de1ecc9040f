/*
 * Shape-tweened enemy whose HP and bullet damage come from combat-event tables keyed by IDEnemy.
 * Each shape callback fans out to an event list; every entry carries an index param, so designers
 * can attach actions to particular shapes. Start rolls the gem and gold counts and one drop roll
 * per instance, and on death that same roll is compared with both drop percentages. Restart sets
 * startHP and bullet damage before calling base.Restart and hides the bar afterward. Other actions
 * play animations, start or stop guns after delays, aim at the player and toggle the box.
 */
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

public class EnemyShape : TweenEnemy
{
    public GameObject BarHp;
    public GameObject ProgessHp;
    public GameObject gold;
    public GameObject gem;
    public int numberGoldDrop;
    public int numberGemDrop;
    public GameObject box;
    public EnemyEvent onChoosingMe;
    public Animator anim;
    public int IDEnemy;
    
    float ratioGem;
    float ratioGold;
    /// <summary>
    /// One roll drawn in Start with the integer overload of Random.Range, which excludes the max,
    /// so it lies in 1–99.
    /// </summary>
    float dropRoll;
    public Spine.Unity.SkeletonAnimation SpineAnimation;
    public UbhShotCtrl[] shotCtrl;

    [EnemyEventCustom(paramName = "Index On Hold Position End")]
    public EnemyEvent<float> shapeIndexEnd = new EnemyEvent<float>();

    [EnemyEventCustom(paramName = "Index On Hold Position Start")]
    public EnemyEvent<float> shapeIndexStart = new EnemyEvent<float>();

    [EnemyEventCustom(paramName = "Index On Transform Shape Complete")]
    public EnemyEvent<float> shapeIndexComplete = new EnemyEvent<float>();

    public override void OnHoldPositionEnd(int shapeIndex, string shapeName)
    {
        // Only the listeners set to this shape's index are invoked.
        foreach (var item in shapeIndexEnd)
            if (item.param == shapeIndex)
                item.Invoke();
    }

    public override void OnHoldPositionStart(int shapeIndex, string shapeName)
    {
        // Same filtering as OnHoldPositionEnd: the float param is compared with the int shape
        // index.
        foreach (var item in shapeIndexStart)
            if (item.param == shapeIndex)
                item.Invoke();
    }

    public override void OnTransformShapeComplete(int shapeIndex, string shapeName)
    {
        foreach (var item in shapeIndexComplete)
            if (item.param == shapeIndex)
                item.Invoke();
    }

    public override void OnChoosingMe()
    {
        if (onChoosingMe == null)
            return;
        
        onChoosingMe.Invoke();
    }

    
    
    public override long CurrentHP
    {
        get
        {
            return _currentHP;
        }
        set
        {
            _currentHP = value;

            if (State != EnemyState.Idle)
            {
                if (CurrentHP <= 0)
                {
                    if (BarHp != null)
                        BarHp.SetActive(false);
                    
                    Die(EnemyKilledBy.Player);
                    DropGem();
                    DropGold();
                    PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber++;
                }
                else
                {
                    var hpRatio = (float)CurrentHP / (float)startHP;
                    // Passes the fraction of HP left to the base HP check. For example, 150 of 600
                    // gives 0.25.
                    EventCheckHPEnemy(hpRatio);
                    
                    if (ProgessHp != null)
                        ProgessHp.transform.localScale = new Vector3((float)CurrentHP / (float)startHP, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
                    
                    if (BarHp != null)
                        BarHp.SetActive(true);
                }
            }
        }
    }
    

    protected override void Start()
    {
        base.Start();
        // The integer Random.Range excludes the max, so minGem 2 and maxGem 5 give 2, 3 or 4 gems.
        numberGemDrop = Random.Range(CombatEventBossInfoSheet.Get(IDEnemy).minGem, CombatEventBossInfoSheet.Get(IDEnemy).maxGem);
        numberGoldDrop = Random.Range(CombatEventBossInfoSheet.Get(IDEnemy).minGold, CombatEventBossInfoSheet.Get(IDEnemy).maxGold);
        
        // Sheet ratios are fractions scaled to percent. For example, 0.3 becomes 30, so a drop
        // roll of 30 or less drops gems.
        ratioGem = CombatEventBossInfoSheet.Get(IDEnemy).ratioDropGem * 100;
        ratioGold = CombatEventBossInfoSheet.Get(IDEnemy).ratioDropGold * 100;
        dropRoll = Random.Range(1, 100);
    }

    public override void Restart()
    {
        startHP = CombatEventWrapper.GetHpOfEnemy(IDEnemy);
        
        powerEnemyEditor.crashingType = CrashingType.PlayerDie;
        var length = powerEnemyEditor.damageEnemyEditors.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                EnemyBehavior.DamageEnemyEditor dmgInfo = powerEnemyEditor.damageEnemyEditors[i];
                // Entries with a missing shot controller, shot or shot object are logged and
                // skipped, so one bad entry doesn't stop the others from getting the table damage.
                if (dmgInfo.ubhShotCtrl == null)
                {
                    Debug.Log("dmgInfo.ubhShotCtrl == null");
                    continue;
                }
                var shotCount = dmgInfo.ubhShotCtrl.m_shotList.Count;
                for (int j = 0; j < shotCount; j++)
                {
                    if (dmgInfo.ubhShotCtrl.m_shotList[j] == null)
                    {
                        Debug.Log("dmgInfo.ubhShotCtrl.m_shotList[j] == null");
                        continue;
                    }
                    
                    if (dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj == null)
                    {
                        Debug.Log("dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj == null");
                        continue;
                    }
                    
                    // The table damage is written into every valid shot object on each restart,
                    // truncated to int.
                    dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj.m_bullet_damage = (int)CombatEventWrapper.GetDamageOfEnemy(IDEnemy);
                }
            }
        }
        base.Restart();
        // Hidden at restart; the CurrentHP setter shows it again on the first hit that leaves HP
        // above zero.
        if (BarHp != null)
            BarHp.SetActive(false);
    }

    [EnemyAction]
    public void SetActiveBox(bool isActive)
    {
        box.SetActive(isActive);
    }

    [EnemyAction]
    public void PlayAnimation(string NameAnimation, float timeDelay)
    {
        this.Delay(timeDelay, () =>
        {
            anim.Play(NameAnimation);
        });
    }
    
    [EnemyAction]
    public void PlaySpineAnimation(string NameAnimation, float timeDelay)
    {
        this.Delay(timeDelay, () =>
        {
            SpineAnimation.AnimationName = NameAnimation;
        });
    }

    [EnemyAction]
    public void Shoot(int indexGun, float timeDelay)
    {
        this.Delay(timeDelay, () =>
        {
            shotCtrl[indexGun].StartShotRoutine();
        });
    }

    [EnemyAction]
    public void StopShoot(int indexGun)
    {
        shotCtrl[indexGun].StopShotRoutine();
    }

    [EnemyAction]
    public void LookAtToPlayer()
    {
        var lockOnTarget = GetComponent<LockOnTarget>();
        if (lockOnTarget != null)
            lockOnTarget.FindTarget();    
    }
    private void DropGold()
    {
        if (gold != null)
        {
            if (dropRoll <= ratioGold)
            {
                // Spawns one pickup per ten of numberGoldDrop. Integer division drops the
                // remainder, so 47 gives 4 pickups and anything under 10 gives none.
                int goldPickups = numberGoldDrop / 10;
                for (int i = 0; i < goldPickups; i++)
                {
                    PoolManager.Pools["ItemPool"].Spawn(gold, transform.position, Quaternion.identity);
                }
            }
        }
    }

    private void DropGem()
    {
        if (gem != null)
        {
            if (dropRoll <= ratioGem)
            {
                // Unlike gold, one pickup is spawned per gem.
                for (int i = 0; i < numberGemDrop; i++)
                {
                    PoolManager.Pools["ItemPool"].Spawn(gem, transform.position, Quaternion.identity);
                }
            }
        }
    }
}
