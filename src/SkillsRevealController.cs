/*
 * Runs the skill reveal feature on a fighter's detail view. For an eligible non-hero fighter, it
 * finds the next reveal step and prices it by VIP status. Once the hard-currency button reports
 * payment, it generates a random pair of skills, records the reveal on the FighterData, opens a
 * preview, logs an analytics event and saves. Awake must run before Initialize, because Initialize
 * and the click handlers index the combined slot array that Awake builds. SkillRevealIndex is
 * shared state: a value equal to the reveal order's length means nothing is left to reveal.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static InAppValidator;
using static ShopManager;
using static FighterManager.UnlockInfo;

public partial class SkillsRevealController : MonoBehaviour
{
    //Don't forget to update here!
    private static readonly UnlockTypes[] SKILLS_IN_REVEAL_ORDER = new UnlockTypes[]
    {
        UnlockTypes.ActiveSkill1,
        UnlockTypes.ActiveSkill2,
    };

    /// <summary>
    /// Hard-currency price per reveal index for non-VIP users, read by GetRevealCost. Only indices
    /// below the reveal order's length are ever looked up for a purchase, so with two reveal steps
    /// the first two prices, 200 and 200, apply.
    /// </summary>
    private static readonly int[] COSTS_TO_REVEAL_SKILLS_NORMAL_USER = new int[]
    {
        200,
        200,
        100,
        50,
        50
    };

    /// <summary>
    /// VIP price per reveal index. A zero entry makes ConfigureRevealCostAndBuyButton show the
    /// localized free label instead of a number.
    /// </summary>
    private static readonly int[] COSTS_TO_REVEAL_SKILLS_VIP_USER = new int[]
    {
        0,
        0,
        0,
        50,
        50
    };

    /// <summary>
    /// Position in SKILLS_IN_REVEAL_ORDER of the next skill to reveal. It equals that array's
    /// length once every step is revealed or already unlocked, which is what CanRevealMoreSkills
    /// tests.
    /// </summary>
    public int SkillRevealIndex { get; private set; } = 0;

    private void Awake()
    {
        if (m_userIsVIP != null)
        {
            m_userIsVIP.SetActive(false);
        }

        // Active slots come first and passive slots follow. Reveal index 0 therefore marks the
        // first active slot's icon, and a passive slot's combined index is its own index plus the
        // active slot count.
        m_allSkillSlots = new FighterDetailSkill[m_activeSkillSlots.Length + m_passiveSkillSlots.Length];

        for (int i = 0; i < m_allSkillSlots.Length; i++)
        {
            if (i < m_activeSkillSlots.Length)
            {
                m_allSkillSlots[i] = m_activeSkillSlots[i];
            }
            else if (i >= m_activeSkillSlots.Length)
            {
                int passiveSkillSlotIndex = i - m_activeSkillSlots.Length;
                m_allSkillSlots[i] = m_passiveSkillSlots[passiveSkillSlotIndex];
            }
        }
    }

    private void OnEnable()
    {
        if (m_revealVIPAdButton != null)
        {
            m_revealVIPAdButton.OnClickEvent += VIPAdButtonClicked;
        }

        // Listening here lets OnPurchaseSuccesfull reprice the reveal button as soon as a VIP
        // subscription is bought while this view is open.
        ShopManager.Instance.OnGHPurchaseSuccesfull += OnPurchaseSuccesfull;
    }

    private void OnDisable()
    {
        if (m_revealVIPAdButton != null)
        {
            m_revealVIPAdButton.OnClickEvent -= VIPAdButtonClicked;
        }

        // The shop singleton may already be gone when this object is disabled during teardown, so
        // the handler is only removed if it still exists.
        if (ShopManager.Instance != null)
        {
            ShopManager.Instance.OnGHPurchaseSuccesfull -= OnPurchaseSuccesfull;
        }
    }

    public void Initialize(FighterData fighterData)
    {
        m_fighterData = fighterData;

        //If this fighter doesn't meet conditions for skills reveal (like being hero) toggle reveal feature off and return.
        if(!SkillRevealFeatureAvailable(m_fighterData) || GameFSM.Instance.isSpectator)
        {
            // Hides buttons, reveal icons and reveal slots, and leaves SkillRevealIndex at its
            // previous value.
            ToggleOffSkillReveal();
            return;
        }

        //Wether we reveal or not checck VIP status first and Call to ConfigureRevealCostAndBuyButton.
        ConfigureVIPStatus();

        int nextRevealIndex;
        // Also toggles the reveal buttons as a side effect. The toggle at the end of Initialize
        // overrides it.
        bool nextRevealAviable = GetNextRevealIndex( out nextRevealIndex );
        SkillRevealIndex = nextRevealIndex;
        ConfigureRevealCostAndBuyButton(SkillRevealIndex);

        if (nextRevealAviable)
        {
            // The reveal index doubles as a slot index into the combined array, so the icon goes
            // on the active slot at that position.
            m_allSkillSlots[SkillRevealIndex].ToggleRevealIcon(true);
        }

        ConfigureSkillRevealSlots();

        // With the toggleOffButtonsIfCantRevealMoreSkills option off, the buttons stay visible
        // even when everything is revealed. In that case ConfigureRevealCostAndBuyButton has
        // toggled the buy button off instead.
        if (!nextRevealAviable && toggleOffButtonsIfCantRevealMoreSkills)
        {
            ToggleRevealButtons(false);
        }
        else
        {
            ToggleRevealButtons(true);
        }
    }

    private bool GetNextRevealIndex(out int _skillRevealIndex)
    {
        bool nextSkillRevealAviable = false;
        int skillRevealIndex = 0;
        _skillRevealIndex = 0;

        for (skillRevealIndex = 0; skillRevealIndex < SKILLS_IN_REVEAL_ORDER.Length; skillRevealIndex++)
        {
            UnlockTypes skillUnlockType = SKILLS_IN_REVEAL_ORDER[skillRevealIndex];

            //If the fighter has already the skill unlocked or it was already revealed then go to next Reveal Index.
            if( !m_fighterData.HasUnlock( skillUnlockType ) && m_fighterData.skillRevealIndex < skillRevealIndex )
            {
                nextSkillRevealAviable = true;
                _skillRevealIndex = skillRevealIndex;
                break;
            }
        }

        if( !nextSkillRevealAviable )
        {
            _skillRevealIndex = SKILLS_IN_REVEAL_ORDER.Length;

            ToggleRevealButtons(false);
            return false;
        }

        ToggleRevealButtons(true);
        return true;
    }

    private bool CanRevealMoreSkills()
    {
        return SkillRevealIndex < SKILLS_IN_REVEAL_ORDER.Length;
    }

    private void RevealNextPairOfSkills(int revealIndex)
    {
        if( !CanRevealMoreSkills())
        {
            return;
        }

        // Works from the index passed in, which RevealButtonClicked always sets to the current
        // SkillRevealIndex.
        UnlockTypes skillUnlockType = SKILLS_IN_REVEAL_ORDER[revealIndex];

        FighterManager.UnlockInfo.UnlockEntry unlockEntry = GenerateUnlockEntryForSkillReveal(m_fighterData, skillUnlockType);

        SkillScriptableObject[] aSkillsToSelect;
        bool uberSkillTransformation;
        int rankForSkills;
        bool generatedSet = FighterManager.Instance.GenerateRandomSetOfSkillsToSelect(m_fighterData, false, out aSkillsToSelect, out rankForSkills, out uberSkillTransformation, unlockEntry);

        // If no skill set could be generated, nothing is recorded or saved, and the index stays
        // put, so the same step is offered again.
        if (!generatedSet)
        {
            return;
        }

        ConfigureSkillRevealSlot(m_fighterData, m_skillRevealSlots[SkillRevealIndex], SkillRevealIndex);

        // Must happen before GetNextRevealIndex, which skips indices up to the fighter's stored
        // reveal index. Without it, the same step would be found again.
        m_fighterData.RevealSkill( SkillRevealIndex );
        int nextSkillRevealIndex;

        GetNextRevealIndex(out nextSkillRevealIndex);
        SkillRevealIndex = nextSkillRevealIndex;

        // Only the first two generated skills are previewed, so the generated set needs at least
        // two entries.
        CityHud.Instance.skillSelectionWindow.OpenForPreview(m_fighterData, rankForSkills, new SkillScriptableObject[] { aSkillsToSelect[0], aSkillsToSelect[1] });

        string source = "unkown";
        GFFWindow window = GFFWindow.GetCurrentOpenedWindow();

        if( window != null)
        {
            source = window.name;
        }

        // Priced with the index just revealed, not the advanced one, so the event logs what the
        // user actually paid for.
        int cost = GetRevealCost(revealIndex);
        string currentNormalSkill = m_fighterData.GetSkillAtIndex(0, false);
        EventTracker.Instance.EventSkillRevealed( skillUnlockType, cost, source, m_fighterData.GetMetaLevel(false), currentNormalSkill );
        SaveGameManager.Instance.SaveGameAndUpload("Skill Revealed", null);
    }

    /// <summary>
    /// Finds the first entry matching the unlock type in the unlocks table for the fighter's
    /// initial rank, and uses its value as the skill level. The returned entry carries that type
    /// and level, or level 0 when no entry matches.
    /// </summary>
    private FighterManager.UnlockInfo.UnlockEntry GenerateUnlockEntryForSkillReveal(FighterData fighterData, UnlockTypes skillUnlockType)
    {
        UnlocksTableSO table = FighterManager.Instance.GetUnlocksTable(fighterData.initialRank);
        FighterManager.UnlockInfo unlockInfo;
        int skillLevel = 0;
        bool factedSkillLevel = false;

        for (int tableIndex = 0; tableIndex < table.unlocks.Length; tableIndex++)
        {
            unlockInfo = table.unlocks[tableIndex];

            for (int unlockEntryIndex = 0; unlockEntryIndex < unlockInfo.unlockEntries.Length; unlockEntryIndex++)
            {
                FighterManager.UnlockInfo.UnlockEntry unlockEntry = unlockInfo.unlockEntries[unlockEntryIndex];

                if (unlockEntry.unlockType == skillUnlockType)
                {
                    skillLevel = unlockEntry.value;
                    factedSkillLevel = true;
                    break;
                }
            }

            // Stops the outer scan too, so the first match in table order wins over later
            // duplicates.
            if (factedSkillLevel)
            {
                break;
            }
        }

        FighterManager.UnlockInfo.UnlockEntry nextUnlockEntry = new FighterManager.UnlockInfo.UnlockEntry();
        nextUnlockEntry.unlockType = skillUnlockType;
        nextUnlockEntry.value = skillLevel;

        return nextUnlockEntry;
    }

    private void ConfigureSkillRevealSlots()
    {
        for (int index = 0; index < m_skillRevealSlots.Length; index++)
        {
            // Slots up to and including the fighter's stored reveal index show their revealed
            // pair. For example, stored index 0 fills slot 0 and hides slot 1. A fighter with no
            // reveals has every slot hidden.
            if (m_fighterData.HasRevealedSkills() && index <= m_fighterData.skillRevealIndex)
            {
                FighterDetailSkillsReveal skillRevealSlot = m_skillRevealSlots[index];
                ConfigureSkillRevealSlot(m_fighterData, skillRevealSlot, index);
            }
            else
            {
                m_skillRevealSlots[index].ToggleOff();
            }
        }
    }

    public void ConfigureSkillRevealSlot( FighterData fighterData, FighterDetailSkillsReveal skillRevealSlot, int revealIndex, int unlockLevel = -1)
    {
        UnlockTypes skillUnlockType = SKILLS_IN_REVEAL_ORDER[revealIndex];

        // A skill already unlocked needs no preview, so its slot is hidden whatever its reveal
        // state.
        if (fighterData.HasUnlock(skillUnlockType))
        {
            skillRevealSlot.ToggleOff();
            return;
        }

        // True for reveal indices 0 and 1, which with the current two-entry order covers every
        // index.
        bool _isPassiveSkill = revealIndex <= 1;

        SkillScriptableObject aSkillToShow = null;
        SkillScriptableObject bSkillToShow = null;

        bool wasfactedSkill = FighterManager.Instance.GetFixedSkills(fighterData, revealIndex, _isPassiveSkill, out aSkillToShow, out bSkillToShow);

        if (wasfactedSkill)
        {
            FighterManager.UnlockInfo.UnlockEntry unlockEntry = GenerateUnlockEntryForSkillReveal(fighterData, skillUnlockType);
            // Passing -1, the default, means the level comes from the unlocks table. Any other
            // value overrides the displayed level.
            int realLevelToDisplay = unlockLevel != -1 ? unlockLevel : unlockEntry.value;
            skillRevealSlot.Initalize(fighterData, aSkillToShow, bSkillToShow, realLevelToDisplay);
        }
        else
        {
            skillRevealSlot.ToggleOff();
        }

        return;
    }

    private bool ConfigureVIPStatus()
    {
        bool isVIP = GameFSM.gameData.GetImVIP();

        if (isVIP)
        {
            // VIP users see a VIP badge in place of the ad button that opens the VIP shop.
            m_revealVIPAdButton.gameObject.SetActive(false);
            m_userIsVIP.SetActive(true);
        }
        else
        {
            m_revealVIPAdButton.gameObject.SetActive(true);
            m_userIsVIP.SetActive(false);
        }

        return isVIP;
    }

    private void ConfigureRevealCostAndBuyButton(int skillRevealIndex)
    {
        // Despite its name, this holds true while more skills can be revealed. It both enables the
        // buy button and decides whether a price is set.
        bool revealedAllSkills = CanRevealMoreSkills();

        //toggle off or on reveal buttons
        m_revealHardButton.gameObject.SetActive(true);
        m_revealHardButton.Toggle(revealedAllSkills);

        int price = 0;

        if (revealedAllSkills)
        {
            price = GetRevealCost(skillRevealIndex);

            m_revealHardButton.Initialize("SKILL_REVEAL", "Presentation Window Skill Reveal", RevealButtonClicked, price);

            // For example, a VIP user at index 0 gets price 0 and sees the free label. A normal
            // user at the same index sees 200.
            if (price == 0)
            {
                m_revealHardButton.hardCostLabel.text = RebornLocalization.Get("_FREE");
            }
        }
    }

    public void ResetSkillReveals()
    {
        for (int skillIndex = 0; skillIndex < m_skillRevealSlots.Length; skillIndex++)
        {
            m_skillRevealSlots[skillIndex].ToggleOff();
        }
    }

    public void ConfigSkills(GameObject skillsParent, FighterData fighterData)
    {
        skillsParent.gameObject.SetActive(true);

        // Each list is a dictionary keyed by skill id with the level as value. Slots are filled in
        // its enumeration order, so its count must not exceed the matching slot array's length, or
        // indexing throws.
        Dictionary<string, int> activeSkillList = fighterData.GetSkillList(false);
        Dictionary<string, int> passiveSkillList = fighterData.GetSkillList(true);

        int skillIndex = 0;
        foreach (KeyValuePair<string, int> keyValuePair in activeSkillList)
        {
            SkillScriptableObject aSkill = FighterManager.Instance.LoadSkill(keyValuePair.Key, false);
            FighterDetailSkill scriptSkill = m_activeSkillSlots[skillIndex];
            scriptSkill.Initialize(aSkill, keyValuePair.Value);
            scriptSkill.Toggle(true);
            scriptSkill.ToggleRevealIcon(false);
            skillIndex++;
        }

        // Slots beyond the fighter's skills are shown empty rather than hidden, and none carries a
        // reveal icon.
        for (int index = skillIndex; index < m_activeSkillSlots.Length; index++)
        {
            FighterDetailSkill scriptSkill = m_activeSkillSlots[index];
            scriptSkill.EmptySkill();
            scriptSkill.Toggle(true);
            scriptSkill.ToggleRevealIcon(false);
        }

        int passiveSkillIndex = 0;
        foreach (KeyValuePair<string, int> keyValuePair in passiveSkillList)
        {
            SkillScriptableObject aSkill = FighterManager.Instance.LoadSkill(keyValuePair.Key, true);            
            FighterDetailSkill scriptSkill = m_passiveSkillSlots[passiveSkillIndex];
            scriptSkill.Initialize(aSkill, keyValuePair.Value);
            scriptSkill.Toggle(true);
            scriptSkill.ToggleRevealIcon(false);

            passiveSkillIndex++;
        }

        for (int index = passiveSkillIndex; index < m_passiveSkillSlots.Length; index++)
        {
            FighterDetailSkill scriptSkill = m_passiveSkillSlots[index];
            scriptSkill.EmptySkill();
            scriptSkill.Toggle(true);
            scriptSkill.ToggleRevealIcon(false);
        }
    }

    private bool SkillRevealFeatureAvailable(FighterData fighterData)
    {
        bool skillRevealAllowed = false;

        skillRevealAllowed = !(fighterData.type == FighterTypes.HERO);
        // The feature requires headquarters level 3 or higher, and heroes are always excluded,
        // whatever their level.
        bool userCanUseSkillsReveal = GameFSM.gameData.GetHqLevel() >= 3;

        if (userCanUseSkillsReveal)
        {
            return skillRevealAllowed;
        }

        return false;
    }

    private void ToggleOffSkillReveal()
    {
        ToggleRevealButtons(false);

        for (int index = 0; index < m_allSkillSlots.Length; index++)
        {
            FighterDetailSkill fighterDetailSkill = m_allSkillSlots[index];
            fighterDetailSkill.ToggleRevealIcon(false);
        }

        for (int skillRevealIndex = 0; skillRevealIndex < m_skillRevealSlots.Length; skillRevealIndex++)
        {
            FighterDetailSkillsReveal skillRevealSlot = m_skillRevealSlots[skillRevealIndex];
            skillRevealSlot.ToggleOff();
        }
    }

    /// <summary>
    /// Finds the type's position in the reveal order, but only while the fighter has not unlocked
    /// it. It counts as revealed if that position is at or below the stored reveal index. For
    /// example, ActiveSkill2 sits at position 1, so a stored index of 1 gives true and 0 gives
    /// false.
    /// </summary>
    public bool IsSkillUnlockRevealeded(FighterData fighterData, UnlockTypes skillUnlockType, out int revealIndex)
    {
        bool isRevealed = false;
        int revealIndexInner = 0;
        UnlockTypes unlockInRevealOrder;
        revealIndex = -1;

        //Check if the skill is in the rebealed list of skills
        for (revealIndexInner = 0; revealIndexInner < SKILLS_IN_REVEAL_ORDER.Length; revealIndexInner++)
        {
            unlockInRevealOrder = SKILLS_IN_REVEAL_ORDER[revealIndexInner];

            //We found the Skill in the reveal index List and the fighter has not unlocked it yet.
            if (unlockInRevealOrder == skillUnlockType && !fighterData.HasUnlock(skillUnlockType) )
            {
                revealIndex = revealIndexInner;
                break;
            }
        }

        if (fighterData.HasRevealedSkills() && revealIndex != -1 && revealIndex <= fighterData.skillRevealIndex )
        {
            isRevealed = true;
        }

        return isRevealed;
    }

    //Cost to reveal
    private int GetRevealCost( int revealIndex )
    {
        // VIP status is read at call time, so a subscription bought mid-session changes prices
        // from the next call onward.
        int[] costToReveal = GameFSM.gameData.GetImVIP() ? COSTS_TO_REVEAL_SKILLS_VIP_USER : COSTS_TO_REVEAL_SKILLS_NORMAL_USER;

        if (revealIndex >= costToReveal.Length)
        {
            // An index past the table returns the largest int, not a bounds error.
            return int.MaxValue;
        }

        int price = costToReveal[revealIndex];
        return price;
    }

    public void ToggleRevealButtons(bool toggle)
    {
        revealButtonsParent.SetActive(toggle);
    }

    private void RevealButtonClicked(bool _payed)
    {
        // A click that did not complete payment does nothing, so no reveal happens without a
        // charge.
        if (!_payed)
        {
            return;
        }

        RevealNextPairOfSkills(SkillRevealIndex);
        // Reconfigures for the advanced index, which sets the next price or disables the button
        // once the index reaches the end.
        ConfigureRevealCostAndBuyButton(SkillRevealIndex);

        if (CanRevealMoreSkills())
        {
            m_allSkillSlots[SkillRevealIndex].ToggleRevealIcon(true);
        }
    }

    private void VIPAdButtonClicked(GameObject _source)
    {
        string source = string.Empty;

        GFFWindow window = GFFWindow.GetCurrentOpenedWindow();

        if (window != null)
        {
            source += window.name;
        }

        // The analytics source is the open window's name, or an empty string when no window is
        // open.
        EventTracker.Instance.UIInteraction("Become VIP clicked", source, "Button");

        ShopManager.Instance.OpenShopWindows(ShopOpenModes.VIP, "Fighter Presentation Window Reveal Skill Advert");
    }

    private void OnPurchaseSuccesfull(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, ValidationResponses validationResponse)
    {
        // Only the subscription item matters, because becoming VIP swaps the ad button for the
        // badge and drops prices to the VIP table.
        if (_item == subscriptionShopItem)
        {
            ConfigureVIPStatus();
            ConfigureRevealCostAndBuyButton(SkillRevealIndex);
        }
    }
}
