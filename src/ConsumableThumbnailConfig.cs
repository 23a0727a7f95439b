/*
 * Places a thumbnail object with the inherited position, rotation and scale, like the default
 * config but three units further forward.
 */
using System;
using UnityEngine;


[Serializable]
public class ConsumableThumbnailConfig : DefaultThumbnailConfig
{
    public bool is3D;
    public bool showMannequin;

    public override void ApplyConfig(GameObject _gameObject, Camera _camera)
    {
        Vector3 relativePos = position;
        _gameObject.transform.localScale = scale;
        Vector3 rot = rotation;
        // Vector3.forward is (0,0,1), so a stored position of (0,1,0) becomes local position
        // (0,1,3).
        _gameObject.transform.localPosition = relativePos + Vector3.forward * 3f;
        _gameObject.transform.localRotation = Quaternion.Euler(rot);
    }
}
