/*
 * Shows one step of a fighter's unlock track: either a rank-up entry with the next rank number and
 * class sprite, or a level and rank entry with an icon for the unlocked skill and a progress
 * slider. Init stores the FighterEvolutionView and resets visibility. ConfigureComponent must come
 * after Init, because its locked-item path reads the stored view to reach the skills reveal
 * controller. GetActiveSkillSprite picks the icon by loading the fighter's active and passive
 * skills and indexing them by slot, falling back to the generic unlock-type icon. GetSliderValue
 * turns the fighter's current meta level and the next unlock's meta level into a fill ratio and
 * toggles the Indicator.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class UIFighterUnlockItemComponent : MonoBehaviour
{
    public void Init(FighterEvolutionView fighterEvolutionView)
    {
        m_fighterEvolutionView = fighterEvolutionView;

        if (LevelText != null)
            LevelText.gameObject.SetActive(true);

        if (RankText != null)
            RankText.gameObject.SetActive(true);


        if (UnlockeableImage != null)
        {
            UnlockeableImage.gameObject.SetActive(true);
        }

        // The indicator starts hidden; only GetSliderValue turns it back on, and only when the
        // slider is partially filled.
        if (Indicator != null)
            Indicator.SetActive(false);
    }

    public void ConfigureComponent(int itemMetaLevel, UnlockTypes unlockType, int unlockLevel, FighterData fighter, int nextUnlockMetalevel)
    {
        if (m_skillRevealSlot != null)
        {
            m_skillRevealSlot.ToggleOff();
        }

        // The fighter's current meta level; items whose itemMetaLevel is above it count as still
        // locked, the rest as reached.
        int initLevel = fighter.GetMetaLevel();

        if (unlockType == UnlockTypes.RankUp)
        {
            if (RankUPRankText != null)
            {
                // Shows the stored rank plus one, e.g. a level-data rank of 2 displays as 3.
                RankUPRankText.text = (FighterManager.Instance.GetLevelDataFromMetaLevel(itemMetaLevel).rank + 1).ToString();
            }

            if (TypeGladidatorImage != null)
            {
                TypeGladidatorImage.overrideSprite = FighterManager.Instance.GetClassSprite(fighter.type);
            }
        }
        else
        {
            if (LevelText != null)
            {
                LevelText.text = RebornLocalization.Get("_LEVEL") + " " + (FighterManager.Instance.GetLevelDataFromMetaLevel(itemMetaLevel).lvl + 1).ToString();
                LevelText.ArabicFix();
            }

            if (RankText != null)
            {
                RankText.text = RebornLocalization.Get("_RANK") + " " +  (FighterManager.Instance.GetLevelDataFromMetaLevel(itemMetaLevel).rank + 1).ToString();
                RankText.ArabicFix();
            }

            if (UnlockeableImage != null)
            {
                bool haveBadge = false;

                // Locked item: glow off. If the reveal controller reports this unlock type as
                // revealed for the fighter, the reveal slot is configured at the returned index
                // and the plain icon is hidden so the slot shows instead.
                if (itemMetaLevel > initLevel)
                {
                    Glow.SetActive(false);
                    UnlockeableImage.overrideSprite = GetActiveSkillSprite(unlockType, fighter, out haveBadge);
                    UnlockeableImage.gameObject.SetActive(true);

                    // Activating skill reveal
                    SkillsRevealController revealController = m_fighterEvolutionView.GetSkillsRevealController();
                    int revealIndex = 0;
                    bool revealed = revealController.IsSkillUnlockRevealeded(fighter, unlockType, out revealIndex);

                    if (revealed)
                    {
                        revealController.ConfigureSkillRevealSlot(fighter, m_skillRevealSlot, revealIndex, unlockLevel);

                        UnlockeableImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Reached item: setting these materials to null makes the icon, badge and
                    // badge text render with the default UI material, and the glow is shown.
                    UnlockeableImage.overrideSprite = GetActiveSkillSprite(unlockType, fighter, out haveBadge);
                    UnlockeableImage.gameObject.SetActive(true);
                    UnlockeableImage.material = null;
                    badgeImg.material = null;
                    badgeTxt.material = null;
                    Glow.SetActive(true);
                }

                // Activating unit badge
                if (haveBadge)
                {
                    // The badge only appears when GetActiveSkillSprite found a matching loaded
                    // skill; it shows unlockLevel plus one, e.g. 0 displays as 1.
                    badgeTxt.text = (unlockLevel + 1).ToString();
                    badgeImg.gameObject.SetActive(true);
                }
            }
        }

        if (ProgressSlider != null)
        {
            // Only items below the current level, or at meta level 49, get a filled slider; e.g.
            // initLevel 10 with nextUnlockMetalevel 20 gives 0.5. Any other item gets an empty
            // slider with the indicator hidden.
            if (itemMetaLevel < initLevel || itemMetaLevel == 49)
            {
                ProgressSlider.value = GetSliderValue(initLevel, nextUnlockMetalevel);
            }
            else
            {
                ProgressSlider.value = 0;
                Indicator.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns true for the two active and three passive skill unlock types and false for every
    /// other type.
    /// </summary>
    private static bool IsSkill(UnlockTypes unlockType)
    {
        bool isSkill = false;

        switch (unlockType)
        {
            case UnlockTypes.ActiveSkill1:
            case UnlockTypes.ActiveSkill2:
            case UnlockTypes.PassiveSkill1:
			case UnlockTypes.PassiveSkill2:
			case UnlockTypes.PassiveSkill3:
                isSkill = true;
                break;
            default:
                break;
        }

        return isSkill;
    }

    protected float GetSliderValue(int initLevel, int finalLevel)
    {
        float sliderValue;

        // When the fighter is at or past the target level the slider is full and the indicator
        // hidden; otherwise the fill is initLevel divided by finalLevel through decimal, e.g. 10
        // and 20 give 0.5, and the indicator is shown.
        if (initLevel > finalLevel)
        {
            sliderValue = 1;
            Indicator.SetActive(false);
        }
        else if (initLevel == finalLevel)
        {
            sliderValue = 1;
            Indicator.SetActive(false);
        }
        else
        {
            sliderValue = (float) decimal.Divide(initLevel, finalLevel);
            Indicator.SetActive(true);
        }

        return sliderValue;
    }

    /// <summary>
    /// Returns the unlock type's generic icon unless the matching skill slot holds a loaded skill,
    /// in which case that skill's icon is returned and the out flag is true.
    /// </summary>
    public static Sprite GetActiveSkillSprite(UnlockTypes unlockType, FighterData fighter, out bool _selectedSkill)
    {
        bool selectedSkill = false;

        Sprite unlockIcon = FighterManager.Instance.GetUnlockTypeIcon(unlockType);
        var activeSkillsList = new System.Collections.Generic.List<SkillScriptableObject>();
        var passiveSkillsList = new System.Collections.Generic.List<SkillScriptableObject>();

        // Only the dictionary keys are used. Skills that LoadSkill returns as null are skipped, so
        // a list index is the position among successfully loaded skills, not among all keys.
        var ativeSkillsDic = fighter.GetSkillList(false);
        var passiveSkillsDic = fighter.GetSkillList(true);
        SkillScriptableObject activeSkill;
        foreach (var active in ativeSkillsDic)
        {
            activeSkill = FighterManager.Instance.LoadSkill(active.Key);
            if (activeSkill != null)
            {
                activeSkillsList.Add(activeSkill);
            }
        }
        SkillScriptableObject passiveSkill;
        foreach (var passive in passiveSkillsDic)
        {
            passiveSkill = FighterManager.Instance.LoadSkill(passive.Key, true);
            if (passiveSkill != null)
            {
                passiveSkillsList.Add(passiveSkill);
            }
        }

        if (activeSkillsList.Count > 0)
        {
            switch (unlockType)
            {
                case UnlockTypes.ActiveSkill1:
                    {
                        if (activeSkillsList[0] != null)
                        {
                            unlockIcon = activeSkillsList[0].spriteIcon;
                            selectedSkill = true;
                        }
                    }
                    break;
                // The second slot needs at least two loaded active skills; with fewer, the generic
                // icon is kept and the flag stays false.
                case UnlockTypes.ActiveSkill2:
                    {
                        if (activeSkillsList.Count > 1)
                        {
                            if (activeSkillsList[1] != null)
                            {
                                unlockIcon = activeSkillsList[1].spriteIcon;
                                selectedSkill = true;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        if (passiveSkillsList.Count > 0)
        {
            switch (unlockType)
            {
                case UnlockTypes.PassiveSkill1:
                    {
                        if (passiveSkillsList[0] != null)
                        {
                            unlockIcon = passiveSkillsList[0].spriteIcon;
                            selectedSkill = true;
                        }
                    }
                    break;
                case UnlockTypes.PassiveSkill2:
                    {
                        if (passiveSkillsList.Count > 1)
                        {
                            if (passiveSkillsList[1] != null)
                            {
                                unlockIcon = passiveSkillsList[1].spriteIcon;
                                selectedSkill = true;
                            }
                        }
                    }
                    break;
			// The third passive slot likewise needs at least three loaded passive skills.
			case UnlockTypes.PassiveSkill3:
			{
				if (passiveSkillsList.Count > 2)
				{
						if (passiveSkillsList[2] != null)
						{
							unlockIcon = passiveSkillsList[2].spriteIcon;
							selectedSkill = true;
						}
					}
				}
				break;
				default:
                    break;
            }
        }
		
		_selectedSkill = selectedSkill;
		
        return unlockIcon;
    }
}
