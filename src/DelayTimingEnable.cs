/*
 * Each time this component is enabled, deactivates oBject after timeDelay seconds (2 by default).
 * Nothing here reactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayTimingEnable : MonoBehaviour
{
    public GameObject oBject;
    public float timeDelay = 2f;

    private void OnEnable()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(timeDelay);
        oBject.SetActive(false);
    }
}
