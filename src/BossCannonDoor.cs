/*
 * Door that queues the turns handed to it and releases them one at a time. For each queued turn it
 * plays the gun-opening animation, calls every turn with that turn's name, then waits two seconds
 * before the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SkyGameKit;

public class BossCannonDoor : BossCanon
{
    #region ActiveEnemyBehavior

    

    private Coroutine coroutineStackIndexTypeGun;

    public List<SkyGameKit.TurnManager> stackIndexTypeGun = new List<SkyGameKit.TurnManager>();
    [SkyGameKit.EnemyAction]
    public void SpawnEnemyChildDoor2(SkyGameKit.TurnManager indexTypeGun)
    {
        stackIndexTypeGun.Add(indexTypeGun);
        // The handle is null only when no run is active, so turns added during a run join it
        // instead of starting a second coroutine; three quick adds fire at 0, 2 and 4 s.
        if (coroutineStackIndexTypeGun == null)
        {
            coroutineStackIndexTypeGun = StartCoroutine(CallEnemyChildDoorCoroutine());
        }
    }


    IEnumerator CallEnemyChildDoorCoroutine()
    {
        while (stackIndexTypeGun.Count > 0)
        {
            PlayAnimation("open_gun 1");
            CallAllTurn(stackIndexTypeGun[0].name);
            stackIndexTypeGun.RemoveAt(0);
            yield return new WaitForSeconds(2);
        }

        // Cleared once the queue is empty so the next added turn starts a new run.
        coroutineStackIndexTypeGun = null;
    }
    
    #endregion
}
