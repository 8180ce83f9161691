/*
 * Maps a distance to a 0..1 weight along a chosen falloff curve, using a bit-level square root
 * approximation for the curves that need a root.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using DG.Tweening;

sealed class CurveInterpolator
{
    /// <summary>
    /// value is normalised as |value / radius| clamped to 0..1, with a radius of 0 treated as 1;
    /// value -3 with radius 4 gives 0.75, so InverseLinear returns 0.25. Unknown curves return 0.
    /// </summary>
    public static float ComputeInterpolation(float value, float radius, InterpollationCurve InterpollationCurve)
    {
        if (radius == 0f)
            radius = 1f;

        float normalisedValue = Mathf.Clamp01(Mathf.Abs(value / radius));

        switch (InterpollationCurve)
        {
            case InterpollationCurve.InverseLinear:
                return 1 - normalisedValue;

            case InterpollationCurve.InverseSine:
                return (Mathf.Cos(normalisedValue * Mathf.PI) + 1.0f) * 0.5f;

            case InterpollationCurve.InverseSquare:
                return 1 - (normalisedValue * normalisedValue);

            case InterpollationCurve.SharpInverseSquare:
                return FastSqrt(1 - (normalisedValue * normalisedValue));

            case InterpollationCurve.Linear:
                return normalisedValue;

            case InterpollationCurve.Square:
                return normalisedValue * normalisedValue;

            case InterpollationCurve.FastIncrease:
                return FastSqrt(1 - ((normalisedValue - 1) * (normalisedValue - 1)));

            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Approximates the square root through the float's int bits: subtracting 1 &lt;&lt; 23 and
    /// shifting right halves the biased exponent, and adding 1 &lt;&lt; 29 restores the bias. Zero
    /// is returned directly.
    /// </summary>
    static float FastSqrt(float z)
    {
        if( z == 0 )
        {
            return 0;
        }

        FloatIntUnion u;
        u.tmp = 0;
        u.f = z;
        u.tmp -= 1 << 23;
        u.tmp >>= 1;
        u.tmp += 1 << 29;
        return u.f;
    }

    /// <summary>
    /// Overlays a float and an int at the same offset so FastSqrt can edit the float's bits.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct FloatIntUnion
    {
        [FieldOffset(0)]
        public float f;
        
        [FieldOffset(0)]
        public int tmp;
    } ;
}
