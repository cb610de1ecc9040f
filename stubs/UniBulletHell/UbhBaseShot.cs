// Stand-in for Uni Bullet Hell's UbhBaseShot, with the game's own m_bullet_damage: a shot kind fires bullets of its prefab, taken from UbhObjectPool, at a speed and angle.
using System.Reflection;
using UnityEngine;

public abstract class UbhBaseShot : MonoBehaviour
{
    /// <summary>The bullet the shot fires (a prefab with UbhBullet, or one is added).</summary>
    public GameObject m_bulletPrefab;
    public int m_bulletNum = 10;
    public float m_bulletSpeed = 2f;
    /// <summary>The game's addition: the damage each bullet of this shot carries.</summary>
    public int m_bullet_damage;

    /// <summary>Fires one volley.</summary>
    public abstract void Shot();

    /// <summary>A bullet of m_bulletPrefab from the pool, active at position; null without a prefab.</summary>
    protected UbhBullet GetBullet(Vector3 position, bool forceInstantiate = false)
    {
        if (m_bulletPrefab == null)
        {
            Debug.LogWarning("Cannot generate a bullet because BulletPrefab is not set.");
            return null;
        }
        return UbhObjectPool.instance.GetBullet(m_bulletPrefab, position, forceInstantiate);
    }

    /// <summary>
    /// Sends the bullet off at speed (units per second) and angle (degrees, 0 up, counter-clockwise), and hands it
    /// this shot's m_bullet_damage as the game's bullet script's power, as the game's copy of the library does.
    /// </summary>
    protected void ShotBullet(UbhBullet bullet, float speed, float angle)
    {
        if (bullet == null) return;
        foreach (MonoBehaviour script in bullet.GetComponents<MonoBehaviour>())
        {
            FieldInfo power = script.GetType().GetField("power", BindingFlags.Instance | BindingFlags.Public);
            if (power != null && power.FieldType == typeof(int)) power.SetValue(script, m_bullet_damage);
        }
        bullet.Shot(speed, angle);
    }
}
