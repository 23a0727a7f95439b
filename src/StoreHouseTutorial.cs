/*
 * Runs a scripted tutorial that teaches the storehouse and booster use once the storehouse exists
 * and no upgrade is in progress, or after its upgrade task completes. Init either starts at once
 * or subscribes to task completion; a completed upgrade of the storehouse starts it, deferred
 * until any open level-up window closes. StartTutorial grants a consumable item and drops the
 * completion listener. UpdateStages then walks five steps: dialog, arrow to the building, arrow to
 * the special button, dialog, arrow to the granted item's use button. Each step's event handler
 * unsubscribes itself before resuming.
 */
using UnityEngine;
using System.Collections.Generic;
using Reborn.TaskManaging;

public partial class StoreHouseTutorial : CityTutorial
{
	public int buildingConstructionTab;
	
	private Reborn.TaskManaging.Task<TaskTypes> task;
	private bool levelUpWindowOpened;
	
	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
        base.Init(_savedData, _t);
        
        if (consumed)
			return;
		
        // Removing the handler first keeps a repeated Init from registering it twice.
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnBuildingCompleted;
        cachedStoreHouse = (Storehouse)CityManager.Instance.FindBuilding(UniqueBuildingTypes.STOREHOUSE);
        if(cachedStoreHouse != null)
        {
            // While an upgrade runs, the tutorial waits for a task to complete instead of
            // starting.
            if(!cachedStoreHouse.IsUpgradeActive())
            {
                StartTutorial();
            }
            else
            {
                TaskManager<TaskTypes>.Instance.OnTaskComplete += OnBuildingCompleted;
            }
        }
        else
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete += OnBuildingCompleted;
        }
	}
	
	public override void StartTutorial(bool _skipQueue = false)
	{
		base.StartTutorial(_skipQueue);
        // The granted item is what stage 4 searches the storehouse slots for, by matching its
        // prefab path.
        GameFSM.gameData.AddConsumableItem(new ConsumableItemData(defaultItemPrefabIfEmpty.infoPrefabPath), true);
        cachedStoreHouse = (Storehouse)CityManager.Instance.FindBuilding(UniqueBuildingTypes.STOREHOUSE);
        // The tutorial has started, so later task completions must not start it again.
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnBuildingCompleted;
	}

	protected override void UpdateStages()
	{
		switch (CurrentStage)
		{
			case 0:
				// Upgrading is blocked for the whole tutorial and only re-enabled in stage 5.
				CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = false;
                GFFWindow.CloseAll();
				ShowDialog(0, true);
				break;
			
			case 1:
				CameraBehaviour.Instance.GoTo(cachedStoreHouse.transform.position, 0.5f);
                GameFSM.tutorialHelper.ShowArrow3D(cachedStoreHouse.gameObject, this, 2);
                
                // Any selection event on the storehouse advances the tutorial, because the handler
                // ignores the selected flag.
                cachedStoreHouse.onSelectBuilding += OnSelectedBuildingHandler;
				break;
                
            case 2:	
                GameFSM.tutorialHelper.exception = null;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75f);
                // Opening the storehouse window ends this arrow and resumes the tutorial.
                CityHud.Instance.storehouseWindow.OnStorehouseWindowOpen += HandleOpenWindows;
				break;
                
			case 3:
                ShowDialog(1, true);
				break;
                
			case 4:
				GFFSlotUI item = null;
				// Takes the first slot holding the item granted in StartTutorial.
				foreach(GFFSlotUI s in CityHud.Instance.storehouseWindow.slots)
				{
					if(s.GetComponent<GFFConsumableStorehouseSlotBase>().Item.objPath == defaultItemPrefabIfEmpty.infoPrefabPath)
					{
						item = s;
						break;
					}
				}
					
				GameFSM.tutorialHelper.ShowArrowUI(item.GetComponent<GFFConsumableStorehouseSlotBase>().useButton, this);
                
                // Activating any booster advances the tutorial to its final stage.
                BoosterManager.OnBoosterActive += HandleOnBoosterActive;
				break;
                
			case 5:
                CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = true;
                CityHud.Instance.storehouseWindow.Close(false);
				EndTutorialModule(false, true);
				break;
		}
	}

    /// <summary>
    /// Scans the consumable inventory and returns true on the first booster type found, or false
    /// for an empty inventory.
    /// </summary>
    protected bool CheckIfAnyBoosterAvailable()
    {
        bool isAnyAvailable = false;

        List<ConsumableItemData> items = null;
        items = GameFSM.gameData.inventoryConsumable.GetAllItems(false);

        foreach(ConsumableItemData item in items)
        {
            if(GFFConsumableItemManager.Instance.GetItemPrefabObjectData(item.objPath).GetConsumableItemDefinition().type == ConsumableType.BOOSTER)
            {
                isAnyAvailable = true;
                break;
            }
        }
        
        return isAnyAvailable;
    }

	void OnBuildingCompleted(Reborn.TaskManaging.Task<TaskTypes> _task)
	{
        // The task is stored because handling may be deferred until the level-up window closes.
        task = _task;
        
        // An open window that is not already closing defers handling to its OnClose event.
        if(CityHud.Instance.levelUpWindow.IsOpened && !CityHud.Instance.levelUpWindow.IsClosing)
        {
            levelUpWindowOpened = true;
            CityHud.Instance.levelUpWindow.OnClose += HandleLevelUpOnClosed;
            return;
        }
        
        HandleLevelUpOnClosed();
	}
    
    void HandleLevelUpOnClosed()
    {
        Building building;
        
        if(levelUpWindowOpened)
            CityHud.Instance.levelUpWindow.OnClose -= HandleLevelUpOnClosed;
        
        // Only an upgrade whose target's original prefab name is "Storehouse" starts the tutorial;
        // other tasks are ignored.
        if(task.type == TaskTypes.UPGRADE)
        {						
            building = task.GetTarget() as Building;
				
            if(building != null && building.GetOriginalPrefabName() == "Storehouse")
            {
                storehouse = (Storehouse)CityManager.Instance.FindBuilding(UniqueBuildingTypes.STOREHOUSE);
                StartTutorial();
            }
        }
    }

    protected void OnSelectedBuildingHandler(Building _source, bool _isSeleceted)
    {
        cachedStoreHouse.onSelectBuilding -= OnSelectedBuildingHandler;
        GameFSM.tutorialHelper.EndArrowAndResume(this);
    }
    
    protected void HandleOnBoosterActive(BoosterType type)
    {
        BoosterManager.OnBoosterActive -= HandleOnBoosterActive;
        GameFSM.tutorialHelper.EndArrowAndResume(this);
    }
    
    protected void HandleOpenWindows()
    {
        CityHud.Instance.storehouseWindow.OnStorehouseWindowOpen -= HandleOpenWindows;
        GameFSM.tutorialHelper.EndArrowAndResume(null, true);
    }
}
