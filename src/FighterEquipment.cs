/*
 * Keeps a fighter's equipped items by slot, parenting each item under that slot's anchor transform
 * and resetting its local transform. The single-item EquipItem reads the slot from the item's
 * equipment info. It passes the item to the slot overload, which clears the anchor, records the
 * item in the slots dictionary, moves it to the anchor's layer and reparents it. EquipItems first
 * applies an armor level, then equips each item in order. Only Head, LeftWeapon and RightWeapon
 * have anchors, so items for any other slot are destroyed. One aura particle instance is created
 * on first use and reused after that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FighterEquipment : MonoBehaviour
{
    public ArmorConfigLvl[] armorLevels = new ArmorConfigLvl[0];
    public Transform helmetAnchor;
    public Transform leftArmAnchor;
    public Transform rightArmAnchor;
    [SerializeField] private Transform[] m_specialCharacterWeaponAnchors;
    public ParticleSystem auraParticles;
    public float weaponSizeScaler = 1f;
    public EquipableItemPrefab debugWepon;
    public Weapon manualAssignedWeapon;
    private ParticleSystem particlesInstance;
    /// <summary>
    /// Holds the current item per slot. Values can be null after removal, and a key is added on the
    /// first equip attempt even if that attempt is rejected.
    /// </summary>
    private readonly Dictionary<SlotType, EquipableItem> slots = new Dictionary<SlotType, EquipableItem>();

    [Serializable]
    public partial class ArmorConfigLvl
    {
    public GameObject[] objectsToActivate = new GameObject[0];
    public GameObject[] objectsToDeactivate = new GameObject[0];

        /// <summary>
        /// Set(true) shows objectsToActivate and hides objectsToDeactivate; Set(false) does the
        /// opposite for both arrays.
        /// </summary>
        public void Set(bool _active)
        {
            foreach (var gameObject in objectsToActivate)
            {
                gameObject.SetActive(_active);
            }

            foreach (var gameObject2 in objectsToDeactivate)
            {
                gameObject2.SetActive(!_active);
            }
        }
    }

    void Awake()
    {
        if (debugWepon != null)
        {
            // Builds a fresh item from the debug prefab's info path and equips it into the slot
            // named by that item's own equipment info.
            var vDebugEquipment = new EquipableItemData(debugWepon.infoPrefabPath);

            var vEquipment = GFFEquipableItemManager.Instance.CreateItem(vDebugEquipment);
            
            EquipItem(vEquipment);
        }
    }

    public void EquipItems(int _armorLevel, bool _combineMesh, bool _isEditor, params EquipableItem[] _items)
    {
        SetArmor(_armorLevel);

        foreach (var vItem in _items)
        {
            EquipItem(vItem, _isEditor);
        }
    }

    public void EquipItem(EquipableItem _item, bool _isEditor = false)
    {
        if (_item == null) return;

        var vPartToReplace = _item.itemPrefab.equipmentInfo.slotType;
        EquipItem(_item, vPartToReplace, _isEditor);
    }

    public void EquipItem(EquipableItem _item, SlotType _slotType, bool _isEditor = false)
    {
        // Registering the key up front lets RemoveAll and ToggleEquipableItems visit this slot
        // even when the equip below bails out.
        if (slots.ContainsKey(_slotType) == false)
        {
            slots.Add(_slotType, null);
        }

        if (_isEditor)
        {
            // In editor mode the passed object is not used; a new instance is created from its
            // prefab's info path and equipped instead.
            var vData = new EquipableItemData(_item.itemPrefab.infoPrefabPath);

            _item =  GFFEquipableItemManager.Instance.CreateItem(vData);
        }
        
        var vItemAnchor = GetItemAnchor(_slotType);
        // For a slot without an anchor, the item is destroyed and the slot's previous entry stays
        // as it was.
        if (vItemAnchor == null || _item == null)
        {
            if (_item != null)
            {
                Destroy(_item.gameObject);
            }
            return;
        }

        // The item must be detached first, because RemoveItem immediately destroys every child of
        // the anchor, and that would include this item.
        if (_item.transform.parent == vItemAnchor)
        {
            _item.transform.SetParent(null, false);
        }
        RemoveItem(_slotType);
            
        slots[_slotType] = _item;
            
        _item.gameObject.transform.MoveToLayer(vItemAnchor.gameObject.layer);

        // Parenting keeps the local values, which are then reset so the item sits exactly on the
        // anchor.
        _item.transform.SetParent(vItemAnchor, false);
        _item.transform.localPosition = Vector3.zero;
        _item.transform.localRotation = Quaternion.identity;
        _item.transform.localScale = Vector3.one;

        // Example: with weaponSizeScaler 1.5, a weapon ends at local scale (1.5, 1.5, 1.5), while
        // a helmet stays at (1, 1, 1).
        if (_slotType == SlotType.LeftWeapon || _slotType == SlotType.RightWeapon)
        {
            //localized scaler is a hack to make sure the weapon localscale = (1,1,1)
            _item.transform.localScale *= weaponSizeScaler;
        }
    }

    public void InitParticles()
    {
        if (particlesInstance == null)
        {
            // Later calls reuse the same instance and only reparent and re-init it.
            particlesInstance = Instantiate(auraParticles);
        }
        
        particlesInstance.transform.SetParent(transform);
        particlesInstance.GetComponent<HipFollower>().Init();
    }

    public void StopParticles()
    {
        if (particlesInstance != null)
        {
            particlesInstance.Stop();
        }
    }

    public EquipableItem GetItem(SlotType _slotType)
    {
        if (slots.ContainsKey(_slotType))
        {
            return slots[_slotType];
        }
        return null;
    }

    public void RemoveItem(SlotType _slot)
    {
        var vItemAnchor = GetItemAnchor(_slot);

        if (vItemAnchor != null)
        {
            // This destroys every child of the anchor, not just the recorded item, and does so
            // immediately, so a newly parented item is left as the only child.
            foreach (Transform vTransform in vItemAnchor)
            {
                DestroyImmediate(vTransform.gameObject);
            }
        }

        if (slots.ContainsKey(_slot))
        {
            slots[_slot] = null;
        }
    }

    public Weapon GetWeapon()
    {
        // A right-hand item without a Weapon component yields null here rather than the manual
        // fallback.
        var vWeapon = GetItem(SlotType.RightWeapon);
        if (vWeapon != null)
        {
            return vWeapon.GetComponent<Weapon>();
        }

        return manualAssignedWeapon;
    }

    public void RemoveAll()
    {
        // The keys are copied because RemoveItem writes to the dictionary, and modifying it while
        // enumerating its live keys would throw.
        foreach (var vKey in new List<SlotType>(slots.Keys))
        {
            RemoveItem(vKey);
        }
    }

    public Transform GetItemAnchor(SlotType _slot)
    {
        switch (_slot)
            {
                case SlotType.Head:
                    return helmetAnchor;
                case SlotType.LeftWeapon:
                    return leftArmAnchor; 
                case SlotType.RightWeapon:
                    return rightArmAnchor;
                default:
                    return null;
            }
    }

    public void SetArmor(int _armorLevel)
    {              
        // Only enables the given level and never resets levels set earlier. The index must lie
        // within armorLevels.
        armorLevels[_armorLevel].Set(true);              
    }

    public void ToggleEquipableItems(bool _option)
    {
        foreach (var vPart in slots)
        {
            if (vPart.Value != null)
            {
                vPart.Value.gameObject.SetActive(_option);
            }
        }
    }

    /// <summary>
    /// -1 = main character
    /// </summary>
    public Transform GetSpecialCharacterItemAnchor(int index)
    {
        Transform vAnchor = null;
        // Returns null for an unassigned array and for any out-of-range index, including -1.
        if (m_specialCharacterWeaponAnchors != null)
        {
            if (index >= 0 && index < m_specialCharacterWeaponAnchors.Length)
            {
                vAnchor = m_specialCharacterWeaponAnchors[index];
            }
        }

        return vAnchor;
    }
}
