/*
 * Applies laser damage to enemies at a limited rate. Each hit the laser reports on an Enemy-tagged
 * collider deals takeDameEnemy, and further hits are then ignored for collisionTriggerInterval
 * seconds. At Start the damage is taken from the owning bullet's power when one is assigned.
 */
using SkyGameKit;
using System.Collections;
using UnityEngine;

public class LaserBulletSu34Control : MonoBehaviour
{
    #region VARIABLE
    public BulletBehavior bulletBehavior;
    public ReflectiveLaser laser;
    public int takeDameEnemy = 1000;
    public float collisionTriggerInterval = .1f;

    bool waitingForTriggerTime = false;
    #endregion

    #region UNITY CALL
    private void OnEnable()
    {
        // Reset on enable because a coroutine stopped by deactivation never reaches the line that
        // clears the flag.
        waitingForTriggerTime = false;
        laser.onHit += Onhit;
    }
    private void OnDisable()
    {
        laser.onHit -= Onhit;
    }

    private void Start()
    {
        if (bulletBehavior!=null)
        {
            takeDameEnemy = bulletBehavior.power;
        }
    }
    #endregion
    void Onhit(LaserHitInfo hitInfo)
    {
        if (hitInfo.collider.gameObject.CompareTag("Enemy") && !waitingForTriggerTime)
        {
            StartCoroutine(HitTrigger(collisionTriggerInterval, hitInfo));
        }
    }
    private IEnumerator HitTrigger(float triggerInterval, LaserHitInfo hit)
    {
        waitingForTriggerTime = true;

        hit.collider.gameObject.GetComponent<HitBoxCore>().OnHit(takeDameEnemy);

        yield return new WaitForSeconds(triggerInterval);

        waitingForTriggerTime = false;
    }

}
