/*
 * Steers a missile by rotating it in FixedUpdate. Each enable starts a coroutine that resets the
 * speed, waits delayFindTarget, and locks onto the nearest visible object with the chosen tag.
 * After durationFind it drops the lock and sets lockExpired. Before expiry with no target, the
 * missile keeps aligning with its own facing. Once the lock has expired, or the target has gone
 * inactive, only the speed grows.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

public class MissileHommingDevice : MonoBehaviour
{
    public float initialVelocity;
    public float acceleration;
    public float speedRotation;
    private bool lockExpired;

    private float _currentVelocity;
    public float CurrentVelocity
    {
        get
        {
            return _currentVelocity;
        }
        set
        {
            _currentVelocity = value;
        }
    }

    public float delayFindTarget = 1.1f;
    public float durationFind = 5;
    private Vector3 direction = Vector3.down;
    public Transform m_target;
    /// <summary>
    /// Cached in Start and read by Moving, which first runs in FixedUpdate after Start.
    /// </summary>
    private Transform thisTrans;
    private Quaternion rotation;
    [ValueDropdown("ValueTagTarget")]
    public string tagNameTarget = "Enemy";
    private string[] ValueTagTarget = new string[2] { "Enemy", "Player" };
    private GameObject[] targetEnemy;

    private void OnEnable()
    {
        FindTarget();
    }

    private void Start()
    {
        thisTrans = transform;
    }

    private void FixedUpdate()
    {
        if (gameObject.activeInHierarchy)
            Moving();
    }

    private void Moving()
    {
        if (m_target == null)
        {
            // lockExpired becomes true only after the search window ends. From then on, with no
            // target, the missile stops turning and just gains speed.
            if (!lockExpired)
            {
                // Looks along -transform.up with Vector3.forward as the up vector. Zeroing the x
                // and y parts of the quaternion keeps only the z part, so turning stays in the 2D
                // plane.
                rotation = Quaternion.LookRotation(-transform.up, Vector3.forward);
                rotation.x = 0;
                rotation.y = 0;
                thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, rotation, speedRotation * Time.deltaTime);
            }
            else
                CurrentVelocity += acceleration * Time.deltaTime;
        }
        else
        {
            if (m_target.gameObject.activeInHierarchy)
            {
                rotation = Quaternion.LookRotation(-m_target.position + thisTrans.position, Vector3.forward);
                rotation.x = 0;
                rotation.y = 0;
                thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, rotation, speedRotation * Time.deltaTime);
            }
            else
            {
                CurrentVelocity += acceleration * Time.deltaTime;
            }
        }
    }

    IEnumerator WaitFindTarget()
    {
        CurrentVelocity = initialVelocity;
        m_target = null;
        lockExpired = false;
        yield return new WaitForSeconds(delayFindTarget);
        targetEnemy = GameObject.FindGameObjectsWithTag(tagNameTarget);
        // Distances are compared squared, so no square root is needed. Starting at Infinity lets
        // the first visible candidate win.
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;

        foreach (var item in targetEnemy)
        {
            Vector3 screenPoint = Camera.main.WorldToViewportPoint(item.transform.position);
            // The 0.04 viewport margin admits objects slightly off-screen, and z > 0 excludes
            // objects behind the camera.
            if (screenPoint.x > -0.04f && screenPoint.x < 1.04f && screenPoint.y > -0.04f && screenPoint.y < 1.04f && screenPoint.z > 0) // Nếu kẻ địch hiện tại đang xuất hiện trên màn hình game
            {
                Vector3 diff = item.transform.position - position;
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance && item != null && item.gameObject.activeInHierarchy)
                {
                    m_target = item.transform;
                    distance = curDistance;
                }
            }
        }
        // The lock lasts durationFind seconds whether or not a target was found.
        yield return new WaitForSeconds(durationFind);
        m_target = null;
        lockExpired = true;
    }

    public void FindTarget()
    {
        // Each call starts its own coroutine. An earlier one still running will also set m_target
        // and lockExpired when it ends.
        StartCoroutine(WaitFindTarget());
    }
}
