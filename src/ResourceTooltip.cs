/*
 * Shows the hourly production and the storage capacity for the resource type of the hovered
 * ResourceTooltipButton, taken from CityManager's base values. Show first lets the base class
 * display the tooltip, then calls Setup so the bonus colour is ready as hex for the rich-text
 * color tags in the detail lines.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class ResourceTooltip : GFFTooltip
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Setup()
	{
		// The setted flag limits the conversion to the first Show, so later changes to bonusCol
		// are not reflected.
		if (!setted)
		{
			setted = true;
			bonusColHex = ColorToHex(bonusCol);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
	{
		Tooltip result = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
		Setup();
		ResourceTooltipButton resourceTooltipButton = _target.GetComponent<ResourceTooltipButton>();
		ResourceTypes resourceType = resourceTooltipButton.type;
		int production = CityManager.GetCityBaseProduction(resourceType);
		int bonusProduction = 0;
		int capacity = CityManager.GetCityBaseCapacity(resourceType);
		int totalCapacity = capacity;
		bool hasProductionBonus = bonusProduction > 0;
		bool hasCapacityBonus = false;
		// The localization key is the enum name with a leading underscore, e.g. a value Wood would
		// give "_Wood".
		resourceTitleTxt.text = RebornLocalization.Get("_" + resourceType);
		RebornLocalizationExt.ArabicFix(resourceTitleTxt);
		resourceTitleTxt.color = GFFResourcesManager.Instance.GetResourceIcon(resourceType).color;
		resourcesPerHourTxt.text = RebornLocalizationExt.ArabicFix(RebornLocalization.Get(resourcesPerHourKey)) + ":\n" + production;
		resourcesPerHourDetailTxt.gameObject.SetActive(hasProductionBonus);
		if (hasProductionBonus)
		{
			resourcesPerHourDetailTxt.text = production + " <color=#" + bonusColHex + ">+" + bonusProduction + "</color>";
		}
		maxCapacityTxt.text = RebornLocalizationExt.ArabicFix(RebornLocalization.Get(maxCapacityKey)) + ":\n" + totalCapacity;
		maxCapacityDetailTxt.gameObject.SetActive(hasCapacityBonus);
		if (hasCapacityBonus)
		{
			maxCapacityDetailTxt.text = capacity + " <color=#" + bonusColHex + ">+" + 0 + "</color>";
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string ColorToHex(Color32 _col)
	{
		// Each channel becomes two uppercase hex digits and alpha is dropped, e.g. (255, 128, 0)
		// gives "FF8000".
		string result = _col.r.ToString("X2") + _col.g.ToString("X2") + _col.b.ToString("X2");
		return result;
	}
}
