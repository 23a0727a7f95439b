/*
 * Overwrites the attached Light's color and intensity once at start with the inspector values.
 */
using UnityEngine;

public partial class ScenarioLightChange : MonoBehaviour
{
    public Color newColor;
    public float newIntensity;

    void Start ()
    {
        Light _light = GetComponent<Light>();
        _light.color = newColor;
        _light.intensity = newIntensity;
	}
}
