/*
 * Map window MonoBehaviour whose Start and Update hooks do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618

public class MapSpecialMissionWindow : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

}
