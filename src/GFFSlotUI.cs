using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Defines no behaviour of its own.
/// </summary>
public partial class GFFSlotUI : MonoBehaviour
{
	
}
