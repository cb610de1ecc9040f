/*
 * Draws laser beams from this point to other points, with one LineRenderer and its EdgeCollider2D
 * per connected point, matched by index. ActiveLaser prunes the connection list so that two points
 * listing each other give only one beam. It then turns on as many line objects as connections
 * remain. FixedUpdate redraws each active beam toward its target every physics step and turns a
 * beam off once its target is inactive. Awake collects the colliders from the line renderers and
 * seeds their points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UniRx;
using SkyGameKit;
using Sirenix.OdinInspector;
using Com.LuisPedroFonseca.ProCamera2D;
using PathologicalGames;

public class ChildEnemyMultipleLaser : MonoBehaviour
{
    /// <summary>
    /// This List will tell us what lines to draw lasers to and how many lines to draw.
    /// </summary>
    public List<LineRenderer> lineRenders;

    /// <summary>
    /// Colliders are appended in Awake in lineRenders order, so index i pairs a line, its collider
    /// and pointLaserConnects[i].
    /// </summary>
    public List<EdgeCollider2D> edgeColliders;

    /// <summary>
    /// A list of all the other laser points to connect to.
    /// </summary>
    public List<ChildEnemyMultipleLaser> pointLaserConnects;

    Vector3 pCheck1, pCheck2;

    public GameObject laserRotate;
    public GameObject deadObjectPrefab;

    bool lineLaserRunning = false;

    /// <summary>
    /// A scratch buffer for each collider's two endpoints; it starts as a unit diagonal until the
    /// first draw.
    /// </summary>
    Vector2[] vectorTriggers = new Vector2[] { Vector2.zero, Vector2.one };

    void Awake()
    {
        GetTrigger();
    }

    void GetTrigger()
    {
        foreach (LineRenderer item in lineRenders)
        {
            edgeColliders.Add(item.GetComponent<EdgeCollider2D>());
        }

        foreach (var item in edgeColliders)
        {
            item.points = vectorTriggers;
        }
    }

    public void ActiveLaser()
    {
        // A point never connects to itself.
        if (pointLaserConnects.Contains(this)) pointLaserConnects.Remove(this);

        foreach (var item in lineRenders)
        {
            item.gameObject.SetActive(false);
        }

        // The loop walks backwards so removals keep the indices valid. If A and B list each other,
        // the first to run ActiveLaser drops the other, and the second keeps its link and draws
        // the one beam.
        for (int i = pointLaserConnects.Count - 1; i >= 0; i--)
        {
            ChildEnemyMultipleLaser item = pointLaserConnects[i];
            if (item.pointLaserConnects.Contains(this))
            {
                pointLaserConnects.Remove(item);
            }
        }

        // Turns on the first Count lines, so lineRenders needs at least as many entries as the
        // connections that remain.
        for (int i = 0; i < pointLaserConnects.Count; i++)
        {
            lineRenders[i].gameObject.SetActive(true);
        }

        lineLaserRunning = true;
    }

    void OnDisable()
    {
        lineLaserRunning = false;
    }

    public void PoolDeadObject()
    {
        if (deadObjectPrefab != null)
        {
            // Spawns the death effect from the ExplosionPool pool at this point's position; with
            // no prefab it does nothing.
            PoolManager.Pools["ExplosionPool"].Spawn(deadObjectPrefab).position = gameObject.transform.position;
        }
    }

    public void FixedUpdate()
    {
        if (lineLaserRunning)
        {
            if (pointLaserConnects.Count > 0)
            {
                for (int i = 0; i < pointLaserConnects.Count; i++)
                {
                    // A line switched off here stays off until ActiveLaser runs again, even if its
                    // target comes back.
                    if (lineRenders[i].gameObject.activeInHierarchy)
                    {
                        if (pointLaserConnects[i].gameObject.activeInHierarchy)
                        {
                            DrawLaser(i);
                        }
                        else
                        {
                            lineRenders[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    private void DrawLaser(int i)
    {
        // The line and its collider both run from zero to the target's offset from this object;
        // with this point at (2,0) and the target at (5,4), the end point is (3,4).
        lineRenders[i].SetPosition(0, Vector2.zero);
        lineRenders[i].SetPosition(1, pointLaserConnects[i].transform.position - transform.position);

        vectorTriggers[0] = Vector2.zero;
        vectorTriggers[1] = pointLaserConnects[i].transform.position - transform.position;
        edgeColliders[i].points = vectorTriggers;
    }
}
