/*
 * Opens a developer panel that lists the skills a fighter's character may use and applies the
 * chosen one to the fighter's data. Open loads either the active or the passive skill assets from
 * Resources and drops any whose name contains an underscore. It then keeps only skills whose ID
 * appears in the character's matching list from FighterManager and makes one row for each.
 * Clicking a row stores it as the pick; the select button replaces the current skill with that
 * pick at the current level, and the unselect button removes the current skill. Close has to run
 * before the next Open, because it clears the listeners and rows that Open adds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillSelectionDevelopmentWindow : MonoBehaviour
{
    public SkillSelectionDevelopmentRow skillRowTemplate;
    public Button selectButton;
    public Button unselectButton;
    public Button closeButton;
    /// <summary>
    /// Stays null until a row is clicked, and Open resets it so a pick from an earlier session is
    /// never applied.
    /// </summary>
    private SkillScriptableObject selectedSkill;
    /// <summary>
    /// Holds only the clones made by Open; Close destroys them and empties the list.
    /// </summary>
    private readonly List<SkillSelectionDevelopmentRow> createdRows = new List<SkillSelectionDevelopmentRow>();

    public void Open(FighterData _myFighter, SkillScriptableObject _currentSkill, int _currentSkillLevel, bool _passive)
    {
        gameObject.SetActive(true);
        selectedSkill = null;

        List<SkillScriptableObject> availableSkills = new List<SkillScriptableObject>();

        if (_passive)
        {
            availableSkills.AddRange(Resources.LoadAll<SkillScriptableObject>("Skills/Passive/"));
        }
        else
        {
            availableSkills.AddRange(Resources.LoadAll<SkillScriptableObject>("Skills/Active/"));
        }

        availableSkills.RemoveAll(x => x.name.Contains("_"));

        // The template is enabled so its clones start active, and it is hidden again once the rows
        // exist.
        skillRowTemplate.gameObject.SetActive(true);

        FighterManager.GladiatorClass currentClass = FighterManager.Instance.GetFighterClass(_myFighter.type);
        FighterManager.CharacterInfo ch = currentClass.GetCharacterInfo(_myFighter.visualPrefab);

        List<StaticLootItem> skillCollection;

        if (_passive)
        {
            skillCollection = ch.availablePassiveSkills;
        }
        else
        {
            skillCollection = ch.availableActiveSkills;
        }

        //aquí no mandem les skills q no són del personatge

        foreach (SkillScriptableObject auxSkill in availableSkills)
        {
            // A linear scan of the character's list; a skill whose ID is missing from it gets no
            // row.
            bool skillExist = false;
            foreach (StaticLootItem a in skillCollection)
            {
                if (a.ID == auxSkill.ID())
                {
                    skillExist = true;
                    break;
                }
            }

            if(!skillExist)
            {
                continue;
            }

            // Each row's click handler captures its own skill and row.
            SkillScriptableObject _sillAux = auxSkill;
            SkillSelectionDevelopmentRow newRow = GameObject.Instantiate(skillRowTemplate);
            newRow.transform.SetParent(skillRowTemplate.transform.parent, false);
            newRow.Initialize(_sillAux);
            createdRows.Add(newRow);

            newRow.button.onClick.AddListener(() =>
            {
                selectedSkill = _sillAux;
                newRow.Select();
            });
        }

        skillRowTemplate.gameObject.SetActive(false);

        selectButton.onClick.AddListener(() =>
        {
            // Select does nothing until a row has been clicked.
            if (selectedSkill == null)
            {
                return;
            }
            if (_currentSkill != null)
            {
                if (_myFighter.SkillExist(_currentSkill.ID(),_passive))
                {
                    _myFighter.RemoveSkill(_currentSkill.ID(),_passive);
                }
            }
            //mirar si hi ha un skill i treuel        
            //treure ref skill abans d'afegir l'altre per no doblegar-ho
            if (_myFighter.SkillExist(selectedSkill.ID(),_passive))
            {
                _myFighter.RemoveSkill(selectedSkill.ID(),_passive);
            }
            // Any existing copy of the chosen skill is removed first so it is never held twice;
            // the new skill takes the level of the skill being replaced.
            _myFighter.AddNewSkill(selectedSkill.ID(), _passive, _currentSkillLevel);
            Close();
            FighterDeveloperWindow.Reset();
        });

        unselectButton.onClick.AddListener(() =>
        {
            // With no current skill, unselect leaves the window open and changes nothing.
            if (_currentSkill != null)
            {
                if (_myFighter.SkillExist(_currentSkill.ID(),_passive))
                {
                    _myFighter.RemoveSkill(_currentSkill.ID(),_passive);
                }
                Close();
                FighterDeveloperWindow.Reset();
            }
        });

        closeButton.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public void Close()
    {
        // Open adds fresh listeners each time, so without this removal a later click would run
        // every earlier handler too.
        closeButton.onClick.RemoveAllListeners();
        selectButton.onClick.RemoveAllListeners();
        unselectButton.onClick.RemoveAllListeners();

        foreach (SkillSelectionDevelopmentRow r in createdRows)
        {
            r.button.onClick.RemoveAllListeners();
            Destroy(r.gameObject);
        }

        createdRows.Clear();

        gameObject.SetActive(false);

        // Frees assets loaded by LoadAll that nothing references after the rows are destroyed.
        Resources.UnloadUnusedAssets();
    }
}
