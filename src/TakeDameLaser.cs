/*
 * On enable, subscribes to hits from every reflective laser. A hit on an enemy deals takeDameEnemy
 * to its HitBoxCore, then further hits are ignored for collisionTriggerInterval seconds. Damage
 * comes from playerStats once in Awake if that is set, else the default of 1000.
 */
using UnityEngine;
using System.Collections;
using SkyGameKit;

public class TakeDameLaser : MonoBehaviour
{
    public PlayerStats playerStats;
    
	public ReflectiveLaser[] reflectiveLasers;

	public int takeDameEnemy = 1000;
	public float collisionTriggerInterval = 0.1f;
	public bool waitingForTriggerTime = false;

    private void Awake()
    {
        if (playerStats != null)
            takeDameEnemy = playerStats.GetHittingSkillDamage();
    }

    protected void OnEnable ()
	{
		waitingForTriggerTime = false;
		for (int j = 0; j < reflectiveLasers.Length; j++)
            reflectiveLasers[j].onHit += Onhit;
	}

	public void Onhit (LaserHitInfo hitInfo)
	{
		if (hitInfo.collider.gameObject.CompareTag ("Enemy") && waitingForTriggerTime == false)
		{
			StartCoroutine(HitTrigger(collisionTriggerInterval, hitInfo));
		}
	}

	IEnumerator HitTrigger (float triggerInterval, LaserHitInfo hit)
	{
        // The flag is shared by all lasers, so while one hit is cooling down, hits from any laser
        // on any enemy are dropped.
        waitingForTriggerTime = true;
        hit.collider.gameObject.GetComponent<HitBoxCore>().OnHit(takeDameEnemy);
		yield return new WaitForSeconds (triggerInterval);
		waitingForTriggerTime = false;
	}
}
