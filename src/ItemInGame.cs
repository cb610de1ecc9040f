/*
 * Base for pickups. Each frame the item drifts down. Entering an "ItemCheck" trigger stores that
 * transform and sets isMoveToPlayer, and leaving the trigger clears both. Leaving a "DeadZone"
 * trigger returns the item to the item pool. Subclasses override Update to act on the flag.
 */
using PathologicalGames;
using static GameStatistic;
using UnityEngine;

public class ItemInGame : MonoBehaviour
{
    public ItemKind kind;

    public ItemInGame itemInGame;

    public int value;

    [HideInInspector]
    public bool isMoveToPlayer = false;

    public float normalSpeed = 0;

    public float hitPlayerSpeed = 0;

    private Transform playerTransform;

    protected virtual void OnEnable()
    {
        // Pooled items can come back with the flag set, so it is cleared on every enable.
        isMoveToPlayer = false;
    }

    public virtual void Despawn()
    {
        // Despawn only acts on instances the pool reports as spawned, so a second call does
        // nothing.
        if (PathologicalGames.PoolManager.Pools["ItemPool"].IsSpawned(transform))
        {
            PathologicalGames.PoolManager.Pools["ItemPool"].Despawn(transform);
        }
    }

    protected virtual void Update()
    {
        // The step is scaled by timeScale instead of deltaTime, so speed depends on frame rate:
        // normalSpeed 0.05 at 60 fps moves 3 units per second. A timeScale of 0 stops the drift.
        transform.Translate(Vector3.down * this.normalSpeed * Time.timeScale);
    }

    public void OnInBlackHole(Transform targetTransform)
    {
        this.playerTransform = targetTransform;

        isMoveToPlayer = true;
    }

    public void OnOutPlayer()
    {
        playerTransform = null;

        isMoveToPlayer = false;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("ItemCheck"))
        {
            OnInBlackHole(collision.transform);
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D collision)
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
