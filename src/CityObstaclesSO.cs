/*
 * ScriptableObject asset that holds a serialized array of obstacle id strings.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class CityObstaclesSO : ScriptableObject
{

    public string[] obstaclesIds;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public CityObstaclesSO() { }
}
