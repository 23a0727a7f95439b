/*
 * Abstract base component shared by campaign and random map missions.
 */
using UnityEngine;

public abstract partial class MapMission : MonoBehaviour
{
    private void Awake()
    {

    }

    public void Toggle3dButton(bool _toggle)
    {
        
    }

}
