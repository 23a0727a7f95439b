/*
 * Runs a clean-up tutorial for when a color has more sculptor statues than the first Sculptor
 * allows. Init skips it if no Sculptor exists or no color is over the limit. Stage 1 focuses and
 * selects an over-limit statue and hooks the remove-statue button. After each removal a coroutine
 * waits a frame, then CheckStatues either repeats stage 1 or moves on to stage 2.
 */
using Reborn.TaskManaging;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial for sculptor menu
/// </summary>
public partial class NewSculptorTutorial : CityTutorial 
{
	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);
		List<Sculptor> _entities = null;
		if ((_entities = CityManager.Instance.GetEntitiesOfType<Sculptor>()) != null && _entities.Count > 0)
        {
			sculptorBuilding = _entities[0];
        }

        if(sculptorBuilding != null)
        {
            CheckStatues(true);
        }
        else
        {
            Skip();
        }
    }

    private void CheckStatues(bool isFirstCheck)
    {
        m_sculptorStatues = GetSomeListOfExceededStatues();

        // A null list means no color is over the limit. For example, with a limit of 3 and four
        // red statues, the first check starts the tutorial.
        if (m_sculptorStatues != null && m_sculptorStatues.Count > sculptorBuilding.GetMaxColorStatues())
        {
            if (isFirstCheck)
            {
                StartTutorial(false);
            }
            else
            {
                // If still over the limit, CurrentStage is unchanged, so stage 1 runs again with
                // the freshly fetched list.
                UpdateStages();
            }

        }
        else
        {
            if (isFirstCheck)
            {
                Skip();
            }
            else
            {
                // Once every color is within the limit, this moves to the closing dialog in stage
                // 2.
                CurrentStage++;
                UpdateStages();
            }
        }
    }

    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:
                ShowDialog(-1, true);
                break;
            case 1:

                RaiseEvent(1);
                CityManager.Instance.UnselectBuilding();
                // Index 0 exists because the list only gets here when its Count exceeds the limit.
                CameraBehaviour.Instance.GoTo(m_sculptorStatues[0].transform.position, 0.5f);

                CityManager.Instance.SelectBuildingManually(m_sculptorStatues[0]);
                CityHud.Instance.buildingSelectedButtons.UpdateButtonForRemoveStatue(m_sculptorStatues, () =>
                {
                    // The coroutine runs on Tutorial.Instance so the recount happens outside the
                    // button callback.
                    Tutorial.Instance.StartCoroutine(CheckStatuesAsync());
                });
                break;
            case 2:
                RaiseEvent(2);
                ShowDialog(-1, true);
                break;
            case 3:
                RaiseEvent(3);
                EndTutorialModule(false, true);
                break;
            default:
                break;
        }
    }

    IEnumerator CheckStatuesAsync()
    {
        // This defers the recount to the end of the frame, after the removal callback has
        // returned.
        yield return new WaitForEndOfFrame();
        CheckStatues(false);
    }

    List<SculptorStatue> GetSomeListOfExceededStatues()
    {
        // Colors are checked in enum order and the first over-limit list wins. If two colors
        // exceed the limit, fixing one makes the next check return the other, and stage 1 repeats.
        foreach(OrbManager.OrbColor color in (OrbManager.OrbColor[])System.Enum.GetValues(typeof(OrbManager.OrbColor)))
        {
            List<SculptorStatue> statues = CityManager.Instance.GetAllSculpturesOfType(color);
            if(statues.Count > sculptorBuilding.GetMaxColorStatues())
            {
                return statues;
            }
        }

        return null;
    }
}
