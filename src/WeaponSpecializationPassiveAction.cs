/*
 * Decides whether the passive applies by comparing the subtype of the fighter's right-hand weapon
 * with applyForSubtype. In combat the live equipment is read; in the city the saved item's prefab
 * is looked up by its object path. An empty right-weapon slot makes either check false. Starting
 * the action adds nothing beyond the base behaviour.
 */
using UnityEngine;
public class WeaponSpecializationPassiveAction : PassiveActionController
{
    /// <summary>
    /// The single weapon subtype this passive is restricted to; only the right-weapon slot is
    /// checked, so a matching left-hand weapon does not count.
    /// </summary>
    public EquipableSubType applyForSubtype;



    public override void StartExecutingAction(System.Action _callback)
    {


        base.StartExecutingAction(_callback);
        

    }

    public override bool CanApplyActionForCombat(AbstractFighter _fighter)
    {
        bool _result = false;
        EquipableItem _equipable = _fighter.Equipment.GetItem(SlotType.RightWeapon);

        if (_equipable != null)
        {
            EquipableSubType _subtype = _fighter.Equipment.GetItem(SlotType.RightWeapon).itemPrefab.equipmentInfo.subType;
            _result = CommonCanApplyAction(_subtype);
            
        }
        else
        {
            _result = false;
        }

       

        return _result;       

    }

    public override bool CanApplyActionForCity(FighterData _fighter)
    {
        bool _result = false;
        EquipableItemData _equipable = _fighter.GetItem(SlotType.RightWeapon);
        if (_equipable != null)
        {
            EquipableItemPrefab _prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_equipable.objPath);
            EquipableSubType _subtype = _prefab.equipmentInfo.subType;
            _result = CommonCanApplyAction(_subtype);

        }
        else
        {
            _result = false;
        }

        


        return _result;

    }

    private bool CommonCanApplyAction(EquipableSubType _subtype) {

        bool _result = false;

        if (_subtype == applyForSubtype)
        {
            _result = true;
        }
        else
        {
            _result = false;
        }

        return _result;


    }


}
