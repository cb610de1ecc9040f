/*
 * A chain-lightning attack that pairs each bolt tracker with the alive enemy at the same index and
 * damages the ones it can see. Damage is the player's rank-3 value. If no PlayerShotManager is
 * assigned, it is read at Start from the PlayerStats object; otherwise it is copied from the
 * assigned manager after a 0.01 second wait. Shot and Shot2 are also exposed as inspector buttons
 * and differ in which enemies they skip. SoundShoot plays the lightning sound separately.
 */
using DarkTonic.MasterAudio;
using DigitalRuby.ThunderAndLightning;
using SkyGameKit;
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;

public class LingtningControl : MonoBehaviour
{
    #region VARIABLE
    public LightningBoltTransformTrackerScript[] trackerLights;
    public PlayerStats playerStats;
    public PlayerShotManager playerShotManager;
    public int takeDameEnemy = 1000;
    public float duration = 1f;
    #endregion

    #region UNITY CALL
    private void Start()
    {
        SetDame();
    }
    #endregion

    #region FUNCTION

    void SetDame()
    {
        if (playerShotManager==null)
        {
            takeDameEnemy = playerStats.gameObject.GetComponent<PlayerShotManager>().dameRank3;
        }
        else
        {
            StartCoroutine(Wait());
        }
    }
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(.01f);

        takeDameEnemy = playerShotManager.dameRank3;
    }

    [Button]
    public void Shot()
    {
        // Tracker i only ever targets AliveEnemy[i]. With 3 trackers and 5 enemies, only the first
        // three enemies can be struck, and an enemy that fails a check leaves its tracker idle
        // rather than passing it on.
        for (int i = 0; i < trackerLights.Length; i++)
        {
            if (LevelManager.Instance.AliveEnemy.Count > 0 && i < LevelManager.Instance.AliveEnemy.Count)
            {
                var enemyBehavior = LevelManager.Instance.AliveEnemy[i] as EnemyBehavior;
                // Shot skips enemies outside their start state, those whose id is Rocket or
                // Trap_Bomb, and anything not tagged Enemy.
                if (enemyBehavior.stateEnemy == EnemyBehavior.StateEnemy.Running
                    && (!enemyBehavior.id.Equals("Rocket")) && (!enemyBehavior.id.Equals("Trap_Bomb")) && enemyBehavior.gameObject.CompareTag("Enemy"))
                {
                    var view = Camera.main.WorldToViewportPoint(enemyBehavior.transform.position);
                    if (view.x > -0.04f && view.x < 1.04f && view.y > -0.04f && view.y < 1.04f && view.z > 0)
                    {
                        trackerLights[i].EndTarget = enemyBehavior.transform;
                        trackerLights[i].LightningScript.Trigger(duration);
                        // HP is reduced directly, not through a hit box.
                        enemyBehavior.CurrentHP -= takeDameEnemy;
                    }
                }
            }
        }
    }

    [Button]
    public void Shot2()
    {
        Debug.LogError("Shot2");
        for (int i = 0; i < trackerLights.Length; i++)
        {
            if (LevelManager.Instance.AliveEnemy.Count > 0 && i < LevelManager.Instance.AliveEnemy.Count)
            {
                var enemyBehavior = LevelManager.Instance.AliveEnemy[i] as EnemyBehavior;
                // Shot2 filters Rocket by object name rather than id and has no tag or Trap_Bomb
                // check.
                if (enemyBehavior.stateEnemy == EnemyBehavior.StateEnemy.Running
                    && (!enemyBehavior.gameObject.name.Contains("Rocket")))
                {
                    var view = Camera.main.WorldToViewportPoint(enemyBehavior.transform.position);
                    if (view.x > -0.04f && view.x < 1.04f && view.y > -0.04f && view.y < 1.04f && view.z > 0)
                    {
                        trackerLights[i].EndTarget = enemyBehavior.transform;
                        trackerLights[i].LightningScript.Trigger(duration);
                        // An enemy whose id is Rocket but whose object name lacks "Rocket" passes
                        // the filter and loses all its HP here.
                        if (enemyBehavior.id.Equals("Rocket"))
                        {
                            enemyBehavior.CurrentHP -= enemyBehavior.CurrentHP;
                        }
                        else
                        {
                            enemyBehavior.CurrentHP -= takeDameEnemy;
                        }
                    }
                }
            }
        }
    }

    public void SoundShoot()
    {
        MasterAudio.PlaySound("Sfx_Lighting");
    }
    #endregion
}
