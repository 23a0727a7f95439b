/*
 * Fills a fighter evolution card in one of two ways. It shows rank and level text with a snapshot
 * of a posed fighter, or a hero's full-body art and name. ConfigureComponent renders the fighter
 * asynchronously, so the snapshot is taken later in the instantiation callback, not when the
 * method returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIFighterThumbnailEvolutionComponent : MonoBehaviour
{
    #region Public

    public void ConfigureComponent(int metaLevel, FighterData fighter)
    {
        SetRankAndLevel(metaLevel);
        CreateFightersAndFillThumbnails(fighter);
    }

    /// <summary>
    /// metaLevel is not used; only the hero image and name are set.
    /// </summary>
    public void ConfigureHero(int metaLevel, FighterData fighter)
    {
        CreateHeroThumbnail(fighter);
    }

    public void Close()
    {
        
    }
    #endregion


    #region Protected

    protected void SetRankAndLevel(int metaLevel)
    {
        if (RankText != null)
        {
            // rank and lvl are shown one higher, so a zero-based rank 0 reads as Rank 1.
            RankText.text = RebornLocalization.Get("_RANK") + " " + (FighterManager.Instance.GetLevelDataFromMetaLevel(metaLevel).rank + 1).ToString();
            RankText.ArabicFix();
        }
        if (LevelText != null)
        {
            LevelText.text = RebornLocalization.Get("_LEVEL") + " " + (FighterManager.Instance.GetLevelDataFromMetaLevel(metaLevel).lvl + 1).ToString();
            LevelText.ArabicFix();
        }
    }

    protected void CreateFightersAndFillThumbnails(FighterData fighter)
    {
        var customFighterData = fighter.CreateCopy();
        // The armor unlock for the pose index is applied to the object returned by CreateCopy, not
        // to the fighter passed in.
        customFighterData.AddOrUpgradeUnlock(UnlockTypes.ArmorPart, fighteLevelPoseIndex);

        // For fighter id "abc" and pose index 2 this gives "abc2Thumbnail" and the config
        // "GLADIATOR_EVOLUTION_STATE2".
        string id = fighter.id + fighteLevelPoseIndex.ToString() + "Thumbnail";
        string thumbnailConfigId = "GLADIATOR_EVOLUTION_STATE"+fighteLevelPoseIndex;

        FighterManager.Instance.InstantiateAsyncFighter(id, customFighterData, true, false, (_fighter, _fighterData) =>
        {
            FighterThumbnail.TakeSnapshot(id, _fighter, thumbnailConfigId, true);
        } , null, new FIGHTER_PREFABS[] {FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY});
    }

    protected void CreateHeroThumbnail(FighterData fighter)
    {
        List<HeroFigtherSO> heroes = FighterManager.Instance.heroesUnlocks.heroes;
        int heroIndex = 0;
        // The first hero whose data name matches the fighter's name is used; with no match the
        // image and text are left unchanged.
        while (heroIndex < heroes.Count)
        {
            if (heroes[heroIndex].GetFighterData().name == fighter.name)
            {
                Sprite hero = Resources.Load<Sprite>(heroes[heroIndex].fullBodyPath);
                heroThumbnail.sprite = hero;
                if (RankText != null)
                {
                    RankText.text = RebornLocalization.Get(fighter.name);
                    RankText.ArabicFix();
                }
                break;
            }
            heroIndex++;
        }
        
    }
    #endregion
}
