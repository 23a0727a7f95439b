/*
 * Tells the player to use their orbs when it is not consumed, they hold at least one orb, and no
 * sculptor has been built. Stage 0 closes open windows and shows dialog 0; stage 1 ends the
 * module.
 */
using System.Linq;
using UnityEngine;
using Reborn.TaskManaging;

/// <summary>
/// Tutorial to let the player know to go to engage the orbs.
/// </summary>
public partial class OrbsAdviceTutorial : CityTutorial
{
	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);
		if(!consumed)
        {
            // A null result, meaning no sculptor, is the only case that starts the tutorial.
            cachedSculptor = (Sculptor)CityManager.Instance.FindBuilding(UniqueBuildingTypes.SCULPTOR);
            if (CheckIfAnyOrbAvailable())
            {
                if (cachedSculptor == null)
                {
                    StartTutorial(false);
                }
            }
        }
    }

    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:
                GFFWindow.CloseAll();
                ShowDialog(0, true);
                break;
            case 1:
                EndTutorialModule(false, true);
                break;
        }
    }

    protected bool CheckIfAnyOrbAvailable()
    {
        // Any orb entry with a positive quantity counts, and an empty collection gives false.
        return GameFSM.gameData.orbs.Values.Any(quantity => quantity > 0);
    }
}
