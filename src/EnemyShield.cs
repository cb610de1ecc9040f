/*
 * Blocks player bullets: each one entering this trigger explodes and is then deactivated.
 */
using UnityEngine;

public class EnemyShield : MonoBehaviour
{
    BulletCore bullet;

    void OnTriggerEnter2D(Collider2D collision)
    {   
        if (collision.tag == "PlayerBullet")
        {
            bullet = collision.GetComponent<BulletCore>();
            bullet.Explosion();
            collision.gameObject.SetActive(false);
        }
    }
}
