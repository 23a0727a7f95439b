/*
 * Selects the tooltip and localization keys a button uses for a game mode. The MatchMode overload
 * takes preset title and description keys for each mode, with RANDOM and DEFAULT sharing one set.
 * The ChainedType overload only picks the tooltip and takes its keys from the caller. A mode with
 * no case keeps the previous values.
 */
using UnityEngine;


public partial class MissionTitleAndDescriptionTooltupButton : GeneralTitleAndDescriptionTooltipButton
{
	public void Initialize(MatchMode _mode)
	{
		switch (_mode)
		{
			case MatchMode.RANDOM:
			case MatchMode.DEFAULT:
				tooltip = randomTooltip;
				titleKey = randomTitle;
				descriptionKey = randomDesc;
				break;
			case MatchMode.ROUNDS:
				tooltip = roundTooltip;
				titleKey = roundsTitle;
				descriptionKey = roundsDesc;
				break;
			case MatchMode.ROUNDS_SURVIVAL:
				tooltip = survivalTooltip;
				titleKey = survivalTitle;
				descriptionKey = survivalDesc;
				break;
			case MatchMode.ROUNDS_HORDE:
				tooltip = hordeTooltip;
				titleKey = hordeTitle;
				descriptionKey = hordeDesc;
				break;
			case MatchMode.CHAINED:
				tooltip = chainedTooltip;
				titleKey = chainedTitle;
				descriptionKey = chainedDesc;
				break;
		}
	}

    public void Initialize(ChainedType _mode, string _titleKey, string _infoKey)
	{
		switch (_mode)
		{
			case ChainedType.CHAINED:
				tooltip = chainedTooltip;
				break;
			case ChainedType.SURVIVAL:
				tooltip = survivalTooltip;
				break;
			case ChainedType.HORDE:
				tooltip = hordeTooltip;
				break;
			case ChainedType.SEASON:
				tooltip = seasonTooltip;
				break;
		}

		// These keys are set even when no ChainedType case matched.
		titleKey = _titleKey;
		descriptionKey = _infoKey;
    }
}
