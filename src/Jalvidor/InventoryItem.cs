using UnityEngine;

namespace Jalvidor
{
    /// <summary>
    /// An entry shown on screen by the items developer tools (ItemDeveloperInfo.templateNode).
    /// </summary>
    public class InventoryItem : MonoBehaviour
    {
    }
}
