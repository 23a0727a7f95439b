/*
 * Declares a MonoBehaviour component with no fields, properties or methods.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	public class AIExample21_Bypass : MonoBehaviour
	{
	}
}
