/*
 * Turns off real-time shadows on this object's Light when it wakes.
 */
using UnityEngine;

public partial class AndroiWorldMapLightsDisabled : MonoBehaviour 
{
    public void Awake() 
    {
        realTimeLigth = GetComponent<Light>();
        realTimeLigth.shadows = LightShadows.None;
    }
}
