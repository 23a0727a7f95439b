using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// This class allow us to calculate how many hardCoins are worth a certain amount of the resource type associated to this item
/// By inputing in the Steps array, how many resource equals to how many Hcs
/// </summary>
[System.Serializable]
public class ResourcesHCStepEquation
{
    /// <summary>
    /// Steps must be sorted by ascending xValue, and neighbouring steps need different xValue and
    /// gems values, or the interpolation divides by zero.
    /// </summary>
    public Step[] steps;

    /// <summary>
    /// This class allow us to relate how many hardCoins are worth a certain amount of the resource type associated to this item
    /// </summary>
    [System.Serializable]
    public class Step
    {
        public float xValue;
        public float gems;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetValue(float _xValue)
    {
        if (steps == null || steps.Length == 0)
        {
            // Having no steps gives a fixed 9999, even for an amount of 0.
            return 9999;
        }


        // A single step of 1→1 is treated as a one-to-one rate and the amount is truncated.
        if (steps.Length == 1 && steps[0].xValue == 1 && steps[0].gems == 1)
        {
            return (int)_xValue;
        }


        if (_xValue == 0)
            return 0;

        // Any amount below the first step costs the first step's gems, so that value is a minimum
        // price.
        if (_xValue < steps[0].xValue)
        {
            return (int)steps[0].gems;
        }

        for (int i = 1; i < steps.Length; i++)
        {
            if (_xValue < steps[i].xValue)
            {
                // Linear interpolation between the surrounding steps, floored. With steps (100,10)
                // and (200,30), an amount of 150 gives 50/(100/20)+10 = 20.
                var result = (_xValue - steps[i - 1].xValue) / ((steps[i].xValue - steps[i - 1].xValue) / (steps[i].gems - steps[i - 1].gems)) + steps[i - 1].gems;

                return Mathf.FloorToInt(result);
            }
        }

        // Past the last step the last step's rate is applied in proportion and rounded. With a
        // last step of (200,30), an amount of 300 gives 45.
        var resultNormalized = _xValue / steps[steps.Length - 1].xValue * steps[steps.Length - 1].gems;

        return Mathf.RoundToInt(resultNormalized);
    }

}
