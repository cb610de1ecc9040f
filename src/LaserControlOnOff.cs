/*
 * Base class for lasers that pulse on and off and damage enemies at a limited rate. While enabled,
 * Active runs every timeOn + timeOff seconds, showing Gun and hiding it timeOn seconds later.
 * Each laser hit on an enemy deals takeDameEnemy, then blocks further hits for
 * collisionTriggerInterval seconds.
 */
using System.Collections;
using UnityEngine;
using SkyGameKit;

public class LaserControlOnOff : MonoBehaviour
{
    #region VARIABLE

    public GameObject Gun;
    public float timeOn = 0.5f;
    public float timeOff = 0.5f;

    public ReflectiveLaser laser;
    public int takeDameEnemy = 1000;
    public float collisionTriggerInterval = 0.1f;
    /// <summary>
    /// One flag covers all enemies: a hit on any enemy blocks hits on every enemy until the
    /// interval ends.
    /// </summary>
    public bool waitingForTriggerTime = false;

    #endregion

    #region UNITY CALL

    protected virtual void OnEnable()
    {
        waitingForTriggerTime = false;
        InvokeRepeating("Active", 0, timeOn + timeOff);
        laser.onHit += Onhit;
    }

    public void Onhit(LaserHitInfo hitInfo)
    {
        if (hitInfo.collider.gameObject.CompareTag("Enemy") && !waitingForTriggerTime)
        {
            StartCoroutine(HitTrigger(collisionTriggerInterval, hitInfo));
        }
    }

    protected virtual void OnDisable()
    {
        CancelInvoke("Active");
        laser.onHit -= Onhit;
    }

    #endregion

    #region METHOD

    void Active()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Wait());
        }
    }

    /// <summary>
    /// With timeOn 0.6 and timeOff 0.4, the gun shows at 0, hides at 0.6 and shows again at 1.0.
    /// </summary>
    IEnumerator Wait()
    {
        if (Gun != null)
        {
            Gun.SetActive(true);
        }

        yield return new WaitForSeconds(timeOn);

        if (Gun != null)
        {
            Gun.SetActive(false);
        }
    }

    #endregion

    #region FUNCTION

    private IEnumerator HitTrigger(float triggerInterval, LaserHitInfo hit)
    {
        waitingForTriggerTime = true;

        hit.collider.gameObject.GetComponent<HitBoxCore>().OnHit(takeDameEnemy);

        yield return new WaitForSeconds(triggerInterval);

        waitingForTriggerTime = false;
    }

    #endregion
}
