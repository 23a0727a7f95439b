/*
 * Fills the claim window's orb display, either from a statue's claim orbs or straight from an orb
 * collection; a null statue leaves the display as it was.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class ClaimStatueWindow : YesNoWindow
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetClaimOrbs(SculptorStatue _statue)
	{
		if (_statue != null)
		{
			SetClaimOrbs(_statue.GetClaimOrbs());
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetClaimOrbs(OrbCollection _orbCollection)
	{
		orbiconPair.Set(_orbCollection);
	}
}
