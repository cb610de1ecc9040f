/*
 * Bomber effect that tweens linearly up to y 12.5 over timeMove seconds when spawned, then returns
 * itself to the item pool. After a 0.5 s delay it spawns a random explosion prefab at a random
 * anchor every 0.1 s until the move finishes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SkyGameKit;
using UnityEngine;

public class ExploseB52 : MonoBehaviour
{
    public GameObject[] explose;
    public Transform[] pos;

    public float timeMove = 3;

    /// <summary>
    /// A single cached wait object, reused on every tick.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(0.1f);

    bool isFlying = true;

    private void OnEnable()
    {
        // Reset on each enable because pooled instances return with isFlying false.
        isFlying = true;

        transform.DOMoveY(12.5f, timeMove).SetEase(Ease.Linear).OnComplete(() =>
        {
            isFlying = false;
            Despawn();
        });

        ActiveExplose();
    }

    void ActiveExplose()
    {
        this.Delay(0.5f, () =>
        {
            StartCoroutine(Wait());
        });
    }

    IEnumerator Wait()
    {
        while (isFlying)
        {
            yield return wait;
            Fu.SpawnExplosion(explose[Random.Range(0, explose.Length)], pos[Random.Range(0, pos.Length)].position, Quaternion.identity);
        }

        yield break;
    }

    void Despawn()
    {
        if (PathologicalGames.PoolManager.Pools["ItemPool"].IsSpawned(transform))
        {
            PathologicalGames.PoolManager.Pools["ItemPool"].Despawn(transform);
        }
    }
}
