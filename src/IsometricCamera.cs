/*
 * Each frame this object follows the main camera's x position and keeps its own height. Its z
 * comes from the camera's pitch and depth, offset by half the camera's starting z, negated.
 */
using UnityEngine;

public partial class IsometricCamera : MonoBehaviour 
{
	private void Start()
	{
		targetTransform = Camera.main.transform;
		myTransform = transform;
		originalZ3DCameraValue = -1f * targetTransform.position.z * 0.5f;
	}

	private void Update () 
	{
		Vector3 newCameraPosition = targetTransform.position;

		newCameraPosition.z = Mathf.Sin(targetTransform.eulerAngles.x * Mathf.Deg2Rad) * targetTransform.position.z + originalZ3DCameraValue;

		newCameraPosition.y = myTransform.position.y;

		myTransform.position = newCameraPosition;
	}
}
