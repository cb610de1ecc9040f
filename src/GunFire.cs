/*
 * Blinks Gun while enabled. Every timeOn + timeOff seconds it turns the gun on, then hides it
 * timeOff seconds later; the defaults give 0.5 s on and 0.5 s off each second.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// trạng bật tắt cho skill bắn của bossWing_02
/// </summary>
public class GunFire : MonoBehaviour
{
    public GameObject Gun;
    public float timeOn = 0.5f;
    public float timeOff = 0.5f;

    private void OnEnable()
    {
        InvokeRepeating("Active", 0, timeOn + timeOff);
    }
    private void OnDisable()
    {
        CancelInvoke("Active");
    }
    private void Active()
    {
        StartCoroutine(Wait());
    }
    IEnumerator Wait()
    {
        Gun.SetActive(true);
        yield return new WaitForSeconds(timeOff);
        Gun.SetActive(false);
    }
}
