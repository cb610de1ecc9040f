/*
 * Turns m_ubhShotCtrl toward m_targetTransform every frame, easing it with Quaternion.Lerp. When
 * the target leaves the m_angle_max window, it holds the last in-range angle. Update never
 * searches for a target; one comes from the inspector or from FindTarget. FindTarget stays
 * subscribed to UIStatePlayInGame's playerDie while this component is enabled. Disabling the
 * component clears the target.
 */
using SkyGameKit;
using Sirenix.OdinInspector;
using UnityEngine;

public class LockOnTarget : MonoBehaviour
{
    public Transform m_targetTransform;

    public Transform m_ubhShotCtrl;

    [Range(0f, 360f)]
    public float m_angle;

    [HideInInspector]
    public float last_m_angle;
    /// <summary>
    /// Used as the Lerp fraction scaled by Time.deltaTime: at 0.05 and 60 frames per second, each
    /// frame covers only about 0.08 percent of the remaining turn.
    /// </summary>
    public float speed = 0.05f;

    public bool m_setTargetFromTag = true;
    public string m_targetTagName = "Player";

    [MinMaxSlider(0f, 360f, true)]
    public Vector2 m_angle_max = new Vector2(0, 360f);
    #region Mono
    void OnEnable()
    {
        if (UIStatePlayInGame.Instance != null)
            UIStatePlayInGame.Instance.playerDie += FindTarget;
    }
    void OnDisable()
    {
        // Clear
        m_targetTransform = null;
        if (UIStatePlayInGame.Instance != null)
            UIStatePlayInGame.Instance.playerDie -= FindTarget;
    }
    void Update()
    {
        if (m_targetTransform != null)
        {
            m_angle = UbhUtil.GetAngleFromTwoPosition(this.transform, m_targetTransform, UbhUtil.AXIS.X_AND_Y);
            // The lower bound is inclusive and the upper exclusive; with a window of 90 to 270, an
            // angle of 300 keeps easing toward last_m_angle instead.
            if (m_angle >= m_angle_max.x && m_angle < m_angle_max.y)
            {
                if (m_ubhShotCtrl != null)
                    m_ubhShotCtrl.rotation = Quaternion.Lerp(m_ubhShotCtrl.rotation, Quaternion.Euler(Vector3.forward * m_angle), speed * Time.deltaTime);
                last_m_angle = m_angle;
            }                
            else
            {
                if (m_ubhShotCtrl != null)
                m_ubhShotCtrl.rotation = Quaternion.Lerp(m_ubhShotCtrl.rotation, Quaternion.Euler(Vector3.forward * last_m_angle), speed * Time.deltaTime);
            }            
        }
    }

    #endregion

    #region Core

    public void FindTarget()
    {
        if (m_targetTransform == null && m_setTargetFromTag)
        {
            // Target tag find
            m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);
            if (m_targetTransform != null)
            {
                // Angle
                m_angle = UbhUtil.GetAngleFromTwoPosition(this.transform, m_targetTransform, UbhUtil.AXIS.X_AND_Y);
                last_m_angle = m_angle;
            }
        }
        else if (m_targetTransform != null)
        {
            // When the held target is inactive, it is replaced by a tag lookup even if
            // m_setTargetFromTag is off, and the angle is left for Update to recompute.
            if (!m_targetTransform.gameObject.activeInHierarchy)
            {
                m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);
            }
            else
            {
                // Angle
                m_angle = UbhUtil.GetAngleFromTwoPosition(this.transform, m_targetTransform, UbhUtil.AXIS.X_AND_Y);
                last_m_angle = m_angle;

            }
        }
    }

    #endregion
}
