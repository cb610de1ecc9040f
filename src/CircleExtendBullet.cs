/*
 * Fires m_bulletNum bullets from this position, spaced evenly around a full circle, then
 * deactivates the referenced ubhBullet.
 */
using UnityEngine;
[RequireComponent(typeof(UbhShotCtrl))]
public class CircleExtendBullet : UbhBaseShot
{
    public UbhBullet ubhBullet;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
            return;
        }
        // Eight bullets give 45 degrees between neighbours.
        float wayDegree = 360.0f / m_bulletNum;
        for (int i = 0; i < m_bulletNum; ++i)
        {
            UbhBullet bullet = GetBullet(this.transform.position, false);
            if (bullet == null)
            {
                // A null bullet ends the volley early, so fewer bullets than requested may fire.
                break;
            }

            float angle = wayDegree * i;
            ShotBullet(bullet, m_bulletSpeed, angle);
        }
        this.ubhBullet.SetActive(false);
    }
}
