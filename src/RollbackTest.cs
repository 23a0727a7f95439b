/*
 * On start, serializes DateTime.MinValue to a string through GFFSerializator<DateTime> and
 * deserializes that string back, keeping both results only in locals.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class RollbackTest : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        DateTime original = DateTime.MinValue;
        DateTime universal = DateTime.MinValue.ToUniversalTime();
        string serialized = GFFSerializator<DateTime>.Serialize(original, null);
        DateTime restored = GFFSerializator<DateTime>.Deserialize(serialized, null);
    }
}
