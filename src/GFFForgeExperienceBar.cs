/*
 * Fills a forge experience bar for an item, taking every number from the ForgeWeaponSO. Four
 * Initialize overloads cover plain progress, a preview of what the chosen secondary items would
 * add, both at once, and the state after a forge that may have raised the level.
 * InitializeAtMaxLevel replaces all of it with a full bar and "MAX". GetExpConsumed sums the
 * experience of the levels gained, which the post-forge overload subtracts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class GFFForgeExperienceBar : MonoBehaviour
{
    public void Initialize(EquipableItemData _mainItem, ForgeWeaponSO _forgeWeaponsScriptable)
    {
        expToGain.value = 0;
        // Remaining experience to the next level: a requirement of 200 with 150 held shows "50".
        nextLevelExp.text = (_forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_mainItem) - _mainItem.GetXpCurrentLevel()).ToString();
        if(nextLevel != null)
        {
            nextLevel.SetActive(true);
        }

        // Shows held over required, e.g. "150/200 " with a trailing space.
        currentExp.text = string.Format("{0}/{1} ", _mainItem.GetXpCurrentLevel(), _forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_mainItem));
        currentExp.color = normalColor;
        exp.value = _forgeWeaponsScriptable.GetExpBarRatio(_mainItem);
    }

    public void Initialize(EquipableItemData _mainItem, List<EquipableItemData> _secondaryItems, ForgeWeaponSO _forgeWeaponsScriptable)
    {
        // Only the bars and the sum label change here; the level texts keep whatever an earlier
        // call wrote.
        int _expToSum = _forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryItems, _mainItem);
        expToSum.text = _expToSum.ToString();
        exp.value = _forgeWeaponsScriptable.GetExpBarRatio(_mainItem);
        expToGain.value = _forgeWeaponsScriptable.GetExpGainBarRatio(_mainItem, _secondaryItems);
    }

    public void Initialize(EquipableItemData _mainItem, List<EquipableItemData> _secondaryItems, ForgeWeaponSO _forgeWeaponsScriptable, bool isForgeMainWindow)
    {
        nextLevelExp.text = (_forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_mainItem) - _mainItem.GetXpCurrentLevel()).ToString();
        if(nextLevel != null)
        {
            nextLevel.SetActive(true);
        }

        if (expToSum != null)
        {
            int _expToSum = _forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryItems, _mainItem);
            expToSum.text = _expToSum.ToString();
        }

        currentExp.text = string.Format("{0}/{1} ", _mainItem.GetXpCurrentLevel(), _forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_mainItem));
        currentExp.color = normalColor;
        exp.value = _forgeWeaponsScriptable.GetExpBarRatio(_mainItem);

        expToGain.value = _forgeWeaponsScriptable.GetExpGainBarRatio(_mainItem, _secondaryItems);
    }

    public void Initialize(EquipableItemData _mainItem, int _oldLevel, List<EquipableItemData> _secondaryItems, ForgeWeaponSO _forgeWeaponsScriptable)
    {
        nextLevelExp.text = (_forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_mainItem) - _mainItem.GetXpCurrentLevel()).ToString();
        if (nextLevel != null)
        {
            nextLevel.SetActive(true);
        }

        int _expToSum = _forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryItems, _mainItem);

        if (expToSum != null)
        {
            expToSum.text = _expToSum.ToString();
        }
        
        currentExp.text = string.Format("{0}/{1} ", _mainItem.GetXpCurrentLevel(), _forgeWeaponsScriptable.GetExpToNextLevelFromWeapon(_mainItem));
        currentExp.color = normalColor;

        // When the level is unchanged, exp shows the progress before the forge (current experience
        // minus what the secondaries add). GetExpConsumed returns 0 because its loop runs zero
        // times, so the gain bar shows all of _expToSum.
        if(_mainItem.GetForgeLevel() - _oldLevel == 0)
        {
            int _expWithoutExp = _mainItem.GetXpCurrentLevel() - _forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryItems, _mainItem);
            exp.value = _forgeWeaponsScriptable.GetExpBarRatio(_mainItem, _expWithoutExp);
            expToGain.value = _forgeWeaponsScriptable.GetExpBarRatio(_mainItem, _expToSum - GetExpConsumed(_mainItem, _oldLevel, _forgeWeaponsScriptable));
        }
        else
        {
            // After a level-up only the gain bar is set, to the current-level experience; exp
            // keeps its previous value.
            expToGain.value = _forgeWeaponsScriptable.GetExpBarRatio(_mainItem, _mainItem.GetXpCurrentLevel());
        }        
    }

    public void InitializeAtMaxLevel(EquipableItemData _item, ForgeWeaponSO _forgeWeaponsScriptable)
    {
        if (nextLevel != null)
        {
            nextLevel.gameObject.SetActive(false);
        }
        exp.value = 1;
        expToGain.value = 0;
        currentExp.text = "MAX";
        currentExp.color = colorForMaxLevel;
    }

    public int GetExpConsumed(EquipableItemData _mainItem, int _oldLevel, ForgeWeaponSO _forgeWeaponsScriptable)
    {
        int _expToConsume = 0;
        // One pass per level gained, counting down from the current level: forge level 5 with
        // _oldLevel 3 adds the amounts for levels 5 and 4, while no gain or a lower level gives 0.
        for (int _levelAux = 0; _levelAux < _mainItem.GetForgeLevel()-_oldLevel; _levelAux++)
        {
            _expToConsume += _forgeWeaponsScriptable.GetExpToASelectLevel(_mainItem, _mainItem.GetForgeLevel() - _levelAux);
        }
        return _expToConsume;

    }

}
