/*
 * Makes any collider tagged PlayerBullet that enters this trigger explode through its
 * BulletBehavior.
 */
using UnityEngine;

public class TriggerLineRenderLaser : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag(tagPlayerBullet))
        {
            col.GetComponent<BulletBehavior>().Explosion();
        }
    }

    static string tagPlayerBullet = "PlayerBullet";
}
