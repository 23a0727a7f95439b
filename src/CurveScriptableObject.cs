/*
 * Stores one AnimationCurve in a ScriptableObject asset, shown in the inspector through the
 * Inspect attribute.
 */
using UnityEngine;
using AdvancedInspector;

public class CurveScriptableObject : ScriptableObject
{
    [Inspect]
	public AnimationCurve curve;
}
