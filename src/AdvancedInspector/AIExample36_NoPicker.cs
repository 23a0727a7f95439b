namespace AdvancedInspector
{
	using UnityEngine;

	// Example
	public class AIExample36_NoPicker : MonoBehaviour
	{
		/// <summary>
		/// Read-only; Camera.main is null when no enabled camera is tagged MainCamera.
		/// </summary>
		[Inspect]
		[NoPicker]
		public Camera Camera
		{
			/* From the API:
			 * 
			 * This attribute removes the ability of assigning references directly from the hierarchy window. Useful
			 * for situations where you don't want to mix references from prefabs and objects in a scene.
			 */
			get { return Camera.main; }
		}
	}
}
