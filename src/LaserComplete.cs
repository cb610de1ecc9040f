/*
 * Draws a laser with a LineRenderer every frame, either as one straight ray or as a ray that
 * bounces off colliders. StartLaser picks the mode from the two toggles. A coroutine then redraws
 * the beam until StopLaser clears laserActive. Each hit raises OnLaserHitTriggered through
 * HitTrigger, which blocks further hit events for waitHitTrigger seconds. The beam's direction
 * comes from the start transform's z rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class LaserComplete : MonoBehaviour
{
    [BoxGroup("Particle Laser", true, true)]
    public GameObject particleStart;
    [BoxGroup("Particle Laser")]
    public GameObject particleMiddle;
    [BoxGroup("Particle Laser")]
    public GameObject particleEnd;

    [BoxGroup("Attribute Laser", true, true)]
    public Transform laserStartPosition;
    [BoxGroup("Attribute Laser")]
    public LayerMask hittableLayers;
    [BoxGroup("Attribute Laser")] 
    public int power = 1;
    [BoxGroup("Attribute Laser")] 
    public float waitHitTrigger = 0.05f;
    [BoxGroup("Attribute Laser")]
    public float laserDistance = 8f;
    [BoxGroup("Attribute Laser")] 
    public bool ignoreCollider;

    public delegate void LaserHitTriggerHandler(RaycastHit2D hitInfo);
    public event LaserHitTriggerHandler OnLaserHitTriggered;
    
    public bool laserActive;
    
    [ToggleGroup("isSingleLaser", "Single Laser")]
    public bool isSingleLaser;
    [ToggleGroup("isSingleLaser")]
    public LineRenderer lineRenderSingleLaser;
    
    [ToggleGroup("isReflectLaser", "Reflect Laser")]
    public bool isReflectLaser;
    [ToggleGroup("isReflectLaser")]
    public LineRenderer lineRenderReflectLaser;


    private Coroutine laserCoroutineActive;
    private bool waitingForTriggerTime;
    private WaitForSeconds waitCoroutineHitTrigger;

    private void Awake()
    {
        // Built once, so changing waitHitTrigger after Awake does not change the throttle.
        waitCoroutineHitTrigger = new WaitForSeconds(waitHitTrigger);
    }

    public void StartLaser()
    {
        // Single mode wins if both toggles are on; with neither on, nothing starts.
        if (isSingleLaser)
        {
            StartSingleLaser();
        }
        else if (isReflectLaser)
        {
            StartReflectLaser();
        }
    }

    [Button(ButtonSizes.Medium)]
    [GUIColor(0, 1, 0, 1)]
    [ToggleGroup("isSingleLaser")]
    private void StartSingleLaser()
    {
        laserActive = true;
        laserCoroutineActive = StartCoroutine(DrawSingleLaser());
    }
    
    [Button(ButtonSizes.Medium)]
    [GUIColor(0, 1, 0, 1)]
    [ToggleGroup("isReflectLaser")]
    private void StartReflectLaser()
    {
        laserActive = true;
        laserCoroutineActive = StartCoroutine(DrawReflectLaser());
    }

    [Button(ButtonSizes.Medium)]
    [GUIColor(1, 0, 0, 1)]
    public void StopLaser()
    {
        laserActive = false;
        // Stopping the coroutine leaves the line renderer showing the positions it last drew.
        if (laserCoroutineActive != null)
        {
            StopCoroutine(laserCoroutineActive);
        }
    }

    private IEnumerator HitTrigger(RaycastHit2D hit)
    {
        // The flag is raised before the event fires and lowered after the wait, so at most one hit
        // event goes out per waitHitTrigger seconds, for whichever hit comes first.
        waitingForTriggerTime = true;
        if (OnLaserHitTriggered != null)
        {
            OnLaserHitTriggered(hit);
        }
        yield return waitCoroutineHitTrigger;
        waitingForTriggerTime = false;
    }

    IEnumerator DrawSingleLaser()
    {
        while (laserActive)
        {
            lineRenderSingleLaser.SetPosition(0, laserStartPosition.position);

            Vector3 laserDir = DegToVector2(laserStartPosition.rotation.eulerAngles.z);
            RaycastHit2D laserHit = Physics2D.Raycast(laserStartPosition.position, laserDir, laserDistance, hittableLayers);
            // With ignoreCollider the beam is always drawn at full length through anything it
            // hits, but hits still raise events.
            if (ignoreCollider)
            {
                lineRenderSingleLaser.SetPosition(1, laserStartPosition.position + (laserDir * laserDistance));

                if (laserHit.collider != null && !waitingForTriggerTime)
                {
                    StartCoroutine(HitTrigger(laserHit));
                }
            }
            else if (laserHit.collider != null)
            {
                // Otherwise the beam ends at the first hit point on hittableLayers.
                lineRenderSingleLaser.SetPosition(1, laserHit.point);

                if (!waitingForTriggerTime)
                {
                    StartCoroutine(HitTrigger(laserHit));
                }
            }
            else
            {
                lineRenderSingleLaser.SetPosition(1, laserStartPosition.position + (laserDir * laserDistance));
            }

            // Waits one frame so the line follows the start transform every frame.
            yield return null;
        }
    }

    private IEnumerator DrawReflectLaser()
    {
        while (laserActive)
        {
            // The path is rebuilt every frame: laserReflected starts at 1 and the loop runs while
            // it is below 5, so four raycasts are made per frame, each adding one segment.
            int laserReflected = 1;
            int vertexCounter = 1;
            int laserLimit = 5;
            Vector2 laserDirection = DegToVector2(laserStartPosition.rotation.eulerAngles.z);
            Vector2 lastLaserPosition = laserStartPosition.position;

            lineRenderReflectLaser.positionCount = laserReflected;
            lineRenderReflectLaser.SetPosition(0, lastLaserPosition);

            while (laserReflected < laserLimit)
            {
                // We launch the laser
                RaycastHit2D laserHit = Physics2D.Raycast(lastLaserPosition, laserDirection, laserDistance, hittableLayers);
                if (laserHit.collider)
                {
                    laserReflected++;
                    // A hit adds three points: the segment start, the hit point, and the hit point
                    // again as the corner where the next bounce begins. Starting from the single
                    // start vertex, one hit gives positionCount 4: start, start, hit, hit.
                    vertexCounter += 3;
                    lineRenderReflectLaser.positionCount = vertexCounter;
                    lineRenderReflectLaser.SetPosition(vertexCounter - 3, lastLaserPosition);
                    lineRenderReflectLaser.SetPosition(vertexCounter - 2, laserHit.point);
                    lineRenderReflectLaser.SetPosition(vertexCounter - 1, laserHit.point);
                    // Shifting the next origin off the surface along the normal by a hundredth
                    // makes the next raycast start just outside the surface instead of on it.
                    lastLaserPosition = laserHit.point + laserHit.normal / 100f;
                    // Reflect mirrors the direction about the normal: a ray travelling (1,0) into
                    // a wall with normal (-1,0) continues as (-1,0).
                    laserDirection = Vector2.Reflect(laserDirection, laserHit.normal);

                    if (!waitingForTriggerTime)
                    {
                        StartCoroutine(HitTrigger(laserHit));
                    }
                }
                else
                {
                    laserReflected++;
                    vertexCounter += 1;
                    lineRenderReflectLaser.positionCount = vertexCounter;
                    // A miss adds one endpoint at full laserDistance from the last origin.
                    lineRenderReflectLaser.SetPosition(vertexCounter - 1, lastLaserPosition + laserDirection.normalized * laserDistance);
                }
            }
            
            yield return null;
        }
    }

    private Vector2 DegToVector2(float deg)
    {
        // Converts an angle to a unit vector: 0 degrees gives (1, 0) and 90 gives (0, 1).
        float rad = deg * Mathf.Deg2Rad;
        Vector2 vectorResult = new Vector2();
        vectorResult.x = Mathf.Cos(rad);
        vectorResult.y = Mathf.Sin(rad);
        return vectorResult;
    }
}
