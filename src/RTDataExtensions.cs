/*
 * Adds Unity vector helpers to RTData. Each setter packs the components into an RTVector at the
 * given index and returns the same RTData for chaining, and each getter rebuilds a Unity vector
 * from that slot. A getter returns null when the slot is empty, and the 3- and 4-component getters
 * also return null when z or w is missing.
 */
using GameSparks.RT;
using UnityEngine;

public static class RTDataExtensions
{
    public static RTData SetVector2(this RTData data, uint index, Vector2 vector2)
    {
        data.SetRTVector(index, new RTVector(vector2.x, vector2.y));
        return data;
    }

    public static Vector2? GetVector2(this RTData data, uint index)
    {
        var rtVector = data.GetRTVector(index);
        if (rtVector != null)
        {
            var vector = data.GetRTVector(index).Value;
            return new Vector2(vector.x.Value, vector.y.Value);
        }

        return null;
    }

    public static RTData SetVector3(this RTData data, uint index, Vector3 vector3)
    {
        data.SetRTVector(index, new RTVector(vector3.x, vector3.y, vector3.z));
        return data;
    }

    public static Vector3? GetVector3(this RTData data, uint index)
    {
        var rtVector = data.GetRTVector(index);
        if (rtVector != null)
        {
            var vector = data.GetRTVector(index).Value;
            // If the stored vector has only x and y, this returns null instead of throwing on
            // z.Value.
            if (vector.z == null) return null;
            
            return new Vector3(vector.x.Value, vector.y.Value, vector.z.Value);
        }

        return null;
    }

    public static RTData SetVector4(this RTData data, uint index, Vector4 vector4)
    {
        data.SetRTVector(index, new RTVector(vector4.x, vector4.y, vector4.z, vector4.w));
        return data;
    }

    public static Vector4? GetVector4(this RTData data, uint index)
    {
        var rtVector = data.GetRTVector(index);
        if (rtVector != null)
        {
            var vector = data.GetRTVector(index).Value;
            // Only w is checked here, so a three-component vector read as Vector4 returns null.
            if (vector.w == null) return null;
            
            return new Vector4(vector.x.Value, vector.y.Value, vector.z.Value, vector.w.Value);
        }

        return null;
    }
}
