// Stand-in for Zeta UI's ZUIEquations: easing equations; Custom reads a designer-drawn curve.
using UnityEngine;

public static class ZUIEquations
{
    /// <summary>The curve's value at t.</summary>
    public static float Custom(float t, AnimationCurve curve)
    {
        return curve.Evaluate(t);
    }
}
