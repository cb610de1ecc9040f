/*
 * Shows a score as a row of digit sprites, one SpriteRenderer per decimal digit from left to
 * right.
 */
using System.Linq;
using UnityEngine;
using MoreMountains.Tools;

public class TextScoreEnemy : MonoBehaviour
{
    public SpriteRenderer[] renderDigits;
    private int lenghtRenderDigit;

    /// <summary>
    /// Awake.
    /// </summary>
    private void Awake()
    {
        lenghtRenderDigit = renderDigits.Length;
    }

    /// <summary>
    /// Setup Digit Sprite.
    /// </summary>
    /// <param name="score"></param>
    public void SetupDigitSprite(int score)
    {

        // All digits are hidden first so a shorter score does not leave digits of the previous one
        // showing.
        for (int i = 0; i < lenghtRenderDigit; i++)
        {
            renderDigits[i].gameObject.SetActive(false);
        }

        int index = 0;

        // Each character of the decimal text becomes a sprite index: 250 shows spriteDigits[2],
        // [5] and [0] on the first three renderers. The score may have no more digits than there
        // are renderers.
        foreach (var digit in score.ToString().Select(t => int.Parse(t.ToString())))
        {
            renderDigits[index].gameObject.SetActive(true);
            renderDigits[index].sprite = PersistentHumbleSingleton<TextScoreEnemyManager>.Instance.spriteDigits[digit];
            index++;
        }

    }

    
}
