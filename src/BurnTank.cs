/*
 * Moves the object down each frame at the shared decoration speed. Once it is more than
 * offsetDeactive outside the camera rectangle, it goes back to "ExplosionPool". The camera corners
 * are read once in Awake, so later camera moves are not seen.
 */
using UnityEngine;
using MoreMountains.Tools;

public class BurnTank : MonoBehaviour
{
    [Header("Offset Camera Deactive Bullet X-Y")]
    public float offsetDeactive;

    public Vector3 bottomLeftCamera;
    public Vector3 topRightCamera;

    public float deltaTime;

    
    private void Awake()
    {
        bottomLeftCamera = SkyGameKit.SgkCamera.bottomLeft;
        topRightCamera = SkyGameKit.SgkCamera.topRight;
    }

    protected virtual void Update()
    {
        deltaTime = Time.deltaTime;
        Vector3 moveVector = -Vector3.up * (DecorationManager.Instance.speed * deltaTime);
        transform.position += moveVector;

        // offsetDeactive widens every side of the rectangle. For example, with an offset of 1 and
        // a right edge at x = 3, the object despawns only past x = 4.
        if (transform.position.x > (topRightCamera.x + offsetDeactive) ||
            transform.position.y > (topRightCamera.y + offsetDeactive) ||
            transform.position.x < (bottomLeftCamera.x - offsetDeactive) ||
            transform.position.y < (bottomLeftCamera.y - offsetDeactive))
        {
           PathologicalGames.PoolManager.Pools["ExplosionPool"].Despawn(transform);
        }
    }
}
