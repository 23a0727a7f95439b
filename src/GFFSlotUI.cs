using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Defines no behaviour of its own.
/// </summary>
public class GFFSlotUI : MonoBehaviour
{
	
}
