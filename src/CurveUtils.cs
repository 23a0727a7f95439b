/*
 * Maps a progress value t through easing formulas chosen by CurveType, and also offers hyperbolic
 * functions and their inverses. ApplyCurve selects one easing method from the enum, and kNone or
 * any value without a case passes t through unchanged. The easing methods expect t in [0,1] and
 * map 0 to 0 and 1 to 1 up to float rounding. BounceIn and BounceInOut are both built from
 * BounceOut by mirroring and scaling. The class keeps no state.
 */
using UnityEngine;

public sealed class CurveUtils
{
    /// <summary>
    /// Returns t unchanged for kNone and for any value without a case, so a default CurveType
    /// behaves linearly.
    /// </summary>
    public static float ApplyCurve(CurveType curveType, float t)
    {
        switch(curveType)
        {
            case CurveType.kCubicIn:
                return CubicIn(t);
            case CurveType.kCubicOut:
                return CubicOut(t);
            case CurveType.kCubicInOut:
                return CubicInOut(t);
            case CurveType.kSineIn:
                return SineIn(t);
            case CurveType.kSineOut:
                return SineOut(t);
            case CurveType.kSineInOut:
                return SineInOut(t);
            case CurveType.kExpoIn:
                return ExpoIn(t);
            case CurveType.kExpoOut:
                return ExpoOut(t);
            case CurveType.kExpoInOut:
                return ExpoInOut(t);
            case CurveType.kBounceIn:
                return BounceIn(t);
            case CurveType.kBounceOut:
                return BounceOut(t);
            case CurveType.kBounceInOut:
                return BounceInOut(t);
            case CurveType.kSmoothstep:
                return Smoothstep(t);
        }

        return t;
    }

    // t :: [0,1]
    public static float CubicIn(float t)
    {
        return t * t * t;
    }

    // t :: [0,1]
    public static float CubicOut(float t)
    {
        // Shifts t so the cube runs from -1 to 0 and then lifts it by 1: t=0.5 gives f=-0.5, so
        // the result is -0.125+1=0.875.
        float f = t - 1;

        return f * f * f + 1;
    }

    // t :: [0,1]
    public static float CubicInOut(float t)
    {
        // Two cubic halves meet at t=0.5 with value 0.5: on the left 4*0.125=0.5, and on the right
        // f=-1 gives 0.5*(-1)+1=0.5.
        if (t < 0.5f)
        {
            return 4 * t * t * t;
        }

        float f = 2 * t - 2;

        return 0.5f * f * f * f + 1;
    }

    // t :: [0,1]
    public static float SineIn(float t)
    {
        // A quarter sine wave shifted down by a quarter period and lifted by 1, so t=0.5 gives
        // sin(-π/4)+1 ≈ 0.293.
        return Mathf.Sin((t - 1) * Mathf.PI * 0.5f) + 1;
    }

    // t :: [0,1]
    public static float SineOut(float t)
    {
        return Mathf.Sin(t * Mathf.PI * 0.5f);
    }

    // t :: [0,1]
    public static float SineInOut(float t)
    {
        // Half a cosine period rescaled to [0,1], so t=0.5 gives 0.5*(1-0)=0.5.
        return 0.5f * (1 - Mathf.Cos(t * Mathf.PI));
    }

    // t :: [0,1]
    public static float ExpoIn(float t)
    {
        // t=0 is handled on its own because 2^(-10) ≈ 0.001 would otherwise leave a small jump at
        // the start.
        return (t == 0f) ? t : Mathf.Pow(2f, (t - 1) * 10f);
    }

    // t :: [0,1]
    public static float ExpoOut(float t)
    {
        // In the same way t=1 is pinned, where the formula would give 1-2^(-10) ≈ 0.999.
        return (t == 1f) ? t : (1f - Mathf.Pow(2f, -10f * t));
    }

