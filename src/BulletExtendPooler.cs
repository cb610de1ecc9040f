/*
 * Pooled shooter for a bullet's follow-up burst. SetDamage stamps one damage value on every shot
 * in its UbhShotCtrl. Active then starts the controller firing and recycles this object to
 * GameObjectPooler after delayRemove seconds, using a wait object built once in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ItchyOwl.ObjectPooling;

public class BulletExtendPooler : MonoBehaviour
{
    public UbhShotCtrl ubhShotCtrl;
    public float delayRemove = 0.025f;
    WaitForSeconds waitDelayRemoveExtend;

    void Awake()
    {
        waitDelayRemoveExtend = new WaitForSeconds(delayRemove);
    }

    public void Active()
    {
        StartCoroutine(TimingShoter());
    }

    IEnumerator TimingShoter()
    {
        ubhShotCtrl.StartShotRoutine();
        yield return waitDelayRemoveExtend;

        GameObjectPooler.Recycle(gameObject);
    }

    public void SetDamage(int damage)
    {
        int total = ubhShotCtrl.m_shotList.Count;
        for (int i = 0; i < total; i++)
        {
            ubhShotCtrl.m_shotList[i].m_shotObj.m_bullet_damage = damage;
        }
    }
}
