namespace AdvancedInspector
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	// Example
	public class AIExample37_UnityEvent : MonoBehaviour
	{
	}
}