    // t :: [0,1]
    public static float ExpoInOut(float t)
    {
        // The endpoints are pinned for the same reason, and the halves meet at t=0.5: 0.5*2^0=0.5
        // on the left and -0.5*2^0+1=0.5 on the right.
        if ((t == 0f) || (t == 1f)) return t;

        if (t < 0.5f)
        {
            return 0.5f * Mathf.Pow(2f, (20 * t) - 10);
        }

        return -0.5f * Mathf.Pow(2, (-20f * t) + 10f) + 1;
    }

    public static float BounceIn(float t)
    {
        // Mirrors BounceOut in both time and value.
        return 1f - BounceOut(1f - t);
    }

    public static float BounceOut(float t)
    {
        // Piecewise parabolas split at 1/2.75 ≈ 0.364, 2/2.75 ≈ 0.727 and 0.9. The first one
        // reaches 1 at its boundary because 7.5625 equals 2.75 squared.
        if (t < (1 / 2.75f))
        {
            return 7.5625f * t * t;
        }

        if(t < (2 / 2.75f))
        {
            return 9.075f * t * t - 9.9f * t + 3.4f;
        }

        if (t < 0.9f)
        {
            return 12.066482f * t * t - 19.635458f * t + 8.898061f;
        }

        // The last arc ends at t=1 with 10.8-20.52+10.72=1.
        return 10.8f * t * t - 20.52f * t + 10.72f;
    }

    public static float BounceInOut(float t)
    {
        if (t < 0.5f)
        {
            // The halves join at 0.5: on the left 0.5*BounceIn(1)=0.5, and on the right
            // 0.5*BounceOut(0)+0.5=0.5.
            return 0.5f * BounceIn(t * 2f);
        }

        return 0.5f * BounceOut(t * 2f - 1f) + 0.5f;
    }

    /// <summary>
    /// Single-precision hyperbolic functions and their inverses, built from their exponential and
    /// logarithm identities.
    /// </summary>
    public static float Sinh(float t)
    {
        return (Mathf.Exp(t) - Mathf.Exp(-t)) / 2f;
    }

    public static float Asinh(float t)
    {
        return Mathf.Log(t + Mathf.Sqrt(t * t + 1));
    }

    public static float Cosh(float t)
    {
        return (Mathf.Exp(t) + Mathf.Exp(-t)) / 2f;
    }

    public static float Acosh(float t)
    {
        // Gives a real result only for t >= 1, because below that the square-root argument is
        // negative.
        return Mathf.Log(t + Mathf.Sqrt(t * t - 1));
    }

    public static float Tanh(float t)
    {
        float a = Mathf.Exp(t);
        float b = Mathf.Exp(-t);

        return (a - b)/(a+b);
    }

    public static float Atanh(float t)
    {
        // Gives a real result only for |t| < 1; for example t=0.5 gives ln(3)/2 ≈ 0.549.
        return Mathf.Log((1 + t)/(1 - t))/2f;
    }

    /// <summary>
    /// Double overloads use System.Math, so results keep double precision.
    /// </summary>
    public static double Tanh(double t)
    {
        double a = System.Math.Exp(t);
        double b = System.Math.Exp(-t);

        return (a - b) / (a + b);
    }

    public static double Atanh(double t)
    {
        return System.Math.Log((1 + t) / (1 - t)) / 2f;
    }

    // t :: [0,1]
    public static float Smoothstep(float t)
    {
        // Equals 3t²-2t³, which has zero slope at both ends; t=0.25 gives 0.0625*2.5=0.15625.
        return t * t * (3 - 2 * t);
    }

    /// <summary>
    /// Members have explicit numeric values, and kNone=0 is the default, which ApplyCurve treats as
    /// linear.
    /// </summary>
    public enum CurveType
    {
        kNone = 0,
        kCubicIn = 1,
        kCubicOut = 2,
        kCubicInOut = 3,
        kSineIn = 4,
        kSineOut = 5,
        kSineInOut = 6,
        kExpoIn = 7,
        kExpoOut = 8,
        kExpoInOut = 9,
        kBounceIn = 10,
        kBounceOut = 11,
        kBounceInOut = 12,
        kSmoothstep = 13
    };
}
