/*
 * Moves a pickup. When attracted, it flies toward the target. Otherwise it drifts down at
 * normalSpeed until timeDelay has passed since tempTime, then drifts up at speedDown. Trigger
 * entry is ignored, and the pickup despawns only when it leaves a DeadZone.
 */
using UnityEngine;

public class ItemCombatEvent : Money
{
    protected override void Update()
    {
        float deltaTime = Time.deltaTime;
        if (isMoveToPlayer && target != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, hitPlayerSpeed * deltaTime);
        }
        else if (Time.time - tempTime < timeDelay)
        {
            transform.position += Vector3.down * (ZUIEquations.Custom(deltaTime, curve) * normalSpeed);
        }
        else
        {
            transform.position += Vector3.up * ZUIEquations.Custom(deltaTime, curve) * speedDown;
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("DeadZone"))
        {
            Despawn();
        }
    }
}
