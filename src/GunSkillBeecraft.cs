/*
 * A skill that fires four pooled lasers in sequence from the bottom of the view, each rotated 90
 * degrees and carrying the player's skill damage. On enable a coroutine spawns one laser every
 * half second from the ItemPool pool and records each in listLaserControl. On disable, every laser
 * in that list that is still spawned is returned to the pool.
 */
using PathologicalGames;
using SkyGameKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunSkillBeecraft : MonoBehaviour
{
    #region VARIABLE
    public GameObject Laser;
    /// <summary>
    /// Entries are added on every enable and never removed here, so the despawn loop checks
    /// IsSpawned first to skip transforms already returned to the pool.
    /// </summary>
    public List<Transform> listLaserControl = new List<Transform>();
    public PlayerStats playerStats;
    public int power;
    float valueY;
    #endregion

    #region UNITY CALL
    private void Awake()
    {
        // Read once at Awake; each spawn copies this value into the laser's takeDameEnemy.
        power = playerStats.GetHittingSkillDamage();
    }
    private void OnEnable()
    {
        if (gameObject.activeInHierarchy)
        {
            // The spawn height is taken from SgkCamera.bottomLeft at each enable.
            valueY = SgkCamera.bottomLeft.y;
            StartCoroutine(Wait());
        }
    }

    private void OnDisable()
    {
        if (listLaserControl.Count > 0)
        {
            for (int i = 0; i < listLaserControl.Count; i++)
            {
                if (PathologicalGames.PoolManager.Pools["ItemPool"].IsSpawned(listLaserControl[i]))
                {
                    PathologicalGames.PoolManager.Pools["ItemPool"].Despawn(listLaserControl[i]);
                }
            }
        }
    }

    private IEnumerator Wait()
    {
        // In order, the spawn x positions are 3, -3, 1.5 and -3, half a second apart, so the last
        // laser appears 1.5 seconds after the first.
        Transform laser1 = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(Laser,
            new Vector2(3, valueY), Quaternion.Euler(0,0, 90));
        laser1.GetComponent<LaserControlOnOff>().takeDameEnemy = power;
        listLaserControl.Add(laser1);
        yield return new WaitForSeconds(0.5f);

        Transform laser2 = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(Laser,
            new Vector2(-3, valueY), Quaternion.Euler(0,0, 90));
        laser2.GetComponent<LaserControlOnOff>().takeDameEnemy = power;
        listLaserControl.Add(laser2);
        yield return new WaitForSeconds(0.5f);

        Transform laser3 = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(Laser,
           new Vector2(1.5f, valueY), Quaternion.Euler(0, 0, 90));
        laser3.GetComponent<LaserControlOnOff>().takeDameEnemy = power;
        listLaserControl.Add(laser3);
        yield return new WaitForSeconds(0.5f);

        Transform laser4 = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(Laser,
           new Vector2(-3, valueY), Quaternion.Euler(0, 0, 90));
        laser4.GetComponent<LaserControlOnOff>().takeDameEnemy = power;
        listLaserControl.Add(laser4);

    }
    #endregion

}
