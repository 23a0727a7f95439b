/*
 * Each frame, sets the attached AudioSource's maxDistance from the main camera's height, so the
 * sound reaches further or less far as the camera zooms over the world map.
 */
using UnityEngine;

public partial class WorldMapAudioSourceController : MonoBehaviour
{
    void Start()
    {
        cameraTransform = Camera.main.transform;
        myAudioSource = GetComponent<AudioSource>();
    }
    
    void Update()
    {
        float minCam = minCameraY;
        float maxCam = maxCameraY;
        Vector3 camPos = cameraTransform.position;
        // InverseLerp clamps to 0 to 1. With a range of 10 to 50 and a camera height of 30, the
        // fraction is 0.5, giving a maxDistance halfway between the two limits.
        float cameraLerpPercent = Mathf.InverseLerp(minCam, maxCam, camPos.y);

        float distLerp = Mathf.Lerp(minMaxDistane, maxMaxDistane, cameraLerpPercent);
        myAudioSource.maxDistance = distLerp;
    }
}
