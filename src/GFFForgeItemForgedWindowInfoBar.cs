/*
 * Shows the forging preview for a main item and the secondary items to be consumed: experience
 * bar, level change and resource costs. UpdateInfoBar stores the forge building and the secondary
 * items, so it must run before UpdateExpBar or UpdateCost, which read the stored forgeBuilding.
 * Cost entries are cloned from a template and tracked in garbage, so each refresh destroys the
 * previous set.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class GFFForgeItemForgedWindowInfoBar : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateInfoBar(EquipableItemData _mainItem, List<EquipableItemData> _secondaryItems, Forge _forgeBuilding)
    {
        infoBar.SetActive(true);
        forgeBuilding = _forgeBuilding;
        secondaryItems = _secondaryItems;
        experienceBar.Initialize(_mainItem, secondaryItems, _forgeBuilding.forgeWeaponsScriptable);

        int weaponExp = forgeBuilding.forgeWeaponsScriptable.GetExpToSumFromWeapon(_secondaryItems, _mainItem);
        UpdateCost(_mainItem, _secondaryItems);

        int oldLevel = forgeBuilding.GetLevelFromWeapon(_mainItem);
        int newLevel = forgeBuilding.GetNewLevelFromExp(weaponExp, _mainItem, false);
        // The current and next level labels appear only when the gained experience raises the
        // level, for example from 4 to 6; with no gain they are hidden.
        if (newLevel - oldLevel > 0)
        {
            currentLevel.gameObject.SetActive(true);
            nextLevel.gameObject.SetActive(true);
            nextLevelImage.gameObject.SetActive(true);
            separator.gameObject.SetActive(true);

            currentLevel.text = forgeBuilding.GetLevelFromWeapon(_mainItem).ToString();
            nextLevel.text = newLevel.ToString();
        }
        else
        {
            currentLevel.gameObject.SetActive(false);
            nextLevelImage.gameObject.SetActive(false);
            nextLevel.gameObject.SetActive(false);
            separator.gameObject.SetActive(false);
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateExpBar(EquipableItemData _mainItem, List<EquipableItemData> _secondaryItems)
    {
        expBar.value = forgeBuilding.forgeWeaponsScriptable.GetExpBarRatio(_mainItem);
        expGainedBar.value = forgeBuilding.forgeWeaponsScriptable.GetExpGainBarRatio(_mainItem, _secondaryItems);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateCost(EquipableItemData _mainItem, List<EquipableItemData> _secondaryItems)
    {
        costs = forgeBuilding.GetCostToForgeWeapon(_mainItem, _secondaryItems);
        for (int i = 0; i < garbage.Count; i++)
        {
            Destroy(garbage[i].gameObject);

        }
        garbage.Clear();
        // Adds one entry per cost. Entries with zero quantity are hidden but still kept in garbage
        // so the next refresh destroys them.
        for (int i = 0; i < costs.Length; i++)
        {
            // The template is switched on only while it is cloned, so clones start active and the
            // template stays hidden.
            costTemplate.gameObject.SetActive(true);
            var instance = Instantiate(costTemplate);
            // SetParent keeps the world position here, so the scale is reset to 1 afterwards.
            instance.transform.SetParent(costTemplate.transform.parent);
            instance.transform.localScale = new Vector3(1, 1, 1);

            if (costs[i].quantity > 0)
            {
                instance.SetWithQuantityCheck(costs[i], GFFResourcesManager.Instance.GetResourceIcon(costs[i].type).sprite);
            }
            else
            {
                instance.gameObject.SetActive(false);
            }
            garbage.Add(instance);

            costTemplate.gameObject.SetActive(false);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HideInfoBar()
    {
        infoBar.SetActive(false);
    }
}
