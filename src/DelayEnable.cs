/*
 * On each enable, hides Vo and shows it again after timeDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayEnable : MonoBehaviour
{
    public GameObject Vo;
    public float timeDelay = 1f;

    private void OnEnable()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Wait());
        }
    }

    IEnumerator Wait()
    {
        Vo.SetActive(false);
        yield return new WaitForSeconds(timeDelay);
        Vo.SetActive(true);
    }
}
