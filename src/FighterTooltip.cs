/*
 * Builds the fighter tooltip from whichever source component sits on the target: a FighterNameInfo
 * or LifeBar in combat, or a FighterTooltipButton carrying its own data. Show fills the header and
 * clones hidden templates into one row per non-zero main stat and per visible skill, recording
 * each clone in garbage. ScaleAnimaitonEnded fills the weapon, helmet and utility slots once
 * scaling finishes, and HideAnimaitonEnded destroys the clones and closes the weapon slots. Both
 * rely on the fighterData field that Show leaves behind.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class FighterTooltip : GFFTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        // The base tooltip is shown before any lookup, so a null return below still follows a
        // completed base.Show.
        Tooltip tooltip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
        FighterNameInfo nameInfo = _target.GetComponent<FighterNameInfo>();
        // Sources are tried in the order FighterNameInfo, FighterTooltipButton, LifeBar; the two
        // combat sources take the stat bonus from the current match's enemy info.
        if (nameInfo != null)
        {
            fighterData = nameInfo.Fighter.Data;
            power = (int)nameInfo.Fighter.GetEnemyMissionPower();
            fighterStatBonus = CombatManager.Instance.MatchSnapshot.enemyInfo.fighterStatBonus;
            stats = nameInfo.Fighter.MyStats;
        }
        else
        {
            FighterTooltipButton fighterTooltipButton = _target.GetComponent<FighterTooltipButton>();

            if (fighterTooltipButton != null)
            {
                fighterData = fighterTooltipButton.fighterData;
                power = fighterTooltipButton.power;
                fighterStatBonus = fighterTooltipButton.fighterStatBonus;
                stats = fighterTooltipButton.fighterStats;
            }
            else
            {
                LifeBar life = _target.GetComponent<LifeBar>();

                if (life != null)
                {
                    fighterData = life.Fighter.Data;
                    power = (int)life.Fighter.GetEnemyMissionPower();
                    fighterStatBonus = CombatManager.Instance.MatchSnapshot.enemyInfo.fighterStatBonus;
                    stats = life.Fighter.MyStats;
                }
            }
        }

        // When no source matched, fighterData keeps whatever an earlier Show stored, so this only
        // stops when the field holds no fighter.
        if (fighterData == null)
        {
            return null;
        }

    	classIcon.sprite = FighterManager.Instance.GetClassSprite(fighterData.type);

        int currentMetaLevel = 0;

        // AI fighters show metalevelReference when it is non-zero, while 0 falls back to
        // GetMetaLevel.
        if(fighterData.isAI)
        {
            currentMetaLevel = fighterData.metalevelReference == 0 ? fighterData.GetMetaLevel() : fighterData.metalevelReference;
        }
        else
        {
            currentMetaLevel = fighterData.GetMetaLevel();
        }

        rankAndLevel.text = FighterManager.Instance.GetReadableRankAndMetaLevel(currentMetaLevel);

        power = Mathf.RoundToInt(power);
        powerLabel.text = power.ToString();
        // Hero names are localization keys; other fighters' names are shown as stored.
        if (fighterData.type != FighterTypes.HERO)
        {
            nameLabel.text = fighterData.name;
        }
        else
        {
            nameLabel.text = RebornLocalization.Get(fighterData.name);
        }
        nameLabel.ArabicFix();

        var theStats = stats;

        // Stats are rebuilt with an Elo modifier of 1 when the fighter appears in the match's
        // enemy info and its m_eloModifier is not 1; otherwise the source stats are used.
        if (CombatManager.Instance != null)
        {
            FighterData combatData = CombatManager.Instance.MatchSnapshot.enemyInfo.GetFighter(fighterData.id);

            if (combatData != null && fighterData.m_eloModifier != 1)
            {
                // Working on a clone leaves the source stats untouched, and m_eloModifier is
                // forced to 1 only during InitializeFighterStats and then restored.
                theStats = stats.Clone();
                theStats.EloModifier = 1;
                var eloModifier = fighterData.m_eloModifier;
                fighterData.m_eloModifier = 1;

                Dictionary<StatType, float> bonus = CombatManager.Instance.MatchSnapshot.enemyInfo.fighterStatBonus;
                // Training is scaled against maxTraining in floating point, e.g. 30 of a maximum
                // of 60 gives 0.5.
                float training = (float)fighterData.training / FighterManager.Instance.maxTraining;
                FighterManager.Instance.InitializeFighterStats(theStats, fighterData, fighterData.GetMetaLevel(), bonus, training);
                fighterData.m_eloModifier = eloModifier;
            }

        }

        // The template is active only while cloning, so clones start active and the template
        // itself stays hidden.
        statDetailTemplate.gameObject.SetActive(true);

        FighterStatSO[] statList = mainStats;
        for (int i = 0; i < statList.Length; i++)
        {
            FighterStatSO stat = statList[i];

            FighterStats.StatEntry statEntry = theStats.GetStat(stat.statType);
            int statTotalValue = (int)statEntry.GetTotalValue();

            // The total is truncated before this check, so a stat totalling 0.7 becomes 0 and gets
            // no row.
            if (statTotalValue != 0)
            {
                StatDetail statDetail = Object.Instantiate(statDetailTemplate);
                statDetail.transform.SetParent(statDetailTemplate.transform.parent, false);
                statDetail.Initialize(stat.sprite, stat.statType, statTotalValue);
                statDetail.SetBonusIfAvailable(fighterStatBonus);

                garbage.Add(statDetail.gameObject);
            }
        }
        statDetailTemplate.gameObject.SetActive(false);

        skillInfoTemplate.gameObject.SetActive(true);

        int skillRows = 0;

        // An active skill whose asset fails to load has its clone destroyed and is not counted in
        // skillRows.
        foreach (var kvp in fighterData.activeSkills)
        {
            SkillInfo skillInfo = Object.Instantiate(skillInfoTemplate);
            skillInfo.transform.SetParent(skillInfoTemplate.transform.parent, false);

            int skillLevel = fighterData.GetSkillLevel(kvp.Key, false, false);
            
            // 从FighterManager加载真实的技能资源
            SkillScriptableObject skillSO = FighterManager.Instance.LoadSkill(kvp.Key);
            
            // 如果加载失败，跳过
            if (skillSO == null)
            {
                Destroy(skillInfo.gameObject);
                continue;
            }
            
            skillInfo.Initialize(skillSO, skillLevel);
            garbage.Add(skillInfo.gameObject);
            skillRows++;
        }
        // A passive skill gets a row only when its asset loads and is not flagged silently.
        foreach (var kvp in fighterData.passiveSkills)
        {
            PassiveSkillSO so = FighterManager.Instance.LoadSkill(kvp.Key, true) as PassiveSkillSO;
            if (so != null && !so.silently)
            {
                SkillInfo skillInfo = Object.Instantiate(skillInfoTemplate);
                skillInfo.transform.SetParent(skillInfoTemplate.transform.parent, false);

                int skillLevel = fighterData.GetSkillLevel(kvp.Key, true);

                skillInfo.Initialize(so, skillLevel);

                garbage.Add(skillInfo.gameObject);
                skillRows++;
            }
        }
        skillInfoTemplate.gameObject.SetActive(false);

        if (skillRows > 0)
        {
            skillsHeader.gameObject.SetActive(true);
            skillsContent.gameObject.SetActive(true);
        }
        else
        {
            skillsHeader.gameObject.SetActive(false);
            skillsContent.gameObject.SetActive(false);
        }

        // RIGHT_ONLY hides the left slot and LEFT_ONLY hides the right slot; any other type shows
        // both. ScaleAnimaitonEnded uses the same rule to decide which slots to fill.
        WeaponCatchingTypes weaponCatchingType = FighterManager.Instance.GetCatchingType(fighterData.type);

        if (weaponCatchingType == WeaponCatchingTypes.RIGHT_ONLY)
        {
            leftSlot.gameObject.SetActive(false);
        }
        else
        {
            leftSlot.gameObject.SetActive(true);
        }

        if (weaponCatchingType != WeaponCatchingTypes.LEFT_ONLY)
        {
            rightSlot.gameObject.SetActive(true);
        }
        else
        {
            rightSlot.gameObject.SetActive(false);
        }
        if (fighterData.type != FighterTypes.HERO)
        {
            equipementTitle.SetActive(true);
            equipementContent.SetActive(true);
        }
        else
        {
            equipementTitle.SetActive(false);
            equipementContent.SetActive(false);
        }
        return tooltip;
    }

    public override void Hide(bool _withAnimation)
    {
        base.Hide(_withAnimation);
    }

    /// <summary>
    /// After the hide animation every clone in garbage is destroyed and the list cleared, so the
    /// next Show starts from the templates alone.
    /// </summary>
    public override void HideAnimaitonEnded()
    {
        base.HideAnimaitonEnded();

        for (int i = 0; i < garbage.Count; i++)
        {
            Destroy(garbage[i]);
        }

        garbage.Clear();

        rightSlot.Close();
        leftSlot.Close();
    }

    /// <summary>
    /// Slots are filled only after scaling, using the fighterData kept from Show; weapon slots get
    /// unlock level 0 and are always marked unlocked.
    /// </summary>
    public override void ScaleAnimaitonEnded()
    {
        base.ScaleAnimaitonEnded();

        WeaponCatchingTypes weaponCatchingType = FighterManager.Instance.GetCatchingType(fighterData.type);

        if (weaponCatchingType != WeaponCatchingTypes.RIGHT_ONLY)
        {
            EquipableItemData leftItem = fighterData.GetItem(SlotType.LeftWeapon);
            leftSlot.Initialize(leftItem, 0, true);
        }

        if (weaponCatchingType != WeaponCatchingTypes.LEFT_ONLY)
        {
            EquipableItemData rightItem = fighterData.GetItem(SlotType.RightWeapon);
            rightSlot.Initialize(rightItem, 0, true);
        }

        int initialRank = fighterData.initialRank;
        // Unlock levels come from the fighter's initial rank, while the unlocked flag comes from
        // the fighter's own unlocks.
        int helmetUnlockLevel = FighterManager.Instance.GetUnlockLevel(initialRank, UnlockTypes.Helmet, 0);
        bool helmetUnlocked = fighterData.HasUnlock(UnlockTypes.Helmet, 0);
        EquipableItemData helmetItem = fighterData.GetItem(SlotType.Head);
        helmetSlot.Initialize(helmetItem, helmetUnlockLevel, helmetUnlocked);

        int util0UnlockLevel = FighterManager.Instance.GetUnlockLevel(initialRank, UnlockTypes.UtilSlot, 0);
        // A utility slot is unlocked when HasUnlock with -1 passes and the fighter's util unlock
        // level is at least the slot index, e.g. level 0 opens only the first slot and level 1
        // opens both.
        bool util0Unlocked = fighterData.HasUnlock(UnlockTypes.UtilSlot, -1) && !(fighterData.GetUnlockLevel(UnlockTypes.UtilSlot) < 0);
        EquipableItemData util0Item = fighterData.GetItem(SlotType.Utility1);
        util1Slot.Initialize(util0Item, util0UnlockLevel, util0Unlocked);

        int util1UnlockLevel = FighterManager.Instance.GetUnlockLevel(initialRank, UnlockTypes.UtilSlot, 1);
        bool util1Unlocked = fighterData.HasUnlock(UnlockTypes.UtilSlot, -1) && !(fighterData.GetUnlockLevel(UnlockTypes.UtilSlot) < 1);
        EquipableItemData util1Item = fighterData.GetItem(SlotType.Utility2);
        util2Slot.Initialize(util1Item, util1UnlockLevel, util1Unlocked);
    }
}
