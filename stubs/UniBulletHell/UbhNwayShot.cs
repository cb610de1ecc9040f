// Stand-in for Uni Bullet Hell's UbhNwayShot: one volley of m_wayNum bullets fanned m_betweenAngle degrees apart around m_centerAngle (0 up, counter-clockwise).
public class UbhNwayShot : UbhBaseShot
{
    public int m_wayNum = 5;
    public float m_centerAngle = 180f;
    public float m_betweenAngle = 5f;

    public override void Shot()
    {
        for (int i = 0; i < m_wayNum; i++)
        {
            ShotBullet(GetBullet(transform.position), m_bulletSpeed, m_centerAngle + m_betweenAngle * (i - (m_wayNum - 1) / 2f));
        }
    }
}
