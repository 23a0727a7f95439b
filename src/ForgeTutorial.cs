using System;
using System.Collections.Generic;
using UnityEngine;
using Reborn.TaskManaging;


/// <summary>
/// Game Tutorial Forge Logic
/// </summary>
public partial class ForgeTutorial : CityTutorial
{
    // The base item for forge
    public EquipableItemData mainItem;

    // The items that will be forged
    public EquipableItemData[] secondaryItems;

    // Task containing data regarding the tutorial
    private Reborn.TaskManaging.Task<TaskTypes> task;

    /// <summary>
    /// This is true only while this tutorial waits for the level-up window to close before reacting
    /// to a finished building task.
    /// </summary>
    private bool levelUpWindowOpened = false;

    /// <summary>
    /// Inits the Forge Tutorial
    /// </summary>
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    { 
        base.Init(_savedData, _t);

        // A consumed tutorial subscribes to nothing. This keeps a finished tutorial from
        // restarting on later building completions or scene exits.
        if (!consumed)
        {
            // Get Forge Reference
            forge = CityManager.Instance.FindBuilding(UniqueBuildingTypes.FORGE);

            // If Forge Already Exists
            if (forge != null)
            {
                // If Forge Already Upgraded
                if (forge.IsUpgradeActive())
                {
                    // Subscribe To Task Complete Event
                    TaskManager<TaskTypes>.Instance.OnTaskComplete += OnBuildingComplete;
                }
                // Forge Is Not Upgraded
                else
                {
                    // Set Forge As Tutorial
                    forge.GetComponent<Forge>().isTutorial = true;

                    // Start This Tutorial
                    StartTutorial();
                }
            }
            else
            {
                // Subscribe To Task Complete Event
                TaskManager<TaskTypes>.Instance.OnTaskComplete += OnBuildingComplete;
            }

            // Subscribe To Game State On Scene Exit Event
            GameFSM.SceneExit += GameFSM_SceneExit;
        }
    }


    /// <summary>
    /// Starts the tutorial.
    /// </summary>
    public override void StartTutorial(bool _skipQueue = false)
    {
        // StartTutorial drops the scene-exit and task-complete listeners that Init may have
        // attached. This stops a later forge task from starting the tutorial a second time while
        // it is already running.
        base.StartTutorial(_skipQueue);

        // Remove Subscription To Game State On Scene Exit Event
        GameFSM.SceneExit -= GameFSM_SceneExit;

        // Remove Subscription To Task Manager On Task Complete Event
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnBuildingComplete;

        // Desactivate Hard Coins Button
        CityHud.Instance.addHardCoinsButton.interactable = false;
    }

    /// <summary>
    /// Handles Tutorial Module Stages
    /// </summary>
    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            // Stage 0 is also the target of OnCloseAllInItemInfoWindowInMainItemStep. Closing the
            // forge during main-item selection restarts the flow here, so this stage first
            // detaches the stage-5 close listener and closes every window.
            case 0:
                // Remove Subscription To Task Manager On Task Complete Event
                TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnBuildingComplete;

                // Remove Subscription To On Item Close
                CityHud.Instance.forgeWindow.OnClose -= OnCloseAllInItemInfoWindowInMainItemStep;

                // Close All Windows
                GFFWindow.CloseAll(null);

                // Show Dialog
                ShowDialog(0);
                break;

            case 1:
                // The stage stays open until the forge is selected. OnSelectedBuildingHandler then
                // detaches itself and resumes the tutorial.
                GameFSM.tutorialHelper.ShowArrow3D(forge.gameObject, this);
                forge.onSelectBuilding += OnSelectedBuildingHandler;
                break;

