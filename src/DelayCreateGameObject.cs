/*
 * Destroys its own GameObject after waiting for the end of two frames, counting from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayCreateGameObject : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(PoolCoroutine());
    }
    IEnumerator PoolCoroutine()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
