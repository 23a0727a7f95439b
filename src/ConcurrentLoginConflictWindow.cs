/*
 * Only a yes answer acts: it runs the base yes handling and then restarts the game, while no does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConcurrentLoginConflictWindow : YesNoWindow
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected override void BuyCallbackWrapper(bool _yes)
	{
		if (_yes)
		{
			base.BuyCallbackWrapper(true);
			GameFSM.Instance.RestartGame(null);
		}
	}
}
