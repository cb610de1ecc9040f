/*
 * Steering for a homing missile. On each enable it resets speed, waits delayFinTarget seconds,
 * locks onto the nearest visible object with the chosen tag, homes for durationFind seconds and
 * then drops the lock. FixedUpdate turns the missile toward the target, or toward straight down
 * when there is none. After the lock expires, or while the target is inactive, it raises
 * CurrentVelocity instead of turning. This class only sets CurrentVelocity and never translates
 * the transform itself.
 */
using DG.Tweening;
using MoreMountains.Tools;
using SkyGameKit;
using Sirenix.OdinInspector;
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class MissileHommingCtrl : MonoBehaviour
{
    #region VARIABLE

    public float delayFinTarget;
    public float initialVelocity;
    public float acceleration;
    public float speedRotation;

    private float _currentVelocity;
    /// <summary>
    /// False during search and homing and true once durationFind has elapsed. With no target, it
    /// chooses between turning and accelerating.
    /// </summary>
    bool lockExpired;

    public Transform m_target;
    Transform thisTrans;
    Quaternion rotation;
    GameObject[] targetEnemy;
    [ValueDropdown("ValueTagTarget")]
    public string tagNameTarget = "Enemy";
    string[] ValueTagTarget = new string[] { "Enemy", "Player" };

    public float durationFind = 5;
    Vector3 direction = Vector3.down;
    #endregion

    #region PROPERTY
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
    #endregion

    #region UNITY CALL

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
        {
            Moving();
        }
    }

    #endregion

    #region METHOD

    void Moving()
    {
        if (m_target == null)
        {
            if (!lockExpired)
            {
                // The aim is straight down the screen. Only the z and w parts of the look rotation
                // are kept, and Slerp closes a fraction speedRotation * Time.deltaTime of the gap
                // each physics step.
                rotation = Quaternion.LookRotation(-Vector3.up, Vector3.forward);
                rotation.x = 0;
                rotation.y = 0;
                thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, rotation, speedRotation * Time.deltaTime);
            }
            else
            {
                CurrentVelocity += acceleration * Time.deltaTime;
            }
        }
        else
        {
            if (m_target.gameObject.activeInHierarchy)
            {
                // The look direction runs from the target to the missile, the reverse of the line
                // toward the target.
                rotation = Quaternion.LookRotation(-m_target.position + thisTrans.position, Vector3.forward);
                rotation.x = 0;
                rotation.y = 0;
                thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, rotation,
                    speedRotation * Time.deltaTime);
            }
            else
            {
                // An inactive target is not cleared here, so the missile keeps accelerating
                // without turning until Wait clears the lock.
                CurrentVelocity += acceleration * Time.deltaTime;
            }
        }
    }

    public void FindTarget()
    {
        // Unity cannot start a coroutine on an inactive object, hence the check.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Wait());
        }
    }
    IEnumerator Wait()
    {
        CurrentVelocity = initialVelocity;
        m_target = null;
        lockExpired = false;
        yield return new WaitForSeconds(delayFinTarget);
        

        targetEnemy = GameObject.FindGameObjectsWithTag(tagNameTarget);

        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in targetEnemy)
        {
            var view = Camera.main.WorldToViewportPoint(go.transform.position);
            // The same viewport test is used elsewhere: 0 to 1 is on screen, a 0.04 margin is
            // allowed past each edge, and z > 0 means in front of the camera.
            if (view.x > -0.04f && view.x < 1.04f && view.y > -0.04f && view.y < 1.04f && view.z > 0)
            {
                Vector3 diff = go.transform.position - position;
                float curDistance = diff.sqrMagnitude;
                // Comparing squared distances ranks candidates the same as true distances. For
                // example, objects 3 and 4 units away compare as 9 and 16.
                if (curDistance < distance && go != null && go.gameObject.activeInHierarchy)
                {
                    m_target = go.transform;
                    distance = curDistance;
                }
            }
        }
        // Disabling the missile stops this coroutine, and the next enable starts a fresh search.
        yield return new WaitForSeconds(durationFind);
        m_target = null;
        lockExpired = true;
    }

    #endregion


}
