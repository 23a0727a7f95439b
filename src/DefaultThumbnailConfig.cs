/*
 * Holds a serialized local position, Euler rotation and scale and writes them straight onto a
 * thumbnail object's transform; the camera argument is ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class DefaultThumbnailConfig : ThumbnailConfig {
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    public override void ApplyConfig(GameObject _gameObject, Camera _camera) {
        _gameObject.transform.localPosition = position;
        _gameObject.transform.localRotation = Quaternion.Euler(rotation);
        _gameObject.transform.localScale = scale;
    }
}
