/*
 * Aims gun at a target found by tag. A coroutine started on enable runs every half second and
 * searches again only when the current target is missing or inactive. Update turns the gun toward
 * that target each frame. The gun is shown only while the angle lies inside the allowed arc and is
 * hidden when there is no active target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FindEnemy : MonoBehaviour
{
    public Transform m_targetTransform;
    public string m_targetTagName = "Enemy";
    public float m_angle;
    Quaternion newRotation;

    public GameObject gun;

    public int angleRight = 315;
    public int angleLeft = 45;

    public float speed = 10f;

    private void OnEnable()
    {
        StartCoroutine(Wait());
    }

    void Update()
    {
        if (m_targetTransform != null && m_targetTransform.gameObject.activeInHierarchy)
        {
            //Calculate the angle from target gameObject position.
            m_angle = UbhUtil.GetAngleFromTwoPosition(transform, m_targetTransform, UbhUtil.AXIS.X_AND_Y);

            if (gun != null)
            {
                // The allowed arc wraps through 0. With the defaults, angles above 315 or below 45
                // qualify, so 350 shows the gun and 180 hides it.
                if(m_angle > angleRight || m_angle < angleLeft)
                {
                    gun.SetActive(true);
                    // The Lerp factor is speed times the frame time, for example 10 × 0.02 = 0.2.
                    // Each frame therefore closes that share of the remaining rotation.
                    gun.transform.localRotation = Quaternion.Lerp(gun.transform.localRotation, Quaternion.Euler(Vector3.forward * m_angle), speed * Time.deltaTime);
                }
                else
                {
                    gun.SetActive(false);
                }
            }
        }
        else if (gun != null)
        {
            gun.SetActive(false);
        }
    }

    IEnumerator Wait()
    {
        // The loop ends when the object becomes inactive. Deactivation also stops the coroutine,
        // and OnEnable starts a new one.
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(0.5f);
            FindTarget();
        }
    }

    void FindTarget()
    {
        if (m_targetTransform == null || !m_targetTransform.gameObject.activeInHierarchy)
        {
            //Get the transform from the game object tag name.
            m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);

            if (m_targetTransform != null)
            {
                //Calculate the angle from target gameObject position.
                m_angle = UbhUtil.GetAngleFromTwoPosition(transform, m_targetTransform, UbhUtil.AXIS.X_AND_Y);
            }
        }

    }
}
