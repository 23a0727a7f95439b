/*
 * Shows a fighter's evolution screen: a starting-rank badge, a list of unlock items ordered by
 * metaLevel, and preview thumbnails. Open stores the fighter and then runs three builders in
 * order, each reading that stored fighter. The unlock list merges the rank's unlock table, the
 * common table (non-heroes only, filtered to the starting rank) and generated rank-up steps. It
 * then sorts them and instantiates one item per entry under BaseParent. Created items are tracked
 * in SliderElements so the next Open destroys them before rebuilding, and Close shuts each
 * thumbnail and hides the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class FighterEvolutionView : MonoBehaviour 
{
	// ======================================================================
	// public methods
	// ======================================================================
	//

	public void Setup( FighterWindow _parent )
	{

	}

	public void Open( FighterData _fighter )
	{
        gameObject.SetActive(true);
		fighter = _fighter;
        SetRankBases();
        CreateUnlockeableItemBasses();
        CreateFightersAndFillThumbnails();
    }

	public void ReOpen()
	{
	}

	//======================================================================
	public void Close()
	{
		// Only the thumbnails in this list are closed; the hero thumbnail is a separate field and
		// is not closed here.
		foreach (UIFighterThumbnailEvolutionComponent t in thumbnailsComponents)
		{
   			t.Close();
		}
		
        this.gameObject.SetActive(false);
    }

    private void CreateUnlockeableItemBasses()
    {
        // Items from a previous Open are destroyed so reopening does not stack duplicates; the
        // null check covers the case where no list exists yet.
        if (SliderElements != null)
        {
            foreach (GameObject element in SliderElements)
            {
                Destroy(element);
            }
        }

        SliderElements = new List<GameObject>();

        bool isHero = fighter.type == FighterTypes.HERO;
        UnlocksTableSO rankTable = FighterManager.Instance.GetUnlocksTable(fighter.initialRank, isHero);

        // Heroes get an empty common set, so their list holds only their rank table plus the
        // rank-up steps.
        FighterManager.UnlockInfo[] common = 
            (isHero)? (new FighterManager.UnlockInfo[0]): (FighterManager.Instance.commonUnlocksTable.unlocks);
        // Common unlocks below the starting metaLevel (initialRank * 10) are dropped; for example,
        // initialRank 2 keeps metaLevel 20 and above.
        FighterManager.UnlockInfo[] newCommon = RemoveUnlockByInitialRank(common, fighter.initialRank);
        FighterManager.UnlockInfo[] unlocks = AddCommonUnlockToTable(rankTable.unlocks, newCommon);
        // Rank-up markers are added after merging so the sort below places them among the content
        // unlocks by metaLevel.
        FighterManager.UnlockInfo[] commonRank = AddRankUpToUnlocksTable(unlocks);
        FighterManager.UnlockInfo[] srtUnlocks = OrderUnlockByMetalevel(commonRank);

        for (int i = 0; i < srtUnlocks.Length; i++)
        {
            FighterManager.UnlockInfo unlock = srtUnlocks[i];
            FighterManager.UnlockInfo.UnlockEntry[] entries = unlock.unlockEntries;

            for (int j = 0; j < entries.Length; j++)
            {
                FighterManager.UnlockInfo.UnlockEntry entry = entries[j];
                // nextMetal is the metaLevel of the following UnlockInfo, or this one's own level
                // for the last; sorted levels 10, 20, 20 give 20, 20, 20, and all entries of one
                // UnlockInfo share the value.
                int nextMetal = srtUnlocks[i].metaLevel;
                if ((i + 1) < srtUnlocks.Length)
                {
                    nextMetal = srtUnlocks[i + 1].metaLevel;
                }
                UIFighterUnlockItemComponent go = null;
                // RankUp entries use the RankUpUnlock prefab and every other type uses
                // ContentUnlock; both are parented to BaseParent keeping their world position.
                if (entry.unlockType == UnlockTypes.RankUp)
                {
                    go = Instantiate(RankUpUnlock, BaseParent, true);
                }
                else
                {
                    go = Instantiate(ContentUnlock, BaseParent, true);
                }
                go.gameObject.SetActive(true);
                go.Init(this);
                go.ConfigureComponent(unlock.metaLevel, entry.unlockType, entry.value, fighter, nextMetal);
                SliderElements.Add(go.gameObject);
            }
        }

        // The final rank base is created after all unlock items, and only when its prefab is
        // assigned. It is tracked in SliderElements so the next rebuild destroys it too.
        if (FinalRankBase != null)
        {
            UIFighterFinalBaseRank clone = Instantiate(FinalRankBase, BaseParent);
            SliderElements.Add(clone.gameObject);
            clone.SetSprite(FighterManager.Instance.GetClassSprite(fighter.type));
            clone.gameObject.SetActive(true);
        }
    }

    private void SetRankBases()
    {
        int active = fighter.initialRank;

        if (InitialRankImageType != null)
        {
            InitialRankImageType.overrideSprite = FighterManager.Instance.GetClassSprite(fighter.type);
        }

        if (InitialRankText != null)
        {
            // initialRank is zero-based, so rank 0 is displayed as 1.
            InitialRankText.text = (active + 1).ToString();
        }
    }

    private void CreateFightersAndFillThumbnails()
    {
        // Hidden up front so the non-hero path leaves the hero thumbnail off.
        thumbnailComponentHero.gameObject.SetActive(false);

        if (fighter.type == FighterTypes.HERO)
        {
            // Heroes show only the dedicated hero thumbnail at metaLevel initialRank * 10, and
            // every regular thumbnail is hidden.
            thumbnailComponentHero.ConfigureHero(fighter.initialRank * 10, fighter);
            thumbnailComponentHero.gameObject.SetActive(true);

            if (thumbnailsComponents == null)
            {
                return;
            }

            for (int idxThumB = 0; idxThumB < thumbnailsComponents.Count; idxThumB++)
            {
                thumbnailsComponents[idxThumB].gameObject.SetActive(false);
            }
            return;
        }

        if (thumbnailsComponents == null || thumbnailsComponents.Count <= 0)
        {
            return;
        }

		int idxThumb = 0;

		// Slot 0 previews the starting metaLevel. Each ArmorPart entry in the non-hero rank table
		// then fills the next slot in table order, so the list needs one slot plus one per
		// ArmorPart entry.
		thumbnailsComponents[idxThumb].ConfigureComponent(fighter.initialRank * 10, fighter);
		thumbnailsComponents[idxThumb].gameObject.SetActive(true);

        // Unlike the item list, this reads the rank table unsorted and without common unlocks or
        // rank-up steps.
        UnlocksTableSO rankTable = FighterManager.Instance.GetUnlocksTable(fighter.initialRank, false);

        for (int i = 0; i < rankTable.unlocks.Length; i++)
        {
            FighterManager.UnlockInfo unlock = rankTable.unlocks[i];
            FighterManager.UnlockInfo.UnlockEntry[] entries = unlock.unlockEntries;

            foreach (FighterManager.UnlockInfo.UnlockEntry entry in entries)
            {
                if (entry.unlockType == UnlockTypes.ArmorPart)
                {
                    idxThumb++;
                    thumbnailsComponents[idxThumb].ConfigureComponent(unlock.metaLevel, fighter);
                    thumbnailsComponents[idxThumb].gameObject.SetActive(true);
                }
            }
        }
    }

    protected FighterManager.UnlockInfo CreateUnlockInfoForRankUp(int metalevel)
    {
        FighterManager.UnlockInfo ui = new FighterManager.UnlockInfo();
        List<FighterManager.UnlockInfo.UnlockEntry> uies = new List<FighterManager.UnlockInfo.UnlockEntry>();
        FighterManager.UnlockInfo.UnlockEntry entry = new FighterManager.UnlockInfo.UnlockEntry();
        // The value is the rank reached by integer division; for example, metalevel 30 gives 3.
        entry.value = metalevel / 10;
        entry.unlockType = UnlockTypes.RankUp;
        uies.Add(entry);

        ui.metaLevel = metalevel;
        ui.unlockEntries = uies.ToArray();

        return ui;
    }

    protected FighterManager.UnlockInfo[] RemoveUnlockByInitialRank(FighterManager.UnlockInfo[] unlocks, int initialRank)
    {
        List<FighterManager.UnlockInfo> uis = new List<FighterManager.UnlockInfo>();
        // Unlocks exactly at the threshold are kept, and the surviving unlocks keep their relative
        // order.
        int initRank = initialRank * 10;
        for (int idx = 0; idx < unlocks.Length; idx++)
        {
            if (unlocks[idx].metaLevel < initRank)
            {
                continue;
            }
            uis.Add(unlocks[idx]);
        }

        return uis.ToArray();
    }

    protected FighterManager.UnlockInfo[] AddCommonUnlockToTable(FighterManager.UnlockInfo[] unlocks, FighterManager.UnlockInfo[] commonUnlocks)
    {
        List<FighterManager.UnlockInfo> ui = new List<FighterManager.UnlockInfo>();
        // Rank-table unlocks come first and common ones after; OrderUnlockByMetalevel later
        // restores metaLevel order.
        ui.AddRange(unlocks);
        ui.AddRange(commonUnlocks);
        return ui.ToArray();
    }

    protected FighterManager.UnlockInfo[] AddRankUpToUnlocksTable(FighterManager.UnlockInfo[] unlocks)
    {
        List<FighterManager.UnlockInfo> ui = new List<FighterManager.UnlockInfo>();

        ui.AddRange(unlocks);
        // Adds a rank-up at every multiple of 10 above initialRank * 10, up to 40. Rank 0 gets 10
        // to 40, rank 1 gets 20 to 40, rank 3 gets only 40, and ranks outside 0 to 3 get none.
        switch (fighter.initialRank)
        {
            case 0:
                FighterManager.UnlockInfo level0 = CreateUnlockInfoForRankUp(10);
                ui.Add(level0);
                FighterManager.UnlockInfo level1 = CreateUnlockInfoForRankUp(20);
                ui.Add(level1);
                FighterManager.UnlockInfo level2 = CreateUnlockInfoForRankUp(30);
                ui.Add(level2);
                ui.Add(CreateUnlockInfoForRankUp(40));
                break;
            case 1:
                FighterManager.UnlockInfo level6 = CreateUnlockInfoForRankUp(20);
                ui.Add(level6);
                FighterManager.UnlockInfo level9 = CreateUnlockInfoForRankUp(30);
                ui.Add(level9);
                FighterManager.UnlockInfo level12 = CreateUnlockInfoForRankUp(40);
                ui.Add(level12);
                break;
            case 2:
                FighterManager.UnlockInfo level3 = CreateUnlockInfoForRankUp(30);
                ui.Add(level3);
                ui.Add(CreateUnlockInfoForRankUp(40));
                break;
            case 3:
                ui.Add(CreateUnlockInfoForRankUp(40));
                break;
            default:
                break;
        }

        return ui.ToArray();
    }

    protected FighterManager.UnlockInfo[] OrderUnlockByMetalevel(FighterManager.UnlockInfo[] unlock)
    {
        FighterManager.UnlockInfo[] ui = unlock;
        
        // Exchange sort. After pass i, slot i holds the lowest metaLevel among i to the end. If an
        // UnlockInfo whose first entry is RankUp shares that level, it takes the slot, so rank-ups
        // precede other unlocks at the same level. For example, [C20, R20, C10] becomes [C10, R20,
        // C20].
        for (int i = 0; i < ui.Length; i++)
        {
            for(int j = (i + 1); j < ui.Length; j++)
            {
                FighterManager.UnlockInfo prev = ui[i];
                int prevMetal = prev.metaLevel;
                FighterManager.UnlockInfo next = ui[j];
                int newMetal = next.metaLevel;
            
                if (newMetal < prevMetal)
                {
                    FighterManager.UnlockInfo tmp = prev;
                    ui[i] = ui[j];
                    ui[j] = tmp;
                }
                else if (newMetal == prevMetal && next.unlockEntries[0].unlockType == UnlockTypes.RankUp)
                {
                    FighterManager.UnlockInfo tmp = prev;
                    ui[i] = ui[j];
                    ui[j] = tmp;
                }
            }
        }

        // The input array itself is reordered and returned, so the caller's array ends up sorted.
        return ui;
    }

    public SkillsRevealController GetSkillsRevealController()
    {
        return m_skillsRevealController;
    }
}
