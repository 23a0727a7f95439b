/*
 * Hides the description tooltip with Hide(false) whenever the left mouse button is pressed,
 * wherever the pointer is.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class SuscriptionDescriptionTooltip : GeneralDescriptionTooltip
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Hide(false);
		}
	}
}
