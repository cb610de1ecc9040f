/*
 * Runs a support plane that starts along its spline path on every enable and fires through its
 * UbhShotCtrl guns. Gun damage comes from the upgrade data for kind. Start picks level and rank by
 * scene type and writes the resulting skillDamage into every shot, so damage is set once per
 * instance, not per enable. Despawn puts the plane back at its enable position and returns it to
 * ExplosionPool.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using PathologicalGames;
using SkyGameKit;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlaneSupportP51 : MonoBehaviour
{
    public splineMove splineMove;
    // the type of plane
    public AircraftKind kind;

    [SerializeField] int hittingSkillDamage;

    // Plane's information
    AircraftInfoNew aircraftInfo;

    // Rank of plane
    int rankOfAircraft;

    // used to get the default position of start
    public Vector3 startPos;

    // the gun's array of this plane
    public UbhShotCtrl[] ubhShotCtrls;
    // the animator of this plane
    public Animator anim;

    private void OnEnable()
    {
        // The enable position is remembered so that Despawn can put the plane back there before
        // pooling it.
        startPos = transform.position;
        splineMove.moveToPath = true;
        splineMove.StartMove();
    }

    void Start()
    {
        SetPlayerStats();
    }
    // get stats to calculate damage
    void SetPlayerStats()
    {
        aircraftInfo = AircraftHandler.Instance.GetAircraftInfo(kind);
        var level = 0;
        string activeSceneName = SceneManager.GetActiveScene().name;
        // Scene names decide which stats apply. Level, Bombarding and Protect scenes use owned
        // level and rank, and TryEquipment uses the trial values. Introduce uses fixed level 22
        // and rank 3, and any other scene keeps level 0.
        if (activeSceneName.Contains("Level") || activeSceneName.Contains("Bombarding") || activeSceneName.Contains("Protect"))
        {
            level = aircraftInfo.GetLevel();
            rankOfAircraft = aircraftInfo.GetRank();
        }
        else if (activeSceneName.Contains("TryEquipment"))
        {
            level = aircraftInfo.GetLevelTry();
            rankOfAircraft = aircraftInfo.GetRankTry();
        }
        else if (activeSceneName.Contains("Introduce"))
        {
            level = 22;
            rankOfAircraft = 3;
        }

        // Calculate skill damage with AircraftUpgradeInfoWrapper
        hittingSkillDamage = AircraftUpgradeInfoWrapper.GetAircraftUpgradeInfo(kind, level).skillDamage;

        // set damage
        foreach (var item in ubhShotCtrls)
        {
            var shotObjCount = item.m_shotList.Count;

            for (int i = 0; i < shotObjCount; i++)
            {
                // Every shot object of every controller gets the same damage value.
                item.m_shotList[i].m_shotObj.m_bullet_damage = hittingSkillDamage;
            }
        }

    }

    // Despawn
    public void Despawn()
    {
        transform.position = startPos;
        StartCoroutine(Wait());
    }

    // despawn at the end of the frame
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        // IsSpawned is checked so that a transform already returned to ExplosionPool is not
        // despawned again.
        if (PathologicalGames.PoolManager.Pools["ExplosionPool"].IsSpawned(transform))
        {
            PathologicalGames.PoolManager.Pools["ExplosionPool"].Despawn(transform);
        }
    }

    //Play animation with the name of animation
    public void PlayAnimation(string nameAnimation)
    {
        anim.Play(nameAnimation);
    }
}
