/*
 * Frames an equipment model in front of a thumbnail camera. ApplyConfig reads the item's equipment
 * type to pick a rotation, a framing divisor and an offset, and for helmets may attach a
 * mannequin. It then places the object 3 units forward and centres it on the average centre of its
 * non-particle renderers. Finally it moves it forward by its measured height divided by that
 * divisor, scaled by its distance from the camera. is3D and isPortrait change the distances, and
 * the offset is applied only when is3D is false.
 */
using UnityEngine;

[System.Serializable]
public class WeaponThumbnailConfig : ThumbnailConfig {

    public bool is3D;
    public bool showMannequin;
    public bool isPortrait;

    public override void ApplyConfig (GameObject _gameObject, Camera _camera) {
        // Expects an EquipableItem with an item prefab. The root Renderer may be null, and the
        // height step below then falls back to the child bounds.
        EquipableItem _equip = _gameObject.GetComponent<EquipableItem>();
        Renderer _renderer = _gameObject.GetComponent<Renderer>();

        EquipableType _type = _equip.itemPrefab.equipmentInfo.type;
        EquipableSubType _subType = _equip.itemPrefab.equipmentInfo.subType;

        // Acts as a divisor later on, so a smaller value gives a larger forward shift.
        float _distance = 1.2f;
        Vector3 _newPosition = Vector3.zero;

        switch (_type) {
            case EquipableType.HELMET:
                SpecialConfigForHelmets(_gameObject, _equip.itemPrefab.equipmentInfo);
                _distance = is3D ? 3f : 2.4f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(10f, 200f, 270f));
                // Portrait helmets are scaled twice, by 0.7 here and by 0.8 below, so 3 becomes
                // 1.68 in 3D.
                if (isPortrait) {
                    _distance *= 0.7f;
                }
                break;
            case EquipableType.ONEHAND:
                _distance = 1.5f;
                // Blunt one-handed weapons get an extra 30° yaw.
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, _subType == EquipableSubType.BLUNT ? 30f : 0f, 145f));
                break;
            case EquipableType.SPEAR:
                _distance = is3D ? 1.5f : 3f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 145f));
                _newPosition = Vector3.up * 1.2f;
                break;
            case EquipableType.TWOHANDS:
                _distance = 2f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 145f));
                _newPosition = Vector3.up * 0.5f;
                break;
            case EquipableType.SHIELD:
                _distance = 1.2f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 150f, 180f));
                break;
            case EquipableType.DUAL:
                _distance = 1.5f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 145f));
                break;
            case EquipableType.UTIL1:
                _distance = 1.2f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(30f, 225f, 0f));
                break;
            case EquipableType.UTIL2:
                _distance = 1.15f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                _newPosition = Vector3.down * 0.02f;
                break;
            case EquipableType.SCRAP:
            case EquipableType.FORGEWILDCARD:
                _distance = 1.45f;
                _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 170f, 160f));
                break;
            default:
                // Other types keep the 1.2 divisor and no offset, and get no rotation.
                _gameObject.transform.localRotation = Quaternion.identity;
                break;
        }

        if (isPortrait) {
            _distance *= 0.8f;
        }


        // Sets the position outright before measuring, so every call starts from (0,0,3) in local
        // space.
        _gameObject.transform.localPosition = Vector3.zero + Vector3.forward * 3f;

        Vector3 _centroid = Vector3.zero;
        Vector3 _topMost = Vector3.zero;
        // The extremes are chosen by distance from the world origin rather than by height. The
        // bottom search starts huge, so the first renderer's min replaces it.
        Vector3 _bottomMost = Vector3.one * int.MaxValue;
        int _numRenderers = 0;

        foreach (Renderer r in _gameObject.GetComponentsInChildren<Renderer>()) {
            // Particle systems are skipped so effects don't shift the centre or the extents.
            if (r.GetComponent<ParticleSystem>() != null) continue;

            _centroid += r.bounds.center;
            _numRenderers++;

            Vector3 _topPoint = r.bounds.max + _gameObject.transform.position;
            if (_topPoint.sqrMagnitude > _topMost.sqrMagnitude) {
                _topMost = _topPoint;
            }

            Vector3 _downPoint = r.bounds.min + _gameObject.transform.position;
            if (_downPoint.sqrMagnitude < _bottomMost.sqrMagnitude) {
                _bottomMost = _downPoint;
            }
        }

        // Moves the averaged renderer centre onto the object's position: with the pivot at (0,0,3)
        // and the centre at (0,0.4,3), the object drops by 0.4.
        _centroid = _centroid / _numRenderers;
        _centroid = _gameObject.transform.position - _centroid;
        _gameObject.transform.localPosition += _centroid;

        float _topPosition = 0f;
        float _downPosition = 0f;

        // With a root renderer the height is measured in viewport units; without one it is the
        // world y of the child extremes.
        if (_renderer != null) {
            _topPosition = _camera.WorldToViewportPoint(_renderer.bounds.max).y;
            _downPosition = _camera.WorldToViewportPoint(_renderer.bounds.min).y;
        } else {
            _topPosition = _topMost.y;
            _downPosition = _bottomMost.y;

        }

        float _diff = _topPosition - _downPosition;
        float _distanceBetweenObjAndCam = Vector3.Distance(_gameObject.transform.position, _camera.transform.position);

        // With a height of 0.6 and a divisor of 1.2 the ratio is 0.5, so an object 5 units from
        // the camera moves 2.5 forward.
        float _newDistance = _diff / _distance;
        float _f = _distanceBetweenObjAndCam * _newDistance;

        _gameObject.transform.localPosition += Vector3.forward * _f;

        if (!is3D) {
            // The offset is applied in the object's own axes after framing, so it doesn't affect
            // the measured height.
            _gameObject.transform.Translate(_newPosition, Space.Self);
        }
    }

    /// <summary>
    /// Loads a mannequin from Resources by the fighter type that can use the helmet and parents it
    /// at the helmet's origin. For other fighter types the name is empty, and only a prefab that
    /// actually loads gets instantiated.
    /// </summary>
    private void SpecialConfigForHelmets (GameObject _helmet, EquipableItemDefinition _itemDefinition) {
        if (showMannequin) {
            string _path = "Helmets/Mannequins/{0}";
            string _type = string.Empty;

            switch (_itemDefinition.canBeUsedBy) {
                case FighterTypes.DUAL_WEAPON:
                    _type = "Dual_Weapon_Helmet_Mannequin";
                    break;
                case FighterTypes.SWORD_SHIELD:
                    _type = "Sword_Shield_Helmet_Mannequin";
                    break;
                case FighterTypes.TWO_HANDED:
                    _type = "Two_Handed_Helmet_Mannequin";
                    break;
                case FighterTypes.SPEAR:
                    _type = "Spear_Helmet_Mannequin";
                    break;
            }

            _path = string.Format(_path, _type);

            GameObject _mannequinPrefab = Resources.Load<GameObject>(_path);

            if (_mannequinPrefab != null) {
                GameObject _mannequin = MonoBehaviour.Instantiate(_mannequinPrefab);
                _mannequin.transform.SetParent(_helmet.transform, false);
                _mannequin.transform.localPosition = Vector3.zero;
                _mannequin.transform.localRotation = Quaternion.identity;
            }
        }
    }
}
