/*
 * Turns targetRotate about the z axis towards a tagged target, by default the Player. OnEnable
 * finds the target and subscribes to playerDie so that it is looked up again when the player dies.
 * Rotation only starts after FindTarget has been called, and OnEnable resets that.
 */
using UnityEngine;
using MoreMountains.Tools;
using SkyGameKit;

public class LookAtAxisY : MonoBehaviour
{
    Quaternion newRotation;
    public Transform targetRotate;

    bool isFindTarget;
	public Transform m_targetTransform;
	public float speed = 2f;
    public string m_targetTagName = "Player";

    void OnEnable()
    {
        isFindTarget = false;
        FindTargetToTag();
        if (SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SgkSingleton<UIStatePlayInGame>.Instance.playerDie += FindTargetToTag;
        }
    }

    void OnDisable()
    {
        if (SgkSingleton<UIStatePlayInGame>.Instance != null)
            SgkSingleton<UIStatePlayInGame>.Instance.playerDie -= FindTargetToTag;
    }

	void Update () 
	{
		if(m_targetTransform != null && isFindTarget) 
		{ 
			// LookRotation uses Vector3.forward as up. Zeroing the x and y components then keeps
			// only the z-axis turn, and Slerp by deltaTime times speed eases towards it each
			// frame.
			newRotation = Quaternion.LookRotation(m_targetTransform.position - targetRotate.transform.position, Vector3.forward);
			newRotation.x = 0;
			newRotation.y = 0;
			targetRotate.transform.rotation = Quaternion.Slerp(targetRotate.transform.rotation, newRotation, Time.deltaTime * speed);
		}
	}
    public void FindTarget()
    {
        isFindTarget = true;
    }

    void FindTargetToTag()
    {
		// A lookup happens only when there is no target or it is inactive, so a live target is
		// kept.
		if(m_targetTransform == null || !m_targetTransform.gameObject.activeInHierarchy) 
			m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);
    }
}
