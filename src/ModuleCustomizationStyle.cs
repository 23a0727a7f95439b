/*
 * A component with empty Start and Update bodies, so attaching it adds no behavior.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class ModuleCustomizationStyle : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
	}
}
