using UnityEngine;

/// <summary>
/// Component with no members; adding it to an object gives it no behaviour.
/// </summary>
public class GuaranteeItemsInModule : MonoBehaviour
{

}
