/*
 * Shows one advice dialog to a player who holds consumables but has not built the storehouse, then
 * ends. Init decides whether to start, and UpdateStages shows the dialog at stage 0 and ends the
 * module at stage 1.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Runtime.CompilerServices;

public partial class ConsumibleCollectedAdviceTutorial : CityTutorial
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        if (consumed)
            return;

        // The cast accepts a null result, which is the case that lets the tutorial start.
        cachedStoreHouse = (Storehouse)CityManager.Instance.FindBuilding(UniqueBuildingTypes.STOREHOUSE);
        if (CheckIfAnyConsumableAvailable())
        {
            if (cachedStoreHouse == null)
            {
                StartTutorial();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:
                // Intro dialog.
                GFFWindow.CloseAll(null);
                ShowDialog(0);
                break;

            case 1:
                EndTutorialModule();
                break;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected bool CheckIfAnyConsumableAvailable()
    {
        var result = false;
        List<ConsumableItemData> availableConsumables = null;

        availableConsumables = GameFSM.gameData.inventoryConsumable.GetAllItems();
        // Any item counts, boosters included, and an empty inventory gives false.
        if (availableConsumables.Count > 0)
        {
            result = true;
        }

        return result;
    }
}
