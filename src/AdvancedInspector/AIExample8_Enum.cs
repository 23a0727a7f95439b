/*
 * A MonoBehaviour that declares no members and adds nothing to its base class.
 */
using UnityEngine;

namespace AdvancedInspector
{
	public class AIExample8_Enum : MonoBehaviour
	{
	}
}
