/*
 * Spawns a score popup from the ExplosionPool pool at a given position, fills in its digits, and
 * despawns it one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

public class TextScoreEnemyManager : PersistentHumbleSingleton<TextScoreEnemyManager>
{
    public Transform textMeshObject;
    public Sprite[] spriteDigits;

    /// <summary>
    /// One WaitForSeconds instance is reused by every popup coroutine instead of being created per
    /// call.
    /// </summary>
    private WaitForSeconds waitPoolText = new WaitForSeconds(1.0f);

    /// <summary>
    /// Pool TextMeshObject.
    /// pooling the object for spawn, delay active, and inactive pool.
    /// </summary>
    /// <param name="score"></param>
    /// <param name="positionSpawn"></param>
    public void PoolTextMeshObject(int score, Vector3 positionSpawn)
    {
        StartCoroutine(TimePoolText(score, positionSpawn));
    }

    private IEnumerator TimePoolText(int score, Vector3 positionSpawn)
    {
         Transform clone = PathologicalGames.PoolManager.Pools["ExplosionPool"].Spawn(textMeshObject);
        clone.position = positionSpawn;
        clone.GetComponent<TextScoreEnemy>().SetupDigitSprite(score);

        yield return waitPoolText;
        // After the wait the pool may no longer count the popup as spawned, so the despawn is made
        // only when it still does.
        if (PathologicalGames.PoolManager.Pools["ExplosionPool"].IsSpawned(clone))
        {
            PathologicalGames.PoolManager.Pools["ExplosionPool"].Despawn(clone);
        }
    }
}
