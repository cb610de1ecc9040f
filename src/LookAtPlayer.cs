/*
 * Makes this object keep turning about the z axis towards a tagged target, by default the Player.
 * The target is found on enable and found again when playerDie fires. The subscription is removed
 * on disable.
 */
using UnityEngine;
using DG.Tweening;
using SkyGameKit;

public class LookAtPlayer : MonoBehaviour  
{
	Quaternion newRotation;
    Transform thisTrans;
	public Transform m_targetTransform;
	public string m_targetTagName = "Player";
	public float speed = 2f;

    void OnEnable()
    {
        FindTarget();
        if (SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SgkSingleton<UIStatePlayInGame>.Instance.playerDie += FindTarget;
        }
    }

    void OnDisable()
    {
        if (SgkSingleton<UIStatePlayInGame>.Instance != null)
            SgkSingleton<UIStatePlayInGame>.Instance.playerDie -= FindTarget;
    }

	void Start()
	{
		// Update needs this cached transform. Unity runs Start before the first Update, so Update
		// never sees it unset.
		thisTrans = transform;
	}

	void Update () 
	{
		if(m_targetTransform != null) 
		{
            // Zeroing the quaternion's x and y leaves only rotation about z, and Slerp turns a
            // fraction of the way each frame.
            newRotation = Quaternion.LookRotation(m_targetTransform.position - thisTrans.position, Vector3.forward);
			newRotation.x = 0;
			newRotation.y = 0;
			thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, newRotation, Time.deltaTime * speed);
		}
	}

    void FindTarget()
    {
		// The tag search runs only when the current target is missing or inactive.
		if(m_targetTransform == null ||!m_targetTransform.gameObject.activeInHierarchy) 
			m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);
    }
}
