using System;
using UnityEngine;

/// <summary>
/// Small maths helpers: signed angles and the N largest or smallest values of a set.
/// </summary>
public static class BravoMaths
{
    /// <summary>
    /// Angle in degrees from _from to _to around _normal, negative when the turn is clockwise
    /// seen from the normal's side.
    /// </summary>
    public static float AngleSigned(Vector3 _from, Vector3 _to, Vector3 _normal)
    {
        float angle = Vector3.Angle(_from, _to);
        float sign = Mathf.Sign(Vector3.Dot(_normal, Vector3.Cross(_from, _to)));
        return angle * sign;
    }

    /// <summary>
    /// The _count largest values, largest first; fewer when there are fewer values.
    /// </summary>
    public static float[] GetNMaxValues(float[] _values, int _count)
    {
        float[] sorted = (float[])_values.Clone();
        Array.Sort(sorted);
        Array.Reverse(sorted);
        return Take(sorted, _count);
    }

    /// <summary>
    /// The _count smallest values, smallest first; fewer when there are fewer values.
    /// </summary>
    public static float[] GetNMinValues(float[] _values, int _count)
    {
        float[] sorted = (float[])_values.Clone();
        Array.Sort(sorted);
        return Take(sorted, _count);
    }

    private static float[] Take(float[] _sorted, int _count)
    {
        int length = Mathf.Clamp(_count, 0, _sorted.Length);
        float[] result = new float[length];
        Array.Copy(_sorted, result, length);
        return result;
    }
}
