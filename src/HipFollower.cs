/*
 * Copies the local position of the parent's child named "Hip" onto this object every frame. Until
 * Init has found that child, Update does nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class HipFollower : MonoBehaviour
{
    private Transform hip;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Init()
	{
		hip = base.transform.parent.Find("Hip");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		if (hip != null)
		{
			base.transform.localPosition = hip.localPosition;
		}
	}
}
