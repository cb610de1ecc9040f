/*
 * Flashes a hit by toggling the _FillPhase material value on the listed renderers.
 * ActiveBlinkRenderer raises a flag that Update checks each frame. StartBlinkingEffect then flips
 * the value between 0 and fillPhase, at most once per frame and only once 0.01 s has passed, and
 * after 0.06 s it ends the blink by setting the value back to 0.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using SkyGameKit;
using MoreMountains.Tools;

public class RendererBlink : HitBoxCore
{
    private const string fillPhaseShader = "_FillPhase";
    public Renderer[] renderAvatars;
    /// <summary>
    /// Fill value written for the lit half of each blink.
    /// </summary>
    private float fillPhase = 0.25f;

    ///<summary>
    /// Number of rapid blinking interval
    ///</summary>
    private float spriteBlinkingTimer = 0.0f;

    ///<summary>
    /// Denfine rapid blinking is 0.01s.
    ///</summary>
    private float spriteBlinkingMiniDuration = 0.01f;

    ///<summary>
    /// Total rapid blinking is 0.06s.
    ///</summary>
    private float spriteBlinkingTotalDuration = 0.06f;

    ///<summary>
    /// Calculation rapid blinking indicator is 0.06s.
    ///</summary>
    private float spriteBlinkingTotalTimer = 0.0f;

    ///<summary>
    /// This is data storage when blinking.
    ///</summary>
    private float cacheFillPhase = 0;

    /// <summary>
    /// Set by ActiveBlinkRenderer and cleared when the total time runs out; Update does nothing
    /// while it is false.
    /// </summary>
    private bool startBlinking;

    public override void Update()
    {
        #region Blinking
        if (startBlinking)
        {
            StartBlinkingEffect();
        }
        #endregion
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Setting the fill back to 0 here means a pooled object is not left lit if it is disabled
        // mid-blink.
        BlinkEffectChange(0.0f);
    }

    /// <summary>
    /// Active Blink Avatar.
    /// </summary>
    [Button]
    public virtual void ActiveBlinkRenderer()
    {
        // Only raises the flag; the timers keep their current values, and ResetBlink is the method
        // that zeroes them.
        startBlinking = true;

    }

    /// <summary>
    /// Reset Blink Avatar.
    /// </summary>
    public void ResetBlink()
    {
        spriteBlinkingTimer = 0.0f;
        spriteBlinkingTotalTimer = 0.0f;
        cacheFillPhase = 0.0f;
    }

    /// <summary>
    /// Change Blink Avartar has emit light.
    /// </summary>
    /// <param name="input"></param>
    private void BlinkEffectChange(float input)
    {
        // Inactive renderers are skipped, so hidden parts keep whatever fill they last had;
        // reading Renderer.material gives each renderer its own material instance.
        if (!renderAvatars.IsNullOrEmpty())
        {
            int lengthAvatar = renderAvatars.Length;
            for (int render = 0; render < lengthAvatar; render++)
            {
                if(renderAvatars[render].gameObject.activeSelf)
                {
                    renderAvatars[render].material.SetFloat(fillPhaseShader, input);
                }
            }
        }
    }

    private void StartBlinkingEffect()
    {
        var chacheDeltaTime = Time.deltaTime;

        ///<summary>
        ///If it is over rapid blinking times, interupt effect.
        ///Defend Blinking is over Time.
        ///</summary>
        spriteBlinkingTotalTimer += chacheDeltaTime;
        // Starting from zeroed timers at 60 frames per second, frames 1 to 3 (about 0.017, 0.033
        // and 0.050 s) set the fill to 0.25, 0 and 0.25. Frame 4, at about 0.067 s, passes 0.06
        // and ends the blink at 0.
        if (spriteBlinkingTotalTimer >= spriteBlinkingTotalDuration)
        {
            startBlinking = false;
            spriteBlinkingTotalTimer = 0;
            cacheFillPhase = 0;
            BlinkEffectChange(0);
            return;
        }

        ///<summary>
        ///If it is over rapid blink indicator, rapid change blinking indicator.
        ///</summary>
        spriteBlinkingTimer += chacheDeltaTime;
        if (spriteBlinkingTimer >= spriteBlinkingMiniDuration)
        {
            spriteBlinkingTimer = 0.0f;
            // cacheFillPhase mirrors the value last written, so comparing it with 0 picks the
            // opposite state.
            if (cacheFillPhase == 0.0f)
            {
                cacheFillPhase = fillPhase;
                BlinkEffectChange(cacheFillPhase);
            }
            else
            {
                cacheFillPhase = 0.0f;
                BlinkEffectChange(cacheFillPhase);
            }
        }
    }
}
