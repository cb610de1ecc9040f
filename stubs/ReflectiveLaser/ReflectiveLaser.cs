// Stand-in for the reflective laser add-on's ReflectiveLaser: each frame while enabled the beam runs from the object along its up, off up to maxReflections colliders, and reports every collider it meets through onHit.
using System;
using UnityEngine;

public class ReflectiveLaser : MonoBehaviour
{
    /// <summary>Length of the whole beam, reflections included.</summary>
    public float maxDistance = 10f;

    /// <summary>How many times the beam bounces; 0 stops it at the first collider.</summary>
    public int maxReflections;

    /// <summary>Raised for each collider the beam meets, every frame.</summary>
    public event Action<LaserHitInfo> onHit;

    private void Update()
    {
        Vector2 origin = transform.position;
        Vector2 direction = transform.up;
        float left = maxDistance;
        for (int bounce = 0; bounce <= maxReflections && left > 0f; bounce++)
        {
            RaycastHit2D hit = Physics2D.Raycast(origin, direction, left);
            if (!hit)
            {
                return;
            }
            onHit?.Invoke(new LaserHitInfo { collider = hit.collider });
            left -= hit.distance;
            direction = Vector2.Reflect(direction, hit.normal);
            origin = hit.point + hit.normal * 0.01f;
        }
    }
}
