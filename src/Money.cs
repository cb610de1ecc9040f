/*
 * Coin pickup. On spawn it jumps to a random point within 0.8 units of where it appeared. It then
 * rises for timeDelay seconds and falls at speedDown, with each step passed through the curve by
 * ZUIEquations.Custom. Inside an ItemCheck trigger it moves straight at that transform at
 * hitPlayerSpeed units per second instead.
 */
using DG.Tweening;
using UnityEngine;

public class Money : ItemInGame
{
    float progress;

    private Vector2 basestartpoint; // Starting point
    private Vector2 destination; // Destination

    private Tween kill;

    public AnimationCurve curve;
    public float tempTime;

    public float timeDelay = 0.5f;
    public float speedDown = 2.5f;

    public Transform target;

    float radius = 0.8f;

    void OnSpawned()
    {
        progress = 0;
        tempTime = Time.time;

        basestartpoint = this.transform.position;
        // Spawned at (2, 3) with insideUnitCircle (0.5, -0.5), the coin moves to (2.4, 2.6).
        destination = Random.insideUnitCircle * radius + basestartpoint;

        transform.position = destination;
    }

    protected override void Update()
    {
        var delta = Time.deltaTime;

        // target is kept after the trigger is left, but the cleared flag sends the coin back to
        // rising or falling.
        if (isMoveToPlayer && target != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, hitPlayerSpeed * delta);
        }
        else
        {
            // The phase is measured from the spawn time stored in tempTime, so a coin that drops
            // out of the trigger after timeDelay falls.
            if ((Time.time - tempTime) < timeDelay)
            {
                transform.position += Vector3.up * ZUIEquations.Custom(delta, curve) * normalSpeed;
            }
            else
            {
                transform.position += Vector3.down * ZUIEquations.Custom(delta, curve) * speedDown;
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("ItemCheck"))
        {
            target = collision.transform;
            OnInBlackHole(target);
        }
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("ItemCheck"))
        {
            OnOutPlayer();
        }
        else if (collision.CompareTag("DeadZone"))
        {
            Despawn();
        }
    }
}
