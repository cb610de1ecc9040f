/*
 * Asks its LockOnTarget to search for a target every frame while enabled.
 */
using UnityEngine;

public class LockOn : MonoBehaviour
{
    public LockOnTarget lockOnTarget;

    void Update()
    {
        lockOnTarget.FindTarget();
    }
}
