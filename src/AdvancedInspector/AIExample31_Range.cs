/*
 * Declares a MonoBehaviour component with no members in this declaration.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	public class AIExample31_Range : MonoBehaviour
	{
	}
}
