/*
 * Keeps the cape disabled on wake and enables it 0.1 seconds later.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class HeroCape : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		cape.enabled = false;
		Invoke("ActivateCape", 0.1f);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ActivateCape()
	{
		cape.enabled = true;
	}
}
