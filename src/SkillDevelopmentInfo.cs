/*
 * Fills one skill slot of a fighter development panel, chosen by unlockType, from the fighter's
 * active or passive skill keys. Initialize picks the key for the slot, loads the skill through
 * FighterManager and shows its icon, name, description and level. It also wires up three controls:
 * the level dropdown, which levels the skill; the clean button, which removes an id that failed to
 * load; and the select button, which opens the skills window. Close removes every listener on
 * those three controls, so it should run before Initialize is called again on the same row.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class SkillDevelopmentInfo : MonoBehaviour
{
    public UnlockTypes unlockType;
    public Image skillIcon;
    public Text nameLabel;
    public Text descriptionLabel;
    public Dropdown levelDropdown;
    public Button selectSkillButton;
    public Button cleanSkill;
    private bool canSelect;

    public void Initialize(FighterData _fighter, FighterDeveloperWindow _developerWindow, bool _canSelect = true)
    {
        gameObject.SetActive(true);
        this.canSelect = _canSelect;
        bool passive = false;
        string skillId = null;

        // Each array is sized to its collection's count, or zero when the collection is null; the
        // count checks below keep every index in range.
        string[] keys = new string[_fighter.activeSkills != null ? _fighter.activeSkills.Keys.Count : 0];
        string[] keysb = new string[_fighter.passiveSkills != null ? _fighter.passiveSkills.Keys.Count : 0];
        if (_fighter.activeSkills != null)
        {
            _fighter.activeSkills.Keys.CopyTo(keys, 0);
        }
        if (_fighter.passiveSkills != null)
        {
            _fighter.passiveSkills.Keys.CopyTo(keysb, 0);
        }

        // set the skill id properly to load
        if (unlockType == UnlockTypes.ActiveSkill1)
        {
            // Slot order follows the order in which the collection enumerates its keys. For
            // example, PassiveSkill2 with two passive keys takes keysb[1]; with only one key,
            // skillId stays null and the slot shows placeholder text.
            if (_fighter.activeSkills != null && _fighter.activeSkills.Count > 0)
            {
                skillId = keys[0];
            }
        }
        else if (unlockType == UnlockTypes.ActiveSkill2 && _fighter.activeSkills != null && _fighter.activeSkills.Count > 1)
        {
            if (_fighter.activeSkills != null && _fighter.activeSkills.Count > 1)
            {
                skillId = keys[1];
            }
        }
        else if (unlockType == UnlockTypes.PassiveSkill1)
        {
            if (_fighter.passiveSkills != null && _fighter.passiveSkills.Count > 0)
            {
                skillId = keysb[0];
            }
            // passive is set even when no key was found, so the select button still opens the
            // skills window in passive mode for an empty passive slot.
            passive = true;
        }
        else if (unlockType == UnlockTypes.PassiveSkill2)
        {
            if (_fighter.passiveSkills != null && _fighter.passiveSkills.Count > 1)
            {
                skillId = keysb[1];
            }
            passive = true;
        }
        else if (unlockType == UnlockTypes.PassiveSkill3)
        {
            if (_fighter.passiveSkills != null && _fighter.passiveSkills.Count > 2)
            {
                skillId = keysb[2];
            }
            passive = true;
        }

        SkillScriptableObject skill = null;
        int skillLevel = 0;
        if (string.IsNullOrEmpty(skillId))
        {
            skillIcon.sprite = null;
            // An empty slot shows the enum name instead, for example "PassiveSkill3" and
            // "PassiveSkill3 Description".
            nameLabel.text = unlockType.ToString();
            descriptionLabel.text = unlockType.ToString() + " Description";
            levelDropdown.value = 0;
        }
        else
        {
            skill = FighterManager.Instance.LoadSkill(skillId, passive);
            if (skill != null)
            {
                skillLevel = _fighter.GetSkillLevel(skillId, passive);
                skillIcon.sprite = skill.spriteIcon;
                nameLabel.text = RebornLocalization.Get(skill.nameKey);
                descriptionLabel.text = skill.GetLocalizedDescriptionWithValues(skillLevel);
                // The value is set before the listener is added, so showing the current level does
                // not itself trigger a level-up.
                levelDropdown.value = skillLevel;
                levelDropdown.onValueChanged.AddListener(value =>
                {
                    // The handler reads levelDropdown.value rather than its argument, then resets
                    // the developer window.
                    _fighter.LevelUpSkill(skillId, passive, levelDropdown.value);
                    FighterDeveloperWindow.Reset();
                });

                cleanSkill.gameObject.SetActive(false);
            }
            else
            {
                // The clean option is shown only when this row is selectable.
                if (canSelect)
                {
                    cleanSkill.gameObject.SetActive(true);
                }
                else
                {
                    cleanSkill.gameObject.SetActive(false);
                }

                nameLabel.text = "<color=red>ERROR LOADING SKILL: " + skillId + "</color>";
                cleanSkill.onClick.AddListener(() =>
                {
                    // The id is removed from both the active and passive sets, then the window is
                    // reopened with its current fighter and menu to rebuild the rows.
                    _fighter.RemoveSkill(skillId, passive);
                    _fighter.RemoveSkill(skillId, !passive);
                    _developerWindow.Close();
                    _developerWindow.Open(_developerWindow.MyFighterData, _developerWindow.MyDeveloperMenu);
                });
            }
        }

        // When the slot is empty or loading failed, skill is null and skillLevel is 0, and both
        // are passed to the skills window as they are.
        if (canSelect)
        {
            selectSkillButton.onClick.AddListener(() =>
            {
                _developerWindow.skillsWindow.Open(_fighter, skill, skillLevel, passive);
            });
        }
    }

    public void Close()
    {
        selectSkillButton.onClick.RemoveAllListeners();
        levelDropdown.onValueChanged.RemoveAllListeners();
        cleanSkill.onClick.RemoveAllListeners();
    }
}
