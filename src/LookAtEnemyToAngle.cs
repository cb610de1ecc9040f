/*
 * Aims a shot controller's transform at an enemy found by tag, turning it smoothly each physics
 * step while the target's angle stays inside the allowed range. When the angle leaves the range,
 * the target is dropped and a new one is found by tag. Disabling clears the target, so a later
 * enable only retargets if isLookAtOnEnable is set.
 */
using PathologicalGames;
using SkyGameKit;
using Sirenix.OdinInspector;
using UnityEngine;

public class LookAtEnemyToAngle : MonoBehaviour {

    [Range(0, 360)]
    public float m_angle;

    [HideInInspector]
    public float last_m_angle;
    public Transform m_targetTransform;
    public bool m_setTargetFromTag = true;
    public string m_targetTagName = "Enemy";
    [MinMaxSlider(0, 360, true)]
    public Vector2 m_angle_max = new Vector2(0, 360);
    public Transform m_ubhShotCtrl;

    public bool isLookAtAwake;
    public bool isLookAtOnEnable;

    public float speed = 0.05f;

    void Awake() {
        if (isLookAtAwake) {
            FindTarget();
        }
    }
    void OnEnable() {
        if (isLookAtOnEnable) {
            FindTarget();
        }
    }

    void OnDisable() {
        m_targetTransform = null;
    }

    void FixedUpdate() {
        if (m_targetTransform != null) {
            m_angle = UbhUtil.GetAngleFromTwoPosition(
                transform,
                m_targetTransform,
                UbhUtil.AXIS.X_AND_Y
            );
            // The range includes the minimum but excludes the maximum, so with the default 0 to
            // 360 an angle of exactly 360 counts as out of range.
            if (m_angle >= m_angle_max.x && m_angle < m_angle_max.y) {
                if (m_ubhShotCtrl != null) {
                    // The interpolation factor is small, e.g. speed 0.05 with a 0.02 fixed step
                    // gives 0.001, so each step turns 0.1% of the remaining gap.
                    m_ubhShotCtrl.rotation = Quaternion.Lerp(m_ubhShotCtrl.rotation, Quaternion.Euler(Vector3.forward * m_angle), speed * Time.fixedDeltaTime);
                }
                last_m_angle = m_angle;
            } else {
                m_targetTransform = null;
                FindTarget();
            }
        }
    }

    public void FindTarget() {
        if (m_targetTransform == null) {
            if (m_setTargetFromTag) {
                m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);
                if (m_targetTransform != null) {
                    m_angle = UbhUtil.GetAngleFromTwoPosition(
                        transform,
                        m_targetTransform,
                        UbhUtil.AXIS.X_AND_Y
                        );
                    last_m_angle = m_angle;
                }
            }
        } else {
            // When the held target has gone inactive, a new one is fetched by tag, but its angle
            // is not computed until the next FixedUpdate.
            if (!m_targetTransform.gameObject.activeInHierarchy) {
                m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);
            } else {
                m_angle = UbhUtil.GetAngleFromTwoPosition(
                               transform,
                               m_targetTransform,
                               UbhUtil.AXIS.X_AND_Y
                               );
                last_m_angle = m_angle;
            }
        }

    }
}
