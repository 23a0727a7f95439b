/*
 * Draws a forge-level bar for one item as a row of pips, filled up to the item's current forge
 * level and empty up to its prefab's maximum, plus a level text or a max-level indicator.
 * Initialize recolours the fixed first pip and clones the template for the rest, recording each
 * clone in garbage. Clean destroys those clones, so it should run before Initialize is called
 * again.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeItemDetailBar : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize(EquipableItemData _item, EquipableItemPrefab _prefab)
    {
        int currentLevel = 0;
        int maxLevel = 0;
        GameObject _instancedElement;
        currentLevel = _item.GetForgeLevel(false);
        maxLevel = _prefab.equipmentInfo.maxForgeLevel;
        InitializeBasicInfo(currentLevel, maxLevel);

        template.gameObject.SetActive(true);

        // The first pip is always present. At level 0 it is drawn empty and currentLevel is raised
        // to 1, so the first loop adds nothing and the second adds maxLevel - 1 empty pips.
        if (currentLevel > 0)
        {
            firsElement.GetComponent<GradientV2>().vertex1 = levelReachv1;
            firsElement.GetComponent<GradientV2>().vertex2 = levelReachv2;
        }
        else
        {
            firsElement.GetComponent<GradientV2>().vertex1 = levelNotReach;
            firsElement.GetComponent<GradientV2>().vertex2 = levelNotReach;
            currentLevel = 1;
        }

        // Example: level 3 of 5 gives the first pip plus 2 filled clones, then 2 empty clones, for
        // 5 pips in all. A level above the maximum makes the second loop run zero times.
        for (int i = 0; i < currentLevel - 1; i++)
        {
            _instancedElement = Instantiate(template.gameObject);
            _instancedElement.transform.SetParent(template.gameObject.transform.parent, false);
            _instancedElement.GetComponent<GradientV2>().vertex1 = levelReachv1;
            _instancedElement.GetComponent<GradientV2>().vertex2 = levelReachv2;
            garbage.Add(_instancedElement);
        }
        for (int i = 0; i < maxLevel - currentLevel; i++)
        {
            _instancedElement = Instantiate(template.gameObject);
            _instancedElement.transform.SetParent(template.gameObject.transform.parent, false);
            _instancedElement.GetComponent<GradientV2>().vertex1 = levelNotReach;
            _instancedElement.GetComponent<GradientV2>().vertex2 = levelNotReach;
            garbage.Add(_instancedElement);
        }
        template.gameObject.SetActive(false);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public void InitializeBasicInfo(int _currentLevel, int _maxLevel)
    {
        // Below the maximum, both numbers are shown. At or above it, only the max-level object is
        // shown and the texts keep their old values.
        if (_currentLevel < _maxLevel)
        {
            currentLevel.SetActive(true);
            maxLevel.SetActive(false);

            currentLevelText.text = _currentLevel.ToString();
            maxLevelText.text = _maxLevel.ToString();
        }
        else
        {
            currentLevel.SetActive(false);
            maxLevel.SetActive(true);
        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Clean()
    {
        for (int i = 0; i < garbage.Count; i++)
        {
            Destroy(garbage[i]);
        }
        garbage.Clear();
    }
}
