/*
 * Shifts every point of a trail down by the background speed each physics step, so the trail
 * scrolls with the scenery instead of staying fixed in world space.
 */
using UnityEngine;
using MoreMountains.Tools;

public class TrailFollowBG : MonoBehaviour
{
    public TrailRenderer trailRender;
 

    private void FixedUpdate()
    {
        float time = Time.fixedDeltaTime;
        
        Vector3 speedMove = -Vector3.up * Singleton<DecorationManager>.Instance.speed * time;
        
        for (int i = 0; i < trailRender.positionCount; i++)
        {
            trailRender.SetPosition(i, trailRender.GetPosition(i) + speedMove);
        }
    }
}
