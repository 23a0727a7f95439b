/*
 * Exposes a press flag and pressure value through read-only properties; Update does nothing.
 */
using UnityEngine;

public partial class GFF3DTouchController : MonoBehaviour
{
    public bool pressed;
    public float pressure;

    public static float MIN_PRESSURE_THRESHOLD = 0.05f;

    void Update()
    {
    }

    public bool IsPressed
    {
        get { return pressed; }
    }

    public float Pressure
    {
        get { return pressure; }
    }
}
