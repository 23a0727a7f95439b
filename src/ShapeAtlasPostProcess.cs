/*
 * Empty MonoBehaviour marked to run in edit mode; it has no members or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShapeAtlasPostProcess : MonoBehaviour {

	
}
