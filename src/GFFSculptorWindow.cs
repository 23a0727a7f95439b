/*
 * Builds the sculptor window's grid each time it opens. For each orb color except NONE, it clones
 * a row that shows the color's description and how many statues of that color exist against the
 * building's limit. Inside that row, for each orb size except NONE, it clones a statue button and
 * a shared orb count icon. Close destroys every clone and empties the lists, so the next Open
 * rebuilds from scratch. Clicking a statue checks for a running statue task and for the statue's
 * own rules before handing off to the deploy window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Reborn.TaskManaging;

public partial class GFFSculptorWindow : GFFWindow {
    protected override void Awake() {
        base.Awake();
        // The row template is only a source for clones and stays hidden outside Open.
        rowTemplate.gameObject.SetActive(false);
    }

    public void Open(Sculptor _sculptorBuilding) {
        base.Open();
        EventTracker.Instance.UIInteraction("View",base.name, "Window");
        sculptorBuilding = _sculptorBuilding;

        Array orbColorListTypes = Enum.GetValues(typeof(OrbManager.OrbColor));//array with orb types
        Array orbSizeListTypes = Enum.GetValues(typeof(OrbManager.OrbSize));

        // Instantiate copies the active state, so the templates are switched on before cloning and
        // off again after the loop.
        rowTemplate.gameObject.SetActive(true);
        orbPairTemplate.gameObject.SetActive(true);
        foreach (var orbColorType in orbColorListTypes) {
            OrbManager.OrbColor orbColor = (OrbManager.OrbColor)orbColorType;
            if (orbColor == OrbManager.OrbColor.NONE) {
                continue;
            }
            GFFSculptorRow newRowInfo = GameObject.Instantiate<GFFSculptorRow>(rowTemplate);
            // Passing false keeps the clone's local layout values instead of preserving its world
            // position under the new parent.
            newRowInfo.transform.SetParent(rowTemplate.transform.parent, false);
            instancedRows.Add(newRowInfo);

            string row = string.Format("{0}: {1}", OrbManager.GetLocalizedColor(orbColor), OrbManager.GetLoclaizedDescription(orbColor,true ));
            newRowInfo.rowTitleAndDesc.text = row;
            newRowInfo.rowTitleAndDesc.ArabicFix();

            // The same limit applies to every color; for example, 2 existing statues against a
            // limit of 2 shows 2/2 in the max-reached color.
            int maxStatuesOfThisColor = sculptorBuilding.GetMaxColorStatues();
            int statueOfThisColor = CityManager.Instance.GetAllSculpturesOfType(orbColor).Count;
            string rowCapacityN = string.Format("{0}/{1}", statueOfThisColor.ToString(), maxStatuesOfThisColor.ToString());
            newRowInfo.rowCapacity.text = rowCapacityN;

            newRowInfo.rowCapacity.color = statueOfThisColor >= maxStatuesOfThisColor ? m_colorMaxReached : m_colorMaxNotReached;


            // The arrow uses the SMALL variant's color to represent the whole row.
            Color aux = orbsDefinition.GetRgbColor(orbColor, OrbManager.OrbSize.SMALL);
            newRowInfo.arrow.color = aux;
            // Each row's own statue template is activated for cloning and hidden again after the
            // size loop.
            newRowInfo.statueTemplate.gameObject.SetActive(true);

            foreach (var orbSizeType in orbSizeListTypes) {
                OrbManager.OrbSize orbSize = (OrbManager.OrbSize)orbSizeType;
                if (orbSize == OrbManager.OrbSize.NONE) {
                    continue;
                }
                GFFSculptorStatueInfo statueInNewRow = GameObject.Instantiate<GFFSculptorStatueInfo>(newRowInfo.statueTemplate);
                statueInNewRow.transform.SetParent(newRowInfo.statueTemplate.transform.parent, false);
                newRowInfo.instancedStatuesInfo.Add(statueInNewRow);
                SculptorStatue statue = sculptorBuilding.GetStatue(orbColor, orbSize);
                statueInNewRow.Initialize(statue);
                statueInNewRow.OnClickEvent += new RebornButton.SourceDelegate(NewStatueInfo_OnClickEvent);

                // Orb icon pairs all share one parent, giving one count icon per color and size
                // pair across the window.
                GFFOrbIconPair _orbIconPair = GameObject.Instantiate<GFFOrbIconPair>(orbPairTemplate);
                _orbIconPair.transform.SetParent(orbPairTemplate.transform.parent, false);
                _orbIconPair.Set(orbColor, orbSize, OrbManager.Instance.GetOrbQuantity(orbColor, orbSize));
                orbIconPairs.Add(_orbIconPair);
            }
            newRowInfo.statueTemplate.gameObject.SetActive(false);
        }
        orbPairTemplate.gameObject.SetActive(false);
        rowTemplate.gameObject.SetActive(false);
    }

    public override void Close(bool _withAnimation = true) {
        base.Close(_withAnimation);
        // Statue buttons, rows and orb icons are destroyed and their lists cleared, so the next
        // Open starts with empty lists.
        for (int i = 0; i < instancedRows.Count; i++) {
            for (int j = 0; j < instancedRows[i].instancedStatuesInfo.Count; j++) {
                GameObject.Destroy(instancedRows[i].instancedStatuesInfo[j].gameObject);
            }
            instancedRows[i].instancedStatuesInfo.Clear();
            GameObject.Destroy(instancedRows[i].gameObject);
        }
        instancedRows.Clear();

        for(int i = 0; i < orbIconPairs.Count; i ++) {
            GameObject.Destroy(orbIconPairs[i].gameObject);

        }
        orbIconPairs.Clear();
    }

    private void NewStatueInfo_OnClickEvent(GameObject _source) {
        // Any active BUILDING_STATUE task blocks the click, so only one statue is built at a time.
        List<Task<TaskTypes>> tasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.BUILDING_STATUE);
        if ( tasks.Count > 0 ) {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("SCULPTOR_STATUE_TASK_IN_PROGRESS"),true);
        } else {        
            GFFSculptorStatueInfo statueInfo = _source.GetComponent<GFFSculptorStatueInfo>();
            string message = string.Empty;
            // The check is rerun at click time, and the message it returns is used as a
            // localization key for the error.
            bool couldCreateTask = statueInfo.Statue.statueTaskProperty.CanCreateTask(statueInfo.Statue, 0, out message);
            if ( couldCreateTask == false) {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(message), true);
            } else {
                // Closes without animation before opening the deploy window for this building and
                // statue.
                Close(false);
                CityHud.Instance.OpenDeployStatueWindow(sculptorBuilding, statueInfo.Statue);
            }
        }
    }
}
