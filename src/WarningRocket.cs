/*
 * Shows a pooled warning particle effect and can slide it along x toward the tagged target. When
 * the effect's duration ends, it moves the linked enemy spawn point to the marker plus an offset
 * and returns the marker to the item pool. Rocket markers also play a beep one frame after
 * enabling if they are still active.
 */
using SkyGameKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarningRocket : MonoBehaviour
{
    [SerializeField]
    private bool isFollow;
    private Vector3 followXonly;

    [HideInInspector]
    public Transform enemySpawnTransform;
    [SerializeField]
    private Vector3 PosSpawnEnemy;
    public bool isRocket;

    [SerializeField]
    private float speed = 1f;
    public Transform m_targetTransform;
    public string m_targetTagName = "Player";

    private void OnEnable()
    {
        FindTarget();
        ParticleSystem newEffect = GetComponent<ParticleSystem>();
        float maxTime = newEffect.main.duration;
        // The delay equals the particle system's main duration, so the spawn point moves just as
        // the warning finishes.
        this.Delay(maxTime, () =>
        {
            if (enemySpawnTransform != null) 
            {
                enemySpawnTransform.position = transform.position + PosSpawnEnemy;
            }
            if (PathologicalGames.PoolManager.Pools["ItemPool"].IsSpawned(transform))
            {
                PathologicalGames.PoolManager.Pools["ItemPool"].Despawn(transform);
            }
        });
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        if (gameObject.activeInHierarchy && isRocket) 
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Sfx_Warning_Rocket Beep");
        }
    }

    private void Update()
    {
        if (isFollow && m_targetTransform != null) 
        {
            // Only x follows the target, while y and z stay put, and MoveTowards caps each step at
            // speed units per second.
            followXonly = new Vector3(m_targetTransform.position.x, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, followXonly, speed * Time.deltaTime);
        }
    }

    private void FindTarget()
    {
        if (m_targetTransform == null || !m_targetTransform.gameObject.activeInHierarchy)
        {
            m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName);
        }
    }

}
