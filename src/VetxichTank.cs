/*
 * On each enable, resets every sprite to opaque white. After timeDead seconds, it fades the first
 * three sprites one after another, 0.1 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VetxichTank : MonoBehaviour
{
    public SpriteRenderer[] sprites;

    public float timeDead = 4f;

    public float speed = 2f;

    private void OnEnable()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = new Color(1f, 1f, 1f, 1f);
        }
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Alpha starts at 1 and drops by speed per second until it is below 0.1. With speed 2, the
    /// fade takes about 0.45 seconds and stops at an alpha of at least 0.1.
    /// </summary>
    IEnumerator FadeSprite(int index)
    {
        // loop alpha backwards from 1 down to 0.1
        for (float alpha = 1; alpha >= 0.1f; alpha -= Time.deltaTime * speed)
        {
            // set color with alpha
            sprites[index].color = new Color(1, 1, 1, alpha);
            yield return null;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(timeDead);
        // Indexes 0 to 2 are used, so the sprites array needs at least three entries.
        StartCoroutine(FadeSprite(0));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(FadeSprite(1));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(FadeSprite(2));
    }
}
