/*
 * Uses the hero's first unlock-cost resource type for both the icon and the title key, so type X
 * gives "_X".
 */
using UnityEngine;
using GameSparks.Api.Responses;


public partial class HeroesTokensTooltipButton : GeneralTitleAndDescriptionTooltipButton
{
	public void Initialize(HeroFigtherSO _hero)
	{
		hero = _hero;

		tokenSprite = GFFResourcesManager.Instance.GetResourceIcon(hero.costToUnlockByResources[0].type).sprite;

		titleKey = string.Format("_{0}", hero.costToUnlockByResources[0].type.ToString());
	}
}
