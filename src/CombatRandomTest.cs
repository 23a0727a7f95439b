/*
 * Each frame, Update raises cont to 1000; once there, further frames change nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class CombatRandomTest : MonoBehaviour {
	public int cont;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update () {
		while (true) {
			if (cont < 1000) {
				cont++;
				continue;
			}
			break;
		}
	}
}
