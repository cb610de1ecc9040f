/*
 * Makes a pooled bullet grow from half size to double size over half a second and switch itself
 * off after timer seconds. On contact it deactivates enemy bullets and does nothing to enemies
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class BulletBehaviorA10Warthog : BulletBehavior
{
    public float timer = 0.25f;
    Tween scale;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Stops any scale tween left from the previous activation, so two tweens don't fight over
        // the scale when the bullet is reused.
        scale.Kill();
        transform.SetLocalScale(0.5f, 0.5f, 0.5f);
        scale = transform.DOScale(2, 0.5f);
        if (gameObject.activeInHierarchy)
            StartCoroutine(Wait());
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(timer);
        gameObject.SetActive(false);
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
        }
        else if (collision.tag == "EnemyBullet")
        {
            collision.gameObject.SetActive(false);
        }
    }
}
