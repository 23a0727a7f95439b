using UnityEngine;

/// <summary>
/// Component with no members; adding it to an object gives it no behaviour.
/// </summary>
public partial class GuaranteeItemsInModule : MonoBehaviour
{

}
