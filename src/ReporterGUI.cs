/*
 * Forwards every Unity OnGUI call to the Reporter component on this GameObject.
 */
using UnityEngine;

public partial class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    private void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

    private void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
