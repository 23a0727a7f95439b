using UnityEngine;

[ExecuteInEditMode]
public partial class DebugMenu : MonoBehaviour {
    /// <summary>
    /// Read-only here, because no setter is exposed.
    /// </summary>
    public bool IsActiveDebug { get => isActiveDebug; }
}
