/*
 * Fills a fighter preview window, either for an unlockable gladiator group taken from an unlock
 * table or for a hero asset. Both Open overloads set the class icon, title, description, four stat
 * bars and best and worst stat, and both refill one shared skill list. Gladiator skills go into a
 * fixed set of reusable slot widgets, while hero skills are cloned from a template, and those
 * clones are kept in a list and destroyed on Close. The parameterless Open replays the last
 * gladiator preview from the stored table and group unless the last preview was a hero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreviewGladiatorWindow : GFFWindow
{
    /// <summary>
    /// Pairs the label and icon used for one highlighted stat, so the best and worst stat can each
    /// be wired in the inspector.
    /// </summary>
    [System.Serializable]
    public class StatInfo
    {
        public Text statDesc;
        public Image statImage;
    }

    [SerializeField] FighterStat lifeBar;
    [SerializeField] FighterStat speedBar;
    [SerializeField] FighterStat attackBar;
    [SerializeField] FighterStat defenseBar;

    [SerializeField] Image iconClass;

    [SerializeField] GameObject gladiatorSkills;
    /// <summary>
    /// Reused slot widgets that SetSkills fills in order, hiding any slot past the end of the skill
    /// list.
    /// </summary>
    [SerializeField] List<FighterDetailSkill> gladiatorSkillsTemplates;

    [SerializeField] GameObject heroSkills;
    /// <summary>
    /// Cloned once per hero skill by SetHeroSkills and left inactive itself afterwards.
    /// </summary>
    [SerializeField] FighterDetailSkill skillTemplateHero;

    [SerializeField] StatInfo bestStat;
    [SerializeField] StatInfo worstStat;

    [SerializeField] Text title;
    [SerializeField] Text infoText;
    [SerializeField] Text infoTextUnlock;
    [SerializeField] Text unlockText;
    [SerializeField] Text unlockTextRed;

    [SerializeField] GladiatorUnlockedUI gladiatorUnlockedUI;

    /// <summary>
    /// Shared buffer that each Open overload clears and refills, with active skills before passive
    /// ones.
    /// </summary>
    List<SkillScriptableObject> skills = new List<SkillScriptableObject>();
    /// <summary>
    /// Set by whichever overload ran last, so the parameterless Open knows whether to replay the
    /// gladiator preview.
    /// </summary>
    bool fightersIsAHero = false;

    /// <summary>
    /// Stored by the gladiator Open so that the parameterless Open can rebuild the same preview
    /// later.
    /// </summary>
    FighterTypeUnlockSO fighterUnlockTable;
    FighterTypeUnlockSO.UnlockGroupSerializableContent unlockGroupContent;

    /// <summary>
    /// Hero skill clones made by SetHeroSkills, destroyed and emptied in Close.
    /// </summary>
    List<GameObject> garbage = new List<GameObject>();

    public override void Open()
    {
        base.Open();

        // For a hero, only the base window opens, and the hero content already on screen stays as
        // it is.
        if (!fightersIsAHero)
        {
            // This overload calls base.Open again before it rebuilds the content.
            Open(fighterUnlockTable, unlockGroupContent);
        }
    }

    public void Open(FighterTypeUnlockSO _fighterUnlockTable, FighterTypeUnlockSO.UnlockGroupSerializableContent _unlockGroupContent)
    {
        base.Open();

        gladiatorSkills.SetActive(true);
        heroSkills.SetActive(false);

        fightersIsAHero = false;
        fighterUnlockTable = _fighterUnlockTable;
        unlockGroupContent = _unlockGroupContent;

        // The fighter type picks the class, and the class supplies the icon and the character info
        // lookup.
        FighterManager.GladiatorClass gladiatorClass = FighterManager.Instance.GetFighterClass(_unlockGroupContent.fighterType);
        iconClass.sprite = FighterManager.Instance.GetClassSprite(gladiatorClass.gladiatorType);

        EventTracker.Instance.UIInteraction("View", "Preview Gladiator", _unlockGroupContent.fighterType.ToString());

        var gladiatorPath = string.Empty;

        var charactersCount = _fighterUnlockTable.unlockContent.Length;

        // Linear scan in which the first entry whose unlock group matches gives the visual prefab
        // path, and that path picks the character info.
        for (int i = 0; i < charactersCount; i++)
        {
            var isMatch = _fighterUnlockTable.unlockContent[i].unlockGroup == _unlockGroupContent.unlockGroup;

            if (isMatch)
            {
                gladiatorPath = _fighterUnlockTable.unlockContent[i].visualPrefab;
                break;
            }
        }

        FighterManager.CharacterInfo characterInfo = gladiatorClass.GetCharacterInfo(gladiatorPath);

        skills.Clear();

        for (int i = 0; i < characterInfo.availableActiveSkills.Count; i++)
        {
            SkillScriptableObject activeSkill = FighterManager.Instance.LoadSkill(characterInfo.availableActiveSkills[i].ID);
            skills.Add(activeSkill);
        }

        for (int i = 0; i < characterInfo.availablePassiveSkills.Count; i++)
        {
            // The second argument marks passive skills, and adding them after the active ones
            // decides which slots they fill.
            SkillScriptableObject passiveSkill = FighterManager.Instance.LoadSkill(characterInfo.availablePassiveSkills[i].ID, true);
            skills.Add(passiveSkill);
        }

        SetSkills(skills);

        infoText.text = RebornLocalization.Get(characterInfo.descriptionKey);
        RebornLocalizationExt.ArabicFix(infoText);
        title.text = RebornLocalization.Get(_unlockGroupContent.unlockGroup.ToString());
        RebornLocalizationExt.ArabicFix(title);

        gladiatorUnlockedUI.Initialize(_fighterUnlockTable, _unlockGroupContent);

        lifeBar.SetData(_unlockGroupContent.previewLifeStat);
        speedBar.SetData(_unlockGroupContent.previewAgility);
        attackBar.SetData(_unlockGroupContent.previewOffensive);
        defenseBar.SetData(_unlockGroupContent.previewDefensive);

        bestStat.statImage.sprite = _unlockGroupContent.bestStatSprite;
        bestStat.statDesc.text = RebornLocalization.Get(_unlockGroupContent.bestStatKey);
        RebornLocalizationExt.ArabicFix(bestStat.statDesc);

        worstStat.statImage.sprite = _unlockGroupContent.worstStatSprite;
        worstStat.statDesc.text = RebornLocalization.Get(_unlockGroupContent.worstStatKey);
        RebornLocalizationExt.ArabicFix(worstStat.statDesc);

        infoText.text = RebornLocalization.Get(characterInfo.descriptionKey);
        RebornLocalizationExt.ArabicFix(infoText);
        infoTextUnlock.text = RebornLocalization.Get(characterInfo.descriptionKey);
        RebornLocalizationExt.ArabicFix(infoTextUnlock);

        // When the group is unlocked, only the plain description shows and both unlock texts are
        // hidden.
        if(IsTypeUnlock(_fighterUnlockTable, _unlockGroupContent.unlockGroup))
        {
            infoText.gameObject.SetActive(true);
            unlockText.gameObject.SetActive(false);
            infoTextUnlock.gameObject.SetActive(false);

            unlockTextRed.gameObject.SetActive(false);
        }
        else
        {
            bool isHeroFigther = false;

            // These five groups count as hero fighters for layout: they keep the plain description
            // and add the unlock line, while other locked groups swap to the alternate description
            // and red unlock line.
            switch (_unlockGroupContent.unlockGroup)
            {
                case FighterTypeUnlockSO.UnlockGroup.SS_FEMALE:
                case FighterTypeUnlockSO.UnlockGroup.TH_FEMALE:
                case FighterTypeUnlockSO.UnlockGroup.TH_DUMB:
                case FighterTypeUnlockSO.UnlockGroup.DW_MALE:
                case FighterTypeUnlockSO.UnlockGroup.SP_FEMALE:
                    isHeroFigther = true;
                    break;
            }

            var minHqLevel = _fighterUnlockTable.RequiredHqLevel(_unlockGroupContent.unlockGroup);
            var minHqLevelString = minHqLevel.ToString();
            // Both unlock texts get the same string with [VALUE] replaced by the required HQ
            // level, so a required level of 5 puts "5" into the text.
            unlockText.text = RebornLocalization.GetAndReplace("UNLOCK_NEW_FIGHTER_CLASS_MIN_HQ", "[VALUE]", minHqLevelString);
            RebornLocalizationExt.ArabicFix(unlockText);
            unlockTextRed.text = RebornLocalization.GetAndReplace("UNLOCK_NEW_FIGHTER_CLASS_MIN_HQ", "[VALUE]", minHqLevelString);
            RebornLocalizationExt.ArabicFix(unlockTextRed);

            if (isHeroFigther)
            {
                infoText.gameObject.SetActive(true);
                unlockText.gameObject.SetActive(true);
                infoTextUnlock.gameObject.SetActive(false);
                unlockTextRed.gameObject.SetActive(false);
            }
            else
            {
                infoText.gameObject.SetActive(false);
                unlockText.gameObject.SetActive(false);
                infoTextUnlock.gameObject.SetActive(true);
                unlockTextRed.gameObject.SetActive(true);
            }
        }

        // Runs after the lock branches so a coming-soon group hides both unlock texts, whatever
        // was chosen above.
        if (_fighterUnlockTable.IsComingSoon(_unlockGroupContent.unlockGroup))
        {
            unlockText.gameObject.SetActive(false);
            unlockTextRed.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does not touch the stored table or group, and it sets the hero flag so the parameterless
    /// Open will not replay the gladiator.
    /// </summary>
    public void Open(HeroFigtherSO _hero)
    {
        base.Open();

        heroSkills.SetActive(true);
        gladiatorSkills.SetActive(false);

        fightersIsAHero = true;

        FighterManager.GladiatorClass gladiatorClass = FighterManager.Instance.GetFighterClass(FighterTypes.HERO);
        iconClass.sprite = FighterManager.Instance.GetClassSprite(gladiatorClass.gladiatorType);

        EventTracker.Instance.UIInteraction("View", "Preview Gladiator", FighterTypes.HERO.ToString());

        #region skills
        skills.Clear();

        // The preset supplies skill references, and only their IDs go to FighterManager to load
        // the skill assets.
        var pre = _hero.GetPreset();

        for (int i = 0; i < pre.activeSkills.Length; i++)
        {
            var skillNameId = pre.activeSkills[i].skill.ID();
            SkillScriptableObject activeSkill = FighterManager.Instance.LoadSkill(skillNameId);
            skills.Add(activeSkill);
        }

        for (int i = 0; i < pre.passiveSkills.Length; i++)
        {
            var skillNameId = pre.passiveSkills[i].skill.ID();
            SkillScriptableObject passiveSkill = FighterManager.Instance.LoadSkill(skillNameId, true);
            skills.Add(passiveSkill);
        }

        SetHeroSkills(skills);
        #endregion

        // A hero always shows the plain description and never the unlock texts, which are hidden
        // at the end.
        infoTextUnlock.gameObject.SetActive(false);
        infoText.gameObject.SetActive(true);

        infoText.text = RebornLocalization.Get(_hero.desc_key);
        RebornLocalizationExt.ArabicFix(infoText);
        title.text = RebornLocalization.Get(_hero.GetName());
        RebornLocalizationExt.ArabicFix(title);

        gladiatorUnlockedUI.Initialize(_hero);

        lifeBar.SetData(_hero.previewLifeStat);
        speedBar.SetData(_hero.previewAgility);
        attackBar.SetData(_hero.previewOffensive);

        defenseBar.SetData(_hero.previewDefensive);
        bestStat.statImage.sprite = _hero.bestStatSprite;
        bestStat.statDesc.text = RebornLocalization.Get(_hero.bestStatKey);
        RebornLocalizationExt.ArabicFix(bestStat.statDesc);
        worstStat.statImage.sprite = _hero.worstStatSprite;
        worstStat.statDesc.text = RebornLocalization.Get(_hero.worstStatKey);
        RebornLocalizationExt.ArabicFix(worstStat.statDesc);

        unlockText.gameObject.SetActive(false);
        unlockTextRed.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the hero skill clones and empties the list so the next hero Open starts with no
    /// leftover entries, then asks Unity to release assets that are no longer referenced.
    /// </summary>
    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        gladiatorUnlockedUI.Close();

        for (int i = 0; i < garbage.Count; i++)
        {
            Destroy(garbage[i]);
        }

        garbage.Clear();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Counts as unlocked when the HQ level reaches the required level, otherwise it falls back to
    /// the in-app unlock flag. For example, with a required level of 5, an HQ level of 5 returns
    /// true, while an HQ level of 4 returns the in-app flag.
    /// </summary>
    bool IsTypeUnlock(FighterTypeUnlockSO _fighterUnlockTable, FighterTypeUnlockSO.UnlockGroup _type)
    {
        var hqLevel = GameFSM.gameData.GetHqLevel();
        var minLevel = _fighterUnlockTable.RequiredHqLevel(_type);
        var isIAP = _fighterUnlockTable.IsUnlockByInApp(_type);

        if (minLevel <= hqLevel) return true;

        return isIAP;
    }

    public void SetHeroSkills(List<SkillScriptableObject> _list)
    {
        // The template is switched on only while cloning, because each clone copies its active
        // state, and it is switched off afterwards so the template itself stays hidden.
        skillTemplateHero.gameObject.SetActive(true);

        for (int i = 0; i < _list.Count; i++)
        {
            FighterDetailSkill skill = Instantiate(skillTemplateHero);
            // Reparenting keeps world values, so scale and position are reset afterwards to sit
            // the clone under the template's parent.
            skill.transform.SetParent(skillTemplateHero.transform.parent);
            skill.transform.localScale = Vector3.one;
            skill.transform.localPosition = Vector3.zero;
            skill.Initialize(_list[i], 3);

            // Kept here so Close can destroy the clone, since no other reference to it is held.
            garbage.Add(skill.gameObject);
        }

        skillTemplateHero.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slot i gets skill i and is shown, and the remaining slots are hidden. For example, 4 skills
    /// and 6 slots show slots 0 to 3 and hide slots 4 and 5.
    /// </summary>
    public void SetSkills(List<SkillScriptableObject> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            gladiatorSkillsTemplates[i].Initialize(_list[i], 3);
            gladiatorSkillsTemplates[i].gameObject.SetActive(true);
        }

        for (int i = _list.Count; i < gladiatorSkillsTemplates.Count; i++)
        {
            gladiatorSkillsTemplates[i].gameObject.SetActive(false);
        }
    }
}
