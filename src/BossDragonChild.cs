/*
 * Runs a dragon child segment that moves on pooled paths, spawns rotated warning markers and
 * despawns itself when the dragon reports death. While enabled it adds ChangePath2 and ChangePath3
 * to the static changeMovePath2 and changeMovePath3 delegates, and it removes them on disable.
 * This is how BossDragon.DieCustom1 and DieCustom2 reach every active child together and fire its
 * MovePath2 or MovePath3 event.
 */
using UbhDemo;
using UnityEngine;
using SkyGameKit;
using SWS;
using PathologicalGames;

public class BossDragonChild : EnemyEx
{
    public GameObject warning;
    private Transform Warn;
    public SkyGameKit.EnemyEvent MovePath2;
    public SkyGameKit.EnemyEvent MovePath3;
    private bool dieCustom2 = false;
    private bool dieCustom3 = false;
    public PathManager path2;
    public PathManager path3;
    /// <summary>
    /// Both start as empty lambdas, so invoking them with no subscribers never hits a null
    /// delegate.
    /// </summary>
    public static System.Action changeMovePath2 = () => { };
    public static System.Action changeMovePath3 = () => { };
    private void OnEnable()
    {
        changeMovePath2 += ChangePath2;
        changeMovePath3 += ChangePath3;
    }
    private void OnDisable()
    {
        changeMovePath2 -= ChangePath2;
        changeMovePath3 -= ChangePath3;
    }
    
    public void ChangePath2()
    {
        if (MovePath2 != null)
        {
            MovePath2.Invoke();
        }
        dieCustom2 = true;
    }    
    public void ChangePath3()
    {
        if ( MovePath3 != null)
        {
            MovePath3.Invoke();
        }
        dieCustom3 = true;
    }
    [EnemyAction]
    public void SetPosTurn(Transform turn, Vector3 pos)
    {
        turn.position = pos;
    }
    [EnemyAction]
    public void ActiveWarning(int angle ,Vector3 pos)
    {
        // The marker appears 1 s after the call and is then turned by angle degrees about its
        // local Z axis, e.g. 90 gives a quarter turn.
        this.Delay(1f, () => {
            Warn = Fu.SpawnExplosion(warning, pos, Quaternion.identity);
            Warn.Rotate(0, 0, angle, Space.Self);
        });
       
    }
    [EnemyAction]
    public void Despawn()
    {
        // Acts only once per dragon death: the static flag is reset before despawning, so the
        // first child to call this consumes it and later callers do nothing.
        if (BossDragon.dieBoss)
        {
            BossDragon.dieBoss = false;
            m_splineMove.Stop();
            // Despawns only when EnemyPool currently tracks this transform.
            if (PoolManager.Pools["EnemyPool"].IsSpawned(transform))
            {
                PoolManager.Pools["EnemyPool"].Despawn(transform);
            }
        }
    }
    public override void PoolPathAndMove(PathManager path, int startPoint)
    {
        {
            // Each call spawns its own pooled copy of the path, and movement always starts at
            // waypoint 0 of that copy.
            newPathTransform = PoolManager.Pools["PathPool"].Spawn(path.transform, path.transform.position, path.transform.rotation);

            BezierPathManager bpm = newPathTransform.GetComponent<BezierPathManager>();
            // A Bezier path needs its curve computed before SetPath; otherwise the plain
            // PathManager on the copy is used.
            if (bpm != null)
            {
                bpm.CalculatePath();
                m_splineMove.startPoint = 0;
                m_splineMove.SetPath(bpm);
            }
            else
            {
                PathManager pm = newPathTransform.GetComponent<PathManager>();
                m_splineMove.startPoint = 0;
                m_splineMove.SetPath(pm);
            }
        }
    }
}
