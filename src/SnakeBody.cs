/*
 * Moves one segment of a chained body: each call pulls the segment to a fixed distance from its
 * target and turns it toward that target.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class SnakeBody : MonoBehaviour
{
    /// <summary>
    /// Body Snake.
    /// </summary>
    public GameObject m_targetTransform;

    /// <summary>
    /// Angle between m_targetTransform.transform.position tới m_shotTransform.transform.position
    /// 2d (x,y)
    /// </summary>
    [Range(-360f, 360f)]
    public float m_angle;
    public float speed = 0.05f;
    [MinMaxSlider(-360, 360, true)]
    public Vector2 m_angle_max = new Vector2(0.0f, 360.0f);
    /// <summary>
    /// Last angle that fell inside m_angle_max; used as the rotation goal whenever the current
    /// angle is outside that range.
    /// </summary>
    private float last_m_angle;

    private Transform bodySnake;
    
    /// <summary>
    /// Store Transform to Transform Relative Ubh
    /// </summary>
    private void Awake()
    {
        bodySnake = this.transform;
    }

    /// <summary>
    /// UpdateUBH.
    /// To assign a new position
    /// </summary>
    public void UpdateMoving()
    {
        #region  Movement Body Snake Debug

        if (m_targetTransform != null && bodySnake != null)
        {
            // Keeps the segment localScale.y away from its target along the line between them:
            // target at (0,0), segment at (3,4) and a scale of 0.5 give (0.3,0.4).
            var offset = (transform.position - m_targetTransform.transform.position).normalized;
            offset = offset * transform.localScale.y;
            transform.position = (offset) + m_targetTransform.transform.position;

            #region Rotation for body Snake.

            m_angle = UbhUtil.GetAngleFromTwoPosition(transform, m_targetTransform.transform, UbhUtil.AXIS.X_AND_Y);
            // The range test includes the lower bound and excludes the upper one.
            if (m_angle >= m_angle_max.x && m_angle < m_angle_max.y)
            {
                // The blend factor is speed times the fixed step, for example 0.05 × 0.02 = 0.001,
                // so the segment turns only a small part of the way on each call.
                bodySnake.rotation = Quaternion.Lerp(bodySnake.rotation, Quaternion.Euler(Vector3.forward * m_angle), speed * Time.fixedDeltaTime);
                last_m_angle = m_angle;
            }
            else
            {
                bodySnake.rotation = Quaternion.Lerp(bodySnake.rotation, Quaternion.Euler(Vector3.forward * last_m_angle), speed * Time.fixedDeltaTime);
            }
            #endregion
        }
        #endregion
    }





}
