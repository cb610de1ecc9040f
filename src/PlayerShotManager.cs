/*
 * Configures the player's guns and swaps which gun group is live. Start reads damage and rank from
 * PlayerStats and applies the RefinedAmmo and RefinedGun boosts. It then writes damage into every
 * shot of each rank's UbhShotCtrl list, and turns on the rank 2 and rank 3 guns when PlayerStats
 * returns enough damage entries. SwitchWeapon keeps exactly one entry of totalGunPlayer active.
 * The power-up coroutine and the skill callback both switch away from slot 0 for a while, and each
 * switches back only if its own slot is still the active one; the countdown in timer is shared by
 * the coroutine and RetainPowerUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using MoreMountains.Tools;
using SkyGameKit;
using MoreMountains.CorgiEngine;
using ItchyOwl.ObjectPooling;

public class PlayerShotManager : SerializedMonoBehaviour
{

    /// <summary>
    /// One damage value per gun rank, filled in Start; its length decides which rank arrays are
    /// configured and which rank guns get enabled.
    /// </summary>
    [ShowInInspector] int[] hitDamage;
    [ShowInInspector] int skillDamage;
    [ShowInInspector] int crashDamage;
    [ShowInInspector] int rankAirCraft;
    public int dameRank3;
    public UbhShotCtrl[] ubhShotCtrls;
    public UbhShotCtrl[] ubhShotCtrlsPowerUp;
    public UbhShotCtrl[] ubhShotCtrlsSkill;
    public UbhShotCtrl[] ubhShotCtrls_2;
    public UbhShotCtrl[] ubhShotCtrls_3;
    public GameObject[] GunPlayer;
    public GameObject[] totalGunPlayer;

    public GameObject gunRank2;
    public GameObject gunRank3;
    /// <summary>
    /// Count of totalGunPlayer entries; it stays 0 until Start runs, which limits what SwitchWeapon
    /// can do before then.
    /// </summary>
    private int numberOfWeapon;

    public float timeRemainPowerUp = 5.0f;
    public float timeRemainSkills = 6.0f;
    public float timer;

    /// <summary>
    /// True while the power-up coroutine runs, so a second pick-up refreshes the timer instead of
    /// starting another coroutine.
    /// </summary>
    private bool isRetainPowerUp;

    private void OnEnable()
    {

        // Unity calls OnEnable before Start, so on the first enable numberOfWeapon is still 0 and
        // this switches nothing; later re-enables return the player to slot 0, which ends a
        // power-up whose coroutine the disable stopped.
        SwitchWeapon(0);
        isRetainPowerUp = false;

    }
    // Use this for initialization
    void Start()
    {
        numberOfWeapon = totalGunPlayer.Length;
        hitDamage = GetComponent<PlayerStats>().GetHittingDamage();
        skillDamage = GetComponent<PlayerStats>().GetHittingSkillDamage();
        crashDamage = GetComponent<PlayerStats>().GetCrashingDamage();
        rankAirCraft = GetComponent<PlayerStats>().GetRank();

        // Boost values are divided by 100 to get a fraction, so a value of 20 becomes 0.2.
        float ammoBoostRatio = Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedAmmo).value / 100.0f;
        float gunBoostRatio = Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedGun).value / 100.0f;

        bool useAmmoBoost = Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedAmmo).CheckUse();
        bool useGunBoost = Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedGun).CheckUse();
        // Subscribes to the skill event so each skill use swaps to the last gun slot for
        // timeRemainSkills seconds.
        UIStatePlayInGame.Instance.useSkill += RemainSkill;

        foreach (var ubhShotCtrl in ubhShotCtrls)
        {
            int shotCount = ubhShotCtrl.m_shotList.Count;

            if (useAmmoBoost && ubhShotCtrl == ubhShotCtrls[0])
            {
                Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedAmmo).ResetState();
                // Raises rank 1 damage by the ammo fraction, truncating the added part: 50 with a
                // fraction of 0.2 becomes 50 + 10 = 60.
                hitDamage[0] = hitDamage[0] + (int)(hitDamage[0] * ammoBoostRatio);
            }

            for (int i = 0; i < shotCount; i++)
            {
                ubhShotCtrl.m_shotList[i].m_shotObj.m_bullet_damage = hitDamage[0];
                if (useGunBoost)
                {
                    Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedGun).ResetState();
                    // Scales the delay after each shot by 1 plus the gun fraction, so a 0.5 s
                    // delay with 0.2 becomes 0.6 s.
                    ubhShotCtrl.m_shotList[i].m_afterDelay = ubhShotCtrl.m_shotList[i].m_afterDelay + ubhShotCtrl.m_shotList[i].m_afterDelay * gunBoostRatio;
                }
            }
            dameRank3 = hitDamage[0];     
        }

        // Power-up guns take the rank 1 damage as it stands after the ammo boost above, but their
        // shot delays are left unchanged.
        foreach (var ubhShotCtrl in ubhShotCtrlsPowerUp)
        {
            int shotCount = ubhShotCtrl.m_shotList.Count;
            for (int i = 0; i < shotCount; i++)
            {
                ubhShotCtrl.m_shotList[i].m_shotObj.m_bullet_damage = hitDamage[0];
            }
        }

        // Skill guns take skillDamage as PlayerStats gave it; neither boost is applied to them.
        foreach (var ubhShotCtrl in ubhShotCtrlsSkill)
        {
            int shotCount = ubhShotCtrl.m_shotList.Count;
            for (int i = 0; i < shotCount; i++)
            {
                ubhShotCtrl.m_shotList[i].m_shotObj.m_bullet_damage = skillDamage;
            }
        }



        // Rank 2 and rank 3 are configured only when PlayerStats returns that many entries; with a
        // single entry those controllers keep the damage set on them in the scene.
        if (hitDamage.Length >= 2)
        {


            if (useAmmoBoost)
            {
                Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedAmmo).ResetState();
                hitDamage[1] = hitDamage[1] + (int)(hitDamage[1] * ammoBoostRatio);
            }
            foreach (var ubhShotCtrl in ubhShotCtrls_2)
            {
                int shotCount = ubhShotCtrl.m_shotList.Count;
                for (int i = 0; i < shotCount; i++)
                {
                    ubhShotCtrl.m_shotList[i].m_shotObj.m_bullet_damage = hitDamage[1];
                    if (useGunBoost)
                    {
                        Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedGun).ResetState();
                        ubhShotCtrl.m_shotList[i].m_afterDelay = ubhShotCtrl.m_shotList[i].m_afterDelay + ubhShotCtrl.m_shotList[i].m_afterDelay * gunBoostRatio;
                    }
                }
            }
        }



        if (hitDamage.Length >= 3)
        {
            if (useAmmoBoost)
            {
                Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedAmmo).ResetState();
                hitDamage[2] = hitDamage[2] + (int)(hitDamage[2] * ammoBoostRatio);
            }
            foreach (var ubhShotCtrl in ubhShotCtrls_3)
            {
                int shotCount = ubhShotCtrl.m_shotList.Count;
                for (int i = 0; i < shotCount; i++)
                {
                    ubhShotCtrl.m_shotList[i].m_shotObj.m_bullet_damage = hitDamage[2];
                    if (useGunBoost)
                    {
                        Singleton<BoostHandler>.Instance.GetBoost(BoosterKind.RefinedGun).ResetState();
                        ubhShotCtrl.m_shotList[i].m_afterDelay = ubhShotCtrl.m_shotList[i].m_afterDelay + ubhShotCtrl.m_shotList[i].m_afterDelay * gunBoostRatio;
                    }
                }
            }
        }

        // Enabling the higher-rank guns follows the same length test, so a length of 3 turns on
        // both rank 2 and rank 3.
        if (hitDamage.Length > 1)
        {
            GetGunRank2();
        }
        if (hitDamage.Length > 2)
        {
            GetGunRank3();
        }



    }

    #region Old Code
    public void ShotControl()
    {
        int gunCount = GunPlayer.Length;

        if (GunPlayer.Length > 0)
        {
            for (int i = 0; i < gunCount; i++)
            {
                GunPlayer[i].SetActive(true);
            }
        }

    }

    public void StopShotControl()
    {
        int gunCount = GunPlayer.Length;
        if (GunPlayer.Length > 0)
        {
            for (int i = 0; i < gunCount; i++)
            {
                GunPlayer[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// A first pick-up starts the timed coroutine; a pick-up while it runs only resets timer to the
    /// full duration.
    /// </summary>
    public void GetPowerUp()
    {
        if (!isRetainPowerUp)
            StartCoroutine(CoroutinePowerUpLifeTime());
        else
            RetainPowerUp();
    }
    #endregion

    #region New Code
    /// <summary>
    /// Khi ăn đúng viên gun Rank 2 thì sẽ kích hoạt viên đạn và tiếp tục đùng viên đạn Rank 1
    /// </summary>
    public void GetGunRank2()
    {
        // Activates every rank 2 shot controller and the optional gunRank2 object; a null gunRank2
        // is skipped.
        int shotCtrlCount = ubhShotCtrls_2.Length;
        if (shotCtrlCount > 0)
        {
            for (int i = 0; i < shotCtrlCount; i++)
            {
                ubhShotCtrls_2[i].gameObject.SetActive(true);
            }
        }
        if (gunRank2 != null)
        {
            gunRank2.SetActive(true);
        }
    }

    public void GetGunRank3()
    {
        int shotCtrlCount = ubhShotCtrls_3.Length;
        if (shotCtrlCount > 0)
        {
            for (int i = 0; i < shotCtrlCount; i++)
            {
                ubhShotCtrls_3[i].gameObject.SetActive(true);
            }
        }

        if (gunRank3 != null)
        {
            gunRank3.SetActive(true);
        }

    }

    /// <summary>
    /// Extending the power-up only needs the shared timer reset, because the running coroutine
    /// reads timer again every frame.
    /// </summary>
    private void RetainPowerUp()
    {
        timer = timeRemainPowerUp;
    }

    /// <summary>
    /// Activates slot 1, counts timer down by frame time, then restores slot 0. With
    /// timeRemainPowerUp at 5 and a refresh 3 s in, the power-up lasts 8 s in all.
    /// </summary>
    IEnumerator CoroutinePowerUpLifeTime()
    {
        timer = timeRemainPowerUp;
        isRetainPowerUp = true;

        SwitchWeapon(1);

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        // Switching back only while slot 1 is still active keeps a skill gun that was switched on
        // in the meantime from being replaced by slot 0.
        if (totalGunPlayer[1].activeInHierarchy)
        {
            SwitchWeapon(0);

        }
            
        
            

        isRetainPowerUp = false;
    }


    /// <summary>
    /// The callback is scheduled only if this object is active at the time of the call, runs after
    /// timeRemainSkills seconds, and restores slot 0 only when the last slot is still the live gun.
    /// </summary>
    public void RemainSkill()
    {
        SwitchWeapon(numberOfWeapon - 1);
        if (this.gameObject.activeInHierarchy)
            this.Delay(timeRemainSkills, () =>
            {
                if (totalGunPlayer[numberOfWeapon - 1].activeInHierarchy)
                {
                    SwitchWeapon(0);
                }
                
            });
        

    }

    /// <summary>
    ///0: GunRank1,
    ///1: GunRank2,
    /// 2: GunRank3,
    /// 3: GunWingMan
    /// </summary>
    /// <param name="index"></param>
    public void SwitchWeapon(int index)
    {
        // Activates the slot whose position equals index and deactivates all others; an index
        // outside 0 to numberOfWeapon - 1 leaves every slot inactive.
        for (int i = 0; i < numberOfWeapon; i++)
        {
            if(i == index)
                totalGunPlayer[i].SetActive(true);
            else
                totalGunPlayer[i].SetActive(false);

        }
    }


    #endregion
}
