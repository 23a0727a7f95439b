/*
 * Counts the trigger colliders that pass a tag check and are currently overlapping, and keeps a
 * flag that is true while at least one is inside.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using AdvancedInspector;

public partial class DecalDetection : MonoBehaviour
{
	private bool gcd;
	/// <summary>
	/// Raised on each matching enter and lowered on each matching exit.
	/// </summary>
	private int numberOnDecalsDetected;

	[InspectAttribute]
	public bool AnyDectected
	{
		[MethodImpl( MethodImplOptions.NoInlining )]
		get
		{
			return gcd;
		}
		[MethodImpl( MethodImplOptions.NoInlining )]
		private set
		{
			gcd = value;
		}
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	private void OnTriggerEnter(Collider decalCol)
	{
		// Colliders that fail the tag check are ignored, so they never change the count or the
		// flag.
		if ( !decalCol.transform.CompareTag( string.Empty ) )
		{
			return;
		}
		AnyDectected = true;
		numberOnDecalsDetected++;
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	private void OnTriggerExit(Collider decalCol)
	{
		if ( !decalCol.transform.CompareTag( string.Empty ) )
		{
			return;
		}
		numberOnDecalsDetected--;
		// The flag is cleared only when the last collider has left. For example, after two enters
		// and one exit the count is 1, so the flag stays true.
		if ( numberOnDecalsDetected > 0 )
		{
			return;
		}
		AnyDectected = false;
	}
}
