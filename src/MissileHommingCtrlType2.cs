/*
 * On enemy contact, the missile widens its collider from radiusDefault to radiusTakeDame and
 * explodes 0.01 seconds later, briefly covering a larger area. Enabling restores the small radius.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

public class MissileHommingCtrlType2 : BulletBehavior
{
    public CircleCollider2D box;
    public float radiusDefault = .3f;
    public float radiusTakeDame = 2f;

    protected override void OnEnable()
    {
        base.OnEnable();
        box.radius = radiusDefault;
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            box.radius = radiusTakeDame;

            StartCoroutine(Wait());
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.01f);
        Explosion();
    }
}