            // The upgrade button stays disabled until stage 21, so the forge cannot be upgraded in
            // the middle of the tutorial.
            case 2:
                // Disable Upgrade Button
                CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = false;

                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75f);

                // Subscribe To Forge Open
                CityHud.Instance.forgeWindow.OnOpen += OnOpenForgeWindow;
                break;

            case 4:
                // Show Forge Triggerer Dialog
                ShowDialog(1);
                break;

            case 5:
                // From here, closing the forge window before a main item is picked sends the
                // tutorial back to stage 0. Picking an item detaches that listener and moves on to
                // stage 7.
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeWindow.mainItemButton, this, 0f);
                // Disable Close All Button
                CityHud.Instance.forgeMainItemWindow.closeAllButton.interactable = false;
                // Deactivate Background
                CityHud.Instance.forgeMainItemWindow.DeActivateBackground();
                // Subscribe To On Click Main Item
                CityHud.Instance.forgeMainItemWindow.OnClickMainItem += OnSelectMainItem;
                // Subscribe to close all knowing that our item is NxG
                CityHud.Instance.forgeWindow.OnClose += OnCloseAllInItemInfoWindowInMainItemStep;
                break;

            case 7:
                // Show Dialog
                ShowDialog(2);
                break;

            // The close-all button and the background were locked in stage 5. They are restored
            // here because a main item has now been chosen.
            case 8:
                // Enable Close All Button
                CityHud.Instance.forgeMainItemWindow.closeAllButton.interactable = true;
                // Activate Background
                CityHud.Instance.forgeMainItemWindow.ActivateBackground();
                // Remove Subscription To Close All In Main Item Step
                CityHud.Instance.forgeWindow.OnClose -= OnCloseAllInItemInfoWindowInMainItemStep;
                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeWindow.forgedItem1Button, this, 0f);
                break;

            // Slots 0 to 3 are pointed at in order across stages 9 to 12, so the secondary item
            // window must hold at least four slots.
            case 9:
                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeSecondaryItemWindow.slots[0].GetComponent<GFFForgeSecondaryItem>().btn, this, 0f);
                break;

            // This listener lets the player skip straight to stage 13 when the weapon reaches its
            // top level before all four slots are filled. Stage 13 removes the listener on the
            // normal path, and the handler removes it on the early path.
            case 10:
                // Subscribe On Max Weapon Level Reached
                GFFForgeSecondaryItemsWindow.OnMaxWeaponLevelReached += GFFForgeSecondaryItemsWindow_OnMaxWeaponLevelReached;

                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeSecondaryItemWindow.slots[1].GetComponent<GFFForgeSecondaryItem>().btn, this, 0f);
                break;

            case 11:
                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeSecondaryItemWindow.slots[2].GetComponent<GFFForgeSecondaryItem>().btn, this, 0f);
                break;

            case 12:
                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeSecondaryItemWindow.slots[3].GetComponent<GFFForgeSecondaryItem>().btn, this, 0f);
                break;

            case 13:
                // Remove Subscription To On Max Weapon Level Reached
                GFFForgeSecondaryItemsWindow.OnMaxWeaponLevelReached -= GFFForgeSecondaryItemsWindow_OnMaxWeaponLevelReached;

                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeSecondaryItemWindow.bar.nextButton, this, 0f);

                // Subscribe Icon Show So We Show Dialog Only When Done
                CityHud.Instance.forgeWindow.forgedItems[0].icon.onShow += OnCloseSecondaryItemsWindow;
                // The dialog in stage 15 waits for the first forged item's icon to be shown, not
                // for a window to close. The handler's name describes when it is expected to fire,
                // not the event it listens to.
                break;

            case 14:
                // Show Arrow To Build First Item
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeSecondaryItemWindow.bar.nextButton, this, 0f);
                break;

            case 15:
                // Show Secondary Item Dialog
                ShowDialog(3);
                break;

            // The gold cost is always the first entry of costForForge. A second entry, when
            // present, holds the stone quantity, and the main item's rarity picks which
            // transmutation stone type it counts.
            case 16:
                {
                    // Get Selected Weapon State Data
                    var _itemState = CityHud.Instance.forgeWindow.selectSecondaryItemState;

                    // If State Cost For Forge Has More Than Gold
                    if (_itemState.costForForge.Length > 1)
                    {
                        // Get Main Item
                        EquipableItemData _mainItem = CityHud.Instance.forgeWindow.mainItemData;

                        // Get Item Prefab
                        EquipableItemPrefab _mainItemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_mainItem.objPath);

                        // Get Stone Cost
                        int _stoneCost = CityHud.Instance.forgeWindow.selectSecondaryItemState.costForForge[1].quantity;

                        // Based On Rarity
                        switch (_mainItemPrefab.GetRarity())
                        {
                            // R1 needs only gold even when a stone cost is listed. A rarity not
                            // covered by these cases adds no needed resources at all.
                            case Rarity.R1:
                                // Needed Resources
                                AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, CityHud.Instance.forgeWindow.selectSecondaryItemState.costForForge[0].quantity));
                                break;

                            case Rarity.R2:
                                // Needed Resources
                                AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, CityHud.Instance.forgeWindow.selectSecondaryItemState.costForForge[0].quantity),
                                                   new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R2, _stoneCost));
                                break;

                            case Rarity.R3:
                                // Needed Resources
                                AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, CityHud.Instance.forgeWindow.selectSecondaryItemState.costForForge[0].quantity),
                                                   new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R3, _stoneCost));   
                            break;

                            case Rarity.R4:
                                // Needed Resources
                                AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, CityHud.Instance.forgeWindow.selectSecondaryItemState.costForForge[0].quantity),
                                                   new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R4, _stoneCost));
                                break;

                            case Rarity.R5:
                                // Needed Resources
                                AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, CityHud.Instance.forgeWindow.selectSecondaryItemState.costForForge[0].quantity),
                                                   new GFFResourcesCollection(ResourceTypes.FORGE_TRANSMUTATION_STONE_R5, _stoneCost));
                                break;
                        }
                    }
                    else
                    {
                        // Needed Resources
                        AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, CityHud.Instance.forgeWindow.selectSecondaryItemState.costForForge[0].quantity));
                    }
                    // Activate All Other Respective Weapons
                    ActivateWeapons();

                    // Raise Event To Continue Elsewhere
                    RaiseEvent(16);
                }
                // Stage 16 does not advance by itself. RaiseEvent(16) hands control to whatever
                // listens for that event.
                break;

            // The forge is put back into tutorial mode before the forge button is clicked.
            // OnItemClose later clears this flag once the forged item's detail window is closed.
            case 17:
                // Set Forge As Tutorial
                forge.GetComponent<Forge>().isTutorial = true;

                // Show Arrow
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.forgeWindow.forgeButton.buyButton, this, 0f);

                // Subscribe To Item Close
                CityHud.Instance.itemDetailInfoWindow.OnCloseItemWindow += OnItemClose;

                // Subscribe To On Close Forge Window
                CityHud.Instance.forgeWindow.OnClose += OnCloseForgeWindowWhenFinish;
                break;

            // The forge window leaves tutorial mode here. Its close now leads to stage 21, which
            // ends the module.
            case 19:
                // Unset Forge Window As Tutorial
                CityHud.Instance.forgeWindow.isTutorial = false;

                // Subscribe To On Close Forge Window
                CityHud.Instance.forgeWindow.OnClose += OnCloseForgeWindowWhenFinish;
                break;

            // Stage 21 re-enables the upgrade button that stage 2 disabled. StartTutorial disabled
            // the hard coins button, which OnCloseForgeWindowWhenFinish re-enabled just before
            // this stage.
            case 21:
                // Enable Upgrade Button
                CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = true;

                // End Tutorial
                EndTutorialModule(false, true, new Type[0]);
                break;
        }
    }

    /// <summary>
    /// Handles What Should Happen When Quitting The Scene State
    /// </summary>
    private void GameFSM_SceneExit()
    {
        // Check If Forge Exists
        if (forge != null)
        {
            // Remove Subscription To On Select Building
            forge.onSelectBuilding -= OnSelectedBuildingHandler;

        }
            // Remove Subscription To Task Manager On Task Complete Event
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnBuildingComplete;


        // CityHud may already be destroyed while the scene is exiting, so the HUD listeners are
        // removed only while it still exists.
        if (CityHud.Instance)
        {
            // Remove Subscription To On Item Close
            CityHud.Instance.itemDetailInfoWindow.OnCloseItemWindow -= OnItemClose;

            // Remove Subscription To Forge Open
            CityHud.Instance.forgeWindow.OnOpen -= OnOpenForgeWindow;

            // Remove Subscription To On Close Main Item Window
            CityHud.Instance.forgeMainItemWindow.OnClickMainItem -= OnSelectMainItem;

            // Remove Subscription To On Close Secondary Items Window
            CityHud.Instance.forgeSecondaryItemWindow.OnClose -= OnCloseSecondaryItemsWindow;
        }
        // Remove Subscription To Game State On Scene Exit Event
        GameFSM.SceneExit -= GameFSM_SceneExit;
    }

    /// <summary>
    /// Respond To Task Complete Message
    /// </summary>
    /// <param name="_task"></param>
    private void OnBuildingComplete(Reborn.TaskManaging.Task<TaskTypes> _task)
    {
        // Save Task
        task = _task;

        // If Level Up Window Is Open
        if (CityHud.Instance.levelUpWindow.IsOpened && !CityHud.Instance.levelUpWindow.IsClosing)
        {
            // The flag records that HandleLevelUpOnClosed was attached to the level-up window's
            // OnClose, so that handler knows to detach itself. Without it, the direct call from
            // the else branch would try to remove a subscription that was never added.
            levelUpWindowOpened = true;
            // Subscribe To Level Up Window On Closed
            CityHud.Instance.levelUpWindow.OnClose += HandleLevelUpOnClosed;
        }
        else
        {
            // When no level-up window is showing, or it is already closing, the task is handled at
            // once instead of waiting for a close event.
            HandleLevelUpOnClosed();
        }
    }


    /// <summary>
    /// This runs either directly from OnBuildingComplete or later from the level-up window's
    /// OnClose. It reads the task saved by OnBuildingComplete, so that handler must always store
    /// the task before this runs.
    /// </summary>
    private void HandleLevelUpOnClosed()
    {
        // Fetch Building
        Building _building = default(Building);

        // If Level Up Window Was Opened
        if (levelUpWindowOpened)
        {
            // Remove Level Up Window On Close Subscription
            CityHud.Instance.levelUpWindow.OnClose -= HandleLevelUpOnClosed;
        }

        // If The Complete Task Is From A Building
        if (task.type == TaskTypes.UPGRADE &&
            (_building = task.GetTarget() as Building) != null)
        {
            // If Completed Building Is The Forge
            if (_building.GetOriginalPrefabName() == "Forge")
            {
                // Get Forge Reference
                forge = CityManager.Instance.FindBuilding(UniqueBuildingTypes.FORGE);

                // Start Tutorial
                StartTutorial();
            }
        }
    }


    /// <summary>
    /// Method Handling Max Weapon Level
    /// </summary>
    private void GFFForgeSecondaryItemsWindow_OnMaxWeaponLevelReached()
    {
        // Remove Subscription
        GFFForgeSecondaryItemsWindow.OnMaxWeaponLevelReached -= GFFForgeSecondaryItemsWindow_OnMaxWeaponLevelReached;

        // End Arrow And Resume Stage
        GameFSM.tutorialHelper.EndArrowAndResume(null, true);

        // Go To Stage
        GoToStage(13);
    }

    /// <summary>
    /// Method called when the forge building is released to force upgrade
    /// </summary>
    public void OnForgeBuildingComplete()
    {
        // Start Tutorial
        StartTutorial();
    }

    /// <summary>
    /// Method Called When Forge Window Is Opened
    /// </summary>
    public void OnOpenForgeWindow()
    {
        // Remove Subscription To On Open Forge Window
        CityHud.Instance.forgeWindow.OnOpen -= OnOpenForgeWindow;

        // Set Forge Window As Tutorial
        CityHud.Instance.forgeWindow.isTutorial = true;

        // Set Secondary Items For Tutorial
        CityHud.Instance.forgeWindow.tutorialSecondaryItems = secondaryItems;

        // Set Main Item For Tutorial
        CityHud.Instance.forgeWindow.tutorialMainItem = mainItem;

        // If No Weapon Can Be Forged Yet
        if (!CheckIfAnyWeaponCanForge())
        {
            // If The User Has Space In Armory
            if (CheckIfArmonyHasSpace())
            {
                // Get Weapon From Tutorial Item Set And Add To Armory
                GameFSM.gameData.armory.AddItem(mainItem);
            }
            else
            {
                // Use Tutorial Main Item On Forge Window
                CityHud.Instance.forgeWindow.useTutorialMainItem = true;
            }
        }

        // End Arrow And Resume Tutorial Stage
        GameFSM.tutorialHelper.EndArrowAndResume(null, true);

        // Go To Next Stage
        GoToStage(4);
    }

    /// <summary>
    /// Handles Selection Of Forge Building
    /// </summary>
    /// <param name="_isSeleceted"></param>
    public void OnSelectedBuildingHandler(Building _source, bool _isSeleceted)
    {
        // Remove Subscription To On Select Building
        forge.onSelectBuilding -= OnSelectedBuildingHandler;

        // End Arrow And Close Dialog
        GameFSM.tutorialHelper.EndArrowAndResume(this);
    }

    /// <summary>
    /// Check If Any Weapon Can Be Forged As Main Item
    /// </summary>
    /// <returns></returns>
    public bool CheckIfAnyWeaponCanForge()
    {
        // Item List To Cointain All Items In Inventory
        List<EquipableItemData> _allItemsList = null;

        // Get All Items From Armory
        _allItemsList = GameFSM.gameData.armory.GetAllItems(false);

        // For Each Main Item
        foreach (var item in _allItemsList)
        {
            // Get Item Prefab
            EquipableItemPrefab itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);

            // If The Current Item From Armory Is Valid For Forging And Is Not A Scrap OR Forge Wildcard
            if (CityHud.Instance.forgeWindow.forgeBuilding.HasWeaponsToForgeAsMain(item) && itemPrefab.equipmentInfo.type != EquipableType.SCRAP && itemPrefab.equipmentInfo.type != EquipableType.FORGEWILDCARD)
            {
                // Has  Forged
                return true;
            }
        }
        // Has Not Forged
        return false;
    }

    /// <summary>
    /// Check If Armory Has Space For Main Item
    /// </summary>
    /// <returns></returns>
    public bool CheckIfArmonyHasSpace()
    {
        // Get Items From Armory
        Inventory<EquipableItemData> _armoryItems = GameFSM.gameData.armory;

        // If There`s Space For One More Item
        if (_armoryItems.HasEnoughSpace(SlotType.RightWeapon, 1))
        {
            // There`s Space
            return true;
        }
        // Needed More Space
        else
        {
            // There`s No Space
            return false;
        }
    }

    /// <summary>
    /// When Main Item Is Selected
    /// </summary>
    /// <param name="_source">Selected Item In Main Item Window</param>
    public void OnSelectMainItem(EquipableItemData _source)
    {
        // Remove Subscription To Close Window Of Secondary Items
        CityHud.Instance.forgeWindow.OnClose -= OnCloseAllInItemInfoWindowInMainItemStep;

        // Remove Subscription To On Main Item Clicked
        CityHud.Instance.forgeMainItemWindow.OnClickMainItem -= OnSelectMainItem;

        // Stages 5 and 7 have no fixed order here. Stage 7 is reached only through this handler,
        // after a main item is clicked.
        GoToStage(7);
    }

    /// <summary>
    /// Method To Subscribe In Forge Window On Close To know When is NxG Item
    /// </summary>
    public void OnCloseAllInItemInfoWindowInMainItemStep()
    {
        // Remove Subscription To Window CloseAll
        CityHud.Instance.forgeWindow.OnClose -= OnCloseAllInItemInfoWindowInMainItemStep;

        // Remove Subscription To On Main Item Clicked
        CityHud.Instance.forgeMainItemWindow.OnClickMainItem -= OnSelectMainItem;

        // Go To Stage
        GoToStage(0);
    }

    /// <summary>
    /// Respond To On Close Secondary Items Window
    /// </summary>
    public void OnCloseSecondaryItemsWindow()
    {
        // Stop Listening To Icon Shown Events
        CityHud.Instance.forgeWindow.forgedItems[0].icon.onShow -= OnCloseSecondaryItemsWindow;

        // Go To Stage
        GoToStage(15);
    }

    /// <summary>
    /// Respond To On Close Item Info Window
    /// </summary>
    /// <param name="_source"></param>
    public void OnItemClose(GameObject _source)
    {
        // Remove Subscription To On Item Close
        CityHud.Instance.itemDetailInfoWindow.OnCloseItemWindow -= OnItemClose;

        // Remove Subscription To On Close Forge Window
        CityHud.Instance.forgeWindow.OnClose -= OnCloseForgeWindowWhenFinish;

        // Unlock Forge
        forge.GetComponent<Forge>().isTutorial = false;

        // Go To Stage
        GoToStage(19);

        // Close Windows
        GFFWindow.CloseAll();
    }


    /// <summary>
    /// Stage 17 and stage 19 both attach this handler. It removes one subscription each time it
    /// runs.
    /// </summary>
    public void OnCloseForgeWindowWhenFinish()
    {
        // Remove Subscription To On Close Forge Window
        CityHud.Instance.forgeWindow.OnClose -= OnCloseForgeWindowWhenFinish;

        // Activate Hard Coins
        CityHud.Instance.addHardCoinsButton.interactable = true;

        GoToStage(21);
    }

    /// <summary>
    /// Stage 16 calls this method after the needed resources are set.
    /// </summary>
    public void ActivateWeapons()
    {
    }
}
