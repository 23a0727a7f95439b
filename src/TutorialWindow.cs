/*
 * Tutorial window that, once opened, cannot be dismissed by clicking its background.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class TutorialWindow : GFFWindow
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public TutorialWindow()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Open()
	{
		base.Open();
		// Set after base.Open, so this value overrides whatever the base class set.
		closeIfBackgroundIsClicked = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
	}
}
