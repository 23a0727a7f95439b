/*
 * Stores a debug switch set in the inspector and exposes it read-only.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class DebugMenu : MonoBehaviour {
    [SerializeField] private bool isActiveDebug;

    public bool IsActiveDebug { get => isActiveDebug; }
}
