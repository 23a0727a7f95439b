/*
 * Holds two static helpers returning constant true and false.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {
	internal static bool ReturnsTrue () {
		return true;
	}

	internal static bool ReturnsFalse () {
		return false;
	}
}
