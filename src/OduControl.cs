/*
 * Scrolls a pooled object downward and despawns it to ExplosionPool once it moves past the camera
 * bounds plus offsetDeactive. On enable, it picks one of four run animations from the quadrant of
 * its spawn position.
 */
using UnityEngine;

public class OduControl : BurnTank
{
    public Animator anim;

    private void OnEnable()
    {
        // The checks run in order, so a position on an axis takes the first match. For example,
        // (0, -2) plays run2 and the origin plays run1.
        if (transform.position.x >= 0 && transform.position.y >= 0)
        {
            anim.Play("run1");
        }
        else if (transform.position.x >= 0 && transform.position.y <= 0)
        {
            anim.Play("run2");
        }
        else if (transform.position.x <= 0 && transform.position.y <= 0)
        {
            anim.Play("run3");
        }
        else if(transform.position.x <= 0 && transform.position.y >= 0)
        {
            anim.Play("run4");
        }
    }

    protected override void Update()
    {
        deltaTime = Time.deltaTime;

        // The object falls at DecorationManager's speed plus 1.5 units per second.
        Vector3 moveVector = -Vector3.up * (DecorationManager.Instance.speed + 1.5f) * deltaTime;
        transform.position += moveVector;

        if (transform.position.x > topRightCamera.x + offsetDeactive ||
            transform.position.y > topRightCamera.y + offsetDeactive ||
            transform.position.x < bottomLeftCamera.x - offsetDeactive ||
            transform.position.y < bottomLeftCamera.y - offsetDeactive)
        {
            PathologicalGames.PoolManager.Pools["ExplosionPool"].Despawn(gameObject.transform);
        }
    }

    public void DisSpawn()
    {
        // IsSpawned is checked so that calling DisSpawn on an object already returned to the pool
        // does nothing.
        if (PathologicalGames.PoolManager.Pools["ExplosionPool"].IsSpawned(gameObject.transform))
        {
            PathologicalGames.PoolManager.Pools["ExplosionPool"].Despawn(gameObject.transform);
        }
    }
}
