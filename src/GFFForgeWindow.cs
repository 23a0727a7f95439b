/*
 * Runs an equipment forge window as a four-state machine: pick a main item, pick secondary items,
 * play the forge animation, then show the result. Open binds the building's Forge component and
 * enters main-item selection. Each state subscribes to slot buttons and CityHud sub-window events
 * in Enter and removes them in Exit. The states share data on the owning window: mainItemData,
 * secondaryItemsToForge, the forgedItems slots, forgeBuilding and oldItemLevel. Payment moves a
 * Hashtable payload into ForgeState, whose tween sequence ends in Forge. Forge applies the upgrade
 * and hands over to ForgeResultState, which returns to secondary selection with the same main
 * item.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Window to forge equipable items.
/// </summary>
public partial class GFFForgeWindow : GFFWindow
{
	/// <summary>
	/// Parameterless callback type for OnOpen.
	/// </summary>
	public delegate void OnOpenHandler();

	/// <summary>
	/// Raised by Open after forgeBuilding is assigned but before the state machine is reset to
	/// main-item selection.
	/// </summary>
	public event OnOpenHandler OnOpen;

	/// <summary>
	/// Initialize FSM states.
	/// </summary>
	protected override void Awake()
	{
		// The base setup runs first. The FSM is then created with this window as its owner, so
		// each state's Init can cast that owner back to GFFForgeWindow.
		base.Awake();

		// Initialize FSM.
		fsm = FSM.CreateFSM(this);
		// Registers the four serialized state instances. Every ChangeState call in this class
		// targets one of these same field instances.
		fsm.AddFSMState(selectMainItemState, selectSecondaryItemState, forgeState, forgeResultState);
	}

    public void Update()
    {
        // The window polls Space and forwards it only while the forge state is current.
        // ForgeState.Update checks the key again together with forgeSequenceStarted, so a press
        // starts the animation at most once per stay in that state.
        if (Input.GetKeyDown(KeyCode.Space) && fsm.GetCurrentState() == forgeState)
            forgeState.Update();
    }

    /// <summary>
    /// Sends the FSM back to main-item selection without calling Open again. forgeBuilding and the
    /// HUD resource filter therefore stay as the last Open set them.
    /// </summary>
    public void OpenFromBackButton()
    {
        // Leaving the current state runs its Exit, which removes that state's event handlers
        // before main selection subscribes its own.
        fsm.ChangeState(selectMainItemState);
    }

    /// <summary>
    /// Opens the forge window.
    /// </summary>
    public void Open(Building _building)
	{
		// Opens the window.
		base.Open();

        // The Forge component supplies item lists, levels, costs and the forge operation to every
        // state. Open must therefore run before any state queries forgeBuilding.
        forgeBuilding = _building.GetComponent<Forge>();

        //Initialize event.
        if (OnOpen != null) OnOpen();

		// Enter the state of selecting the main weapon.
		fsm.ChangeState(selectMainItemState);

		// Update HUD.
		CityHud.Instance.EnableSpecificResources(new ResourceTypes[] { ResourceTypes.GOLD, ResourceTypes.FORGESTONE });
    }

	/// <summary>
	/// Closes the forge window.
	/// </summary>
	/// <param name="_withAnimation">Whether the close animation should be played or not.</param>
	public override void Close(bool _withAnimation = true)
	{
		// Teardown order: base close, then empty and disable the slots, reset both sub-windows,
		// restore the HUD, and finally return the FSM to main selection so the next Open starts
		// from a clean first step.
		base.Close(_withAnimation);

		CleanForgedItems();
		DeactivateForgedItems();

		CityHud.Instance.forgeSecondaryItemWindow.CleanGrid();
		// Emptying the secondary window's selection list keeps items chosen in this session from
		// carrying into the next opening.
		CityHud.Instance.forgeSecondaryItemWindow.selectedItemsForged.Clear();
		CityHud.Instance.forgeMainItemWindow.CleanGrid();

		// Undoes the gold and forge-stone filter that Open applied to the HUD.
		CityHud.Instance.RestoreResources();

		fsm.ChangeState(selectMainItemState);
	}

	/// <summary>
	/// Deactivates all forged items
	/// </summary>
	public void DeactivateForgedItems()
	{
		// The loop follows forgedItems.Count to hide each slot's cross marker. The buttons, by
		// contrast, are four fixed fields that are always disabled.
		for(int i = 0;i < forgedItems.Count; i++)
            forgedItems[i].cross.gameObject.SetActive(false);
        forgedItem1Button.interactable = false;
        forgedItem2Button.interactable = false;
        forgedItem3Button.interactable = false;
        forgedItem4Button.interactable = false;
    }

	/// <summary>
	/// Clears all forged items.
	/// </summary>
	public void CleanForgedItems()
	{
		// Each slot's item is emptied and its content object hidden. The cross markers and button
		// interactability are left to DeactivateForgedItems and ActivateForgedItems.
		for (int i = 0; i < forgedItems.Count; i++)
		{
			forgedItems[i].CleanItem();
            forgedItems[i].content.SetActive(false);
        }
	}
	/// <summary>
	/// Blocks all buttons.
	/// </summary>
	public void BlockAllButtons()
	{
        // Every RebornButton found in the scene is made non-interactable and recorded in
        // cachedBtns, so RestoreButtons can re-enable exactly that set.
        RebornButton[] ListaDeBotones = UnityEngine.Object.FindObjectsOfType<RebornButton>();

        // The cache is created on first use. A second call before RestoreButtons appends the same
        // buttons again, and restoring still just sets each entry to interactable.
        if (cachedBtns == null)
            cachedBtns = new List<RebornButton>();

        RebornButton[] arrayAuxiliar = ListaDeBotones;

        for (int i = 0; i < arrayAuxiliar.Length; i++)
        {
            RebornButton miBoton = arrayAuxiliar[i];
            miBoton.interactable = false;
            cachedBtns.Add(miBoton);
        }
    }

	/// <summary>
	/// Restores all blocked buttons.
	/// </summary>
	public void RestoreButtons()
	{
        // Buttons destroyed since blocking compare equal to null through Unity's overloaded
        // operator and are skipped. Every other cached button becomes interactable, including ones
        // that were already disabled before BlockAllButtons ran.
        if (cachedBtns != null)
        {
            foreach (RebornButton btn in cachedBtns)
            {
                if (btn != null)
                    btn.interactable = true;
            }

            // Emptied so the next BlockAllButtons starts from a fresh list.
            cachedBtns.Clear();
        }
    }

    /// <summary>
    /// Main item selection state.
    /// </summary>
    [Serializable]
    public class SelectMainItemState : CommonForgeState
    {
        /// <summary>
        /// Called before entering the state.
        /// </summary>
        /// <param name="_parameters">Input parameters.</param>
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Both subscriptions added here are removed in Exit. The slot-button one is also
            // removed by OnMainItemClicked itself.
            myOwner.mainItemButton.OnClickEvent += OnMainItemClicked;
            CityHud.Instance.forgeMainItemWindow.OnClickMainItem += OnMainWindowItemClicked;
            SetInitAppearance();
        }

        /// <summary>
        /// Called after leaving the state.
        /// </summary>
        /// <param name="_nextState">The next state.</param>
        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
            CityHud.Instance.forgeMainItemWindow.OnClickMainItem -= OnMainWindowItemClicked;
            myOwner.mainItemButton.OnClickEvent -= OnMainItemClicked;
        }

        /// <summary>
        /// Sets the forge appearance
        /// </summary>
        public void SetInitAppearance()
        {
            myOwner.mainItemInfo.SetActive(true);
            myOwner.DeactivateForgedItems();
            myOwner.mainItemInfo.SetActive(false);

            myOwner.expBarGameObject.SetActive(false);
            myOwner.expBar.value = 0;
            myOwner.expGainedBar.value = 0;
            myOwner.currentExpNextLevelExp.text = "0/0";
            myOwner.maxLevelReach.gameObject.SetActive(false);
            // The forge button is given a zero-gold placeholder cost and wired to the secondary
            // state's OnForgeButtonClicked. It is toggled off until SetForgeInfo reinitializes it
            // with the real cost.
            myOwner.forgeButton.showWithZeroQuantity = false;
            myOwner.forgeButton.Initialize(new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.GOLD, 0) },
                                              0.0f,
                                              myOwner.selectSecondaryItemState.OnForgeButtonClicked,
                                              myOwner.forgeButtonLocalization, null);
            myOwner.forgeButton.Toggle(false);
            myOwner.forgeButton.gameObject.SetActive(true);
            myOwner.mainItem.CleanItem();
            myOwner.mainItemInfo.SetActive(false);
            myOwner.expToSum.gameObject.SetActive(false);
            myOwner.plusExpToSumTxt.SetActive(false);
            myOwner.initialMessage.SetActive(true);
            myOwner.selecSecondaryMessage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called when the main weapon button is clicked.
        /// </summary>
        /// <param name="_source">The clicked button.</param>
        public void OnMainItemClicked(GameObject _source)
        {
            // Collects the item held in each secondary slot, indexed like forgedItems, so the
            // main-item window receives the current slot contents.
            EquipableItemData[] items = new EquipableItemData[myOwner.forgedItems.Count];

            for (int i = 0; i < items.Length; i++)
            {
                items[i] = myOwner.forgedItems[i].Item;
            }
            // In the tutorial, with useTutorialMainItem set, the main window also receives
            // tutorialMainItem. Otherwise it gets the regular forge item list only.
            if (myOwner.isTutorial && myOwner.useTutorialMainItem)
            {
                CityHud.Instance.forgeMainItemWindow.Open(myOwner.forgeBuilding.GetItemListForForgeItems(true), myOwner, items, myOwner.forgeBuilding.GetAllFighters(), myOwner.tutorialMainItem);
            }
            else {
                CityHud.Instance.forgeMainItemWindow.Open(myOwner.forgeBuilding.GetItemListForForgeItems(true), myOwner, items, myOwner.forgeBuilding.GetAllFighters());
            }
            // The handler removes itself after opening the window, so further slot clicks do
            // nothing until Enter subscribes it again.
            myOwner.mainItemButton.OnClickEvent -= OnMainItemClicked;
        }


        /// <summary>
        /// Called when an item from the main window is selected.
        /// </summary>
        /// <param name="_itemData"></param>
        public void OnMainWindowItemClicked(EquipableItemData _itemData)
        {
            // The selected item travels under the "itemData" key, the only key
            // SelectSecondaryItemsState.Enter reads.
            ChangeState(myOwner.selectSecondaryItemState, new Hashtable { { "itemData", _itemData } });
        }
    }

    /// <summary>
    /// Secondary weapons selection state.
    /// </summary>
    [Serializable]
    public partial class SelectSecondaryItemsState : CommonForgeState
    {
        /// <summary>
        /// Called before entering the state.
        /// </summary>
        /// <param name="_parameters">Input parameters.</param>
        public override void Enter(Hashtable _parameters)
        {
            EquipableItemData mainItemDataT;

            base.Enter(_parameters);

            // Without "itemData" the state is entered but nothing is subscribed and the display is
            // left as it was.
            if (!_parameters.ContainsKey("itemData"))
                return;
            mainItemDataT = (EquipableItemData)_parameters["itemData"];

            myOwner.mainItemButton.OnClickEvent += OnMainItemClicked;
            // Each window handler is removed before it is added. OnMainWindowItemClicked calls
            // Enter again directly, and this keeps exactly one subscription per event.
            CityHud.Instance.forgeMainItemWindow.OnClickMainItem -= OnMainWindowItemClicked;
            CityHud.Instance.forgeMainItemWindow.OnClickMainItem += OnMainWindowItemClicked;
            CityHud.Instance.forgeSecondaryItemWindow.OnClickBackInForgedWindow -= OnForgedItemWindowClicked;
            CityHud.Instance.forgeSecondaryItemWindow.OnClickBackInForgedWindow += OnForgedItemWindowClicked;

            // The slot displays the item, and the owner's mainItemData becomes the source for
            // every level and cost query that follows.
            myOwner.mainItem.Initialize(mainItemDataT);
            myOwner.mainItemData = mainItemDataT;

            // If the weapon is already at its maximum level, the max-level layout is shown with
            // disabled slots. Otherwise the layout depends on whether secondaryItemsToForge still
            // holds a selection, for example when coming back from ForgeResultState.
            if (myOwner.forgeBuilding.GetLevelFromWeapon(myOwner.mainItemData) == myOwner.forgeBuilding.GetMaxLevelFromWeapon(myOwner.mainItemData))
            {
                SetMaxLevelState();
                myOwner.DeactivateForgedItems();
            }
            else
            {
                if (myOwner.secondaryItemsToForge.Count == 0)
                {
                    SetInitState();
                    SetMainItemInfo();

                }
                else {
                    SetForgeInfo(myOwner.secondaryItemsToForge);
                    myOwner.selecSecondaryMessage.gameObject.SetActive(false);
                }
                // On the non-max path the slot buttons are enabled, and they are reset and rewired
                // if there is no selection.
                ActivateForgedItems();
            }
        }

        /// <summary>
        /// Called after leaving the state.
        /// </summary>
        /// <param name="_nextState">The next state.</param>
        public override void Exit(FSM.FSMState _nextState)
        {
            // Removes every handler this state may have added, whether in Enter,
            // ActivateForgedItems or OnForgedItemWindowClicked. Removing a handler that isn't
            // subscribed has no effect in C#. Both sub-window grids are then emptied.
            base.Exit(_nextState);

            CityHud.Instance.forgeMainItemWindow.OnClickMainItem -= OnMainWindowItemClicked;
            myOwner.forgedItem1Button.OnClickEvent -= OnForgedItemClicked;
            myOwner.forgedItem2Button.OnClickEvent -= OnForgedItemClicked;
            myOwner.forgedItem3Button.OnClickEvent -= OnForgedItemClicked;
            myOwner.forgedItem4Button.OnClickEvent -= OnForgedItemClicked;
            myOwner.mainItemButton.OnClickEvent -= OnMainItemClicked;
            CityHud.Instance.forgeSecondaryItemWindow.OnClickBackInForgedWindow -= OnForgedItemWindowClicked;
            CityHud.Instance.forgeSecondaryItemWindow.CleanGrid();
            CityHud.Instance.forgeMainItemWindow.CleanGrid();
        }

        /// <summary>
        /// Called when the main weapon button is clicked.
        /// </summary>
        /// <param name="_source">The clicked button.</param>
        public void OnMainItemClicked(GameObject _source)
        {
            // Same slot snapshot as in main selection, but the tutorial main item is never offered
            // from this state.
            EquipableItemData[] items = new EquipableItemData[myOwner.forgedItems.Count];

            for (int i = 0; i < items.Length; i++)
            {
                items[i] = myOwner.forgedItems[i].Item;
            }

            CityHud.Instance.forgeMainItemWindow.Open(myOwner.forgeBuilding.GetItemListForForgeItems(true), myOwner, items, myOwner.forgeBuilding.GetAllFighters());
            myOwner.mainItemButton.OnClickEvent -= OnMainItemClicked;
        }

        /// <summary>
        /// Called when an item from the main window is selected.
        /// </summary>
        /// <param name="_itemData"></param>
        public void OnMainWindowItemClicked(EquipableItemData _itemData)
        {
            // A null selection is ignored, leaving the current main item and the display
            // unchanged.
            if (_itemData == null)
                return;

            myOwner.mainItemData = _itemData;

            // Calls Enter directly instead of ChangeState, so Exit does not run and the FSM stays
            // in this state. base.Enter runs again with the new item.
            SelectSecondaryItemsState myState = this;
            Hashtable parameters = new Hashtable();
            parameters.Add("itemData", _itemData);
            myState.Enter(parameters);

            CityHud.Instance.forgeMainItemWindow.CleanGrid();
        }

        /// <summary>
        /// Called when a forged item is clicked.
        /// </summary>
        /// <param name="_source">Clicked button.</param>
        public void OnForgedItemClicked(GameObject _source)
        {
            // At max level, clicking a slot only shows the FORGE_MAX_LEVEL error, and the slot
            // handlers stay attached.
            if (myOwner.forgeBuilding.GetLevelFromWeapon(myOwner.mainItemData) == myOwner.forgeBuilding.GetMaxLevelFromWeapon(myOwner.mainItemData))
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FORGE_MAX_LEVEL"), false);
            }
            else
            {
                // The tutorial flag is cleared on first use, so tutorialSecondaryItems are offered
                // only once. Later openings use the regular list.
                if (myOwner.isTutorial)
                {
                    myOwner.isTutorial = false;
                    CityHud.Instance.forgeSecondaryItemWindow.Open(myOwner.forgeBuilding.GetItemListForForgeItems(false), myOwner, myOwner.forgeBuilding.GetAllFighters(), myOwner.mainItemData, myOwner.tutorialSecondaryItems);
                }
                else
                {
                    CityHud.Instance.forgeSecondaryItemWindow.Open(myOwner.forgeBuilding.GetItemListForForgeItems(false), myOwner, myOwner.forgeBuilding.GetAllFighters(), myOwner.mainItemData);
                }
                // Slot clicks are ignored while the secondary window is open.
                // OnForgedItemWindowClicked re-adds these handlers when that window reports back.
                myOwner.forgedItem1Button.OnClickEvent -= OnForgedItemClicked;
                myOwner.forgedItem2Button.OnClickEvent -= OnForgedItemClicked;
                myOwner.forgedItem3Button.OnClickEvent -= OnForgedItemClicked;
                myOwner.forgedItem4Button.OnClickEvent -= OnForgedItemClicked;
            }
        }

        /// <summary>
        /// Called when an item is confirmed as a secondary weapon in the forge window.
        /// </summary>
        /// <param name="_forgedItems">All the forged items.</param>
        public void OnForgedItemWindowClicked(List<EquipableItemData> _forgedItems)
        {

            // Restores the slot handlers removed in OnForgedItemClicked, giving one subscription
            // per button in the normal open–confirm cycle.
            myOwner.forgedItem1Button.OnClickEvent += OnForgedItemClicked;
            myOwner.forgedItem2Button.OnClickEvent += OnForgedItemClicked;
            myOwner.forgedItem3Button.OnClickEvent += OnForgedItemClicked;
            myOwner.forgedItem4Button.OnClickEvent += OnForgedItemClicked;

            myOwner.CleanForgedItems();

            // Stores the list reference itself. The forge payloads later copy it into a new list
            // so that the animation works on a fixed set.
            myOwner.secondaryItemsToForge = _forgedItems;

            for (int i = 0; i < myOwner.forgedItems.Count; i++)
            {
                myOwner.forgedItems[i].CleanItem();
            }
            // Slot i shows item i. The precondition is that the list has no more entries than
            // forgedItems, because a larger list would index past the slots.
            for (int i = 0; i < _forgedItems.Count; i++)
            {
                myOwner.forgedItems[i].Initialize(_forgedItems[i]);
                // SetForgeInfo always gets the whole list, so each pass computes the same cost and
                // preview. An empty list never reaches it.
                SetForgeInfo(_forgedItems);
            }
            // With nothing confirmed, the slots are emptied, the experience gain is hidden and the
            // prompt to choose secondaries is shown again.
            if (_forgedItems.Count == 0)
            {
                myOwner.CleanForgedItems();
                myOwner.expToSum.gameObject.SetActive(false);
                myOwner.plusExpToSumTxt.SetActive(false);
                CityHud.Instance.forgeSecondaryItemWindow.CleanGrid();
                myOwner.selecSecondaryMessage.gameObject.SetActive(true);

            }
            else {
                myOwner.expToSum.gameObject.SetActive(true);
                myOwner.plusExpToSumTxt.SetActive(true);
                myOwner.selecSecondaryMessage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called when the forge button is clicked.
        /// </summary>
        /// <param name="_payed">Whether the costs were payed.</param>
        public void OnForgeButtonClicked(bool _payed)
        {
            // _payed comes from the forge button. When true, the cost is recomputed for the
            // current selection and an OPEN tracking event is sent with zero hard currency.
            if (_payed)
            {
                GFFResourcesCollection[] costForForger = myOwner.forgeBuilding.GetCostToForgeWeapon(myOwner.mainItemData, myOwner.secondaryItemsToForge);

                int secondaryItemsUsed = myOwner.secondaryItemsToForge.Count;
                int secondaryItemsAvailable = CityHud.Instance.forgeSecondaryItemWindow.avaibleWeapons;

                EquipableItemPrefab itemInfoPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(myOwner.mainItemData.objPath);

                EventTracker.Instance.ForgeWeapon(EventTracker.ProcessStatus.OPEN, costForForger, 0, myOwner.mainItemData, itemInfoPrefab, secondaryItemsUsed, secondaryItemsAvailable);

                // A copy keeps the forge payload fixed even if secondaryItemsToForge changes
                // later.
                List<EquipableItemData> weapons = new List<EquipableItemData>(myOwner.secondaryItemsToForge);

                // These five keys are exactly what ForgeState.Enter reads and casts. hardCost must
                // be a boxed int for its unboxing there to succeed.
                ChangeState(myOwner.forgeState, new Hashtable { { "mainItem", myOwner.mainItemData }, { "secondaryItems", weapons }, { "secondaryItemsAvailable", secondaryItemsAvailable }, { "cost", costForForger }, { "hardCost", 0 } });
            }
            else {

                // When the cost wasn't covered, the result of GetResourcesDiff for the forge cost
                // is passed to the hard-currency purchase window. Its answer arrives in
                // OnHardCoinWindowClick.
                GFFResourcesCollection[] costForForger = myOwner.forgeBuilding.GetCostToForgeWeapon(myOwner.mainItemData, myOwner.secondaryItemsToForge);
                ResourcesCollection<ResourceTypes>[] cost = GFFResourcesManager.Instance.GetResourcesDiff(costForForger);
                GFFBuyHardWindow.Instance.Open(hardCoinNeededWhenForgeLocalization, OnHardCoinWindowClick, null, cost);
            }
        }
        /// <summary>
        /// Called when hard currency is used to forge item when pressing the forge button.
        /// </summary>
        /// <param name="_payed">Whether the costs were payed.</param>
        public void OnHardCoinWindowClick(bool _payed)
        {
            // A cancelled purchase leaves the state and the selection unchanged.
            if (!_payed)
                return;

            // Uses the cost stored in the forge button by SetForgeInfo rather than recomputing it.
            // The amount of hard currency is read from the purchase window's button.
            GFFResourcesCollection[] cost = myOwner.forgeButton.Costs;

            int secondaryItemsUsed = myOwner.secondaryItemsToForge.Count;
            int secondaryItemsAvailable = CityHud.Instance.forgeSecondaryItemWindow.avaibleWeapons;

            List<EquipableItemData> weapons = new List<EquipableItemData>(myOwner.secondaryItemsToForge);
            EquipableItemPrefab itemInfoPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(myOwner.mainItemData.objPath);

            int hardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;

            EventTracker.Instance.ForgeWeapon(EventTracker.ProcessStatus.OPEN, cost, hardCost, myOwner.mainItemData, itemInfoPrefab, secondaryItemsUsed, secondaryItemsAvailable);

            // Same payload shape as the direct-payment path, except that hardCost carries the
            // spent amount.
            ChangeState(myOwner.forgeState, new Hashtable { { "mainItem", myOwner.mainItemData }, { "secondaryItems", weapons }, { "secondaryItemsAvailable", secondaryItemsAvailable }, { "cost", cost }, { "hardCost", hardCost } });
        }

        /// <summary>
        /// Activates all the forged items.
        /// </summary>
        public void ActivateForgedItems()
        {
            // All four slot buttons are enabled whether or not a selection exists.
            myOwner.forgedItem1Button.interactable = true;

            myOwner.forgedItem2Button.interactable = true;

            myOwner.forgedItem3Button.interactable = true;

            myOwner.forgedItem4Button.interactable = true;

            // With secondaries already chosen, the filled slots and their existing handlers are
            // left untouched.
            if (myOwner.secondaryItemsToForge.Count != 0)
                return;

            // With no selection, each slot is emptied and its cross marker shown, indicating an
            // empty, clickable slot.
            for (int i = 0; i < myOwner.forgedItems.Count; i++)
            {

                myOwner.forgedItems[i].CleanItem();
                myOwner.forgedItems[i].cross.gameObject.SetActive(true);

            }

            // Remove-then-add ensures each button has exactly one OnForgedItemClicked handler,
            // however often Enter runs.
            myOwner.forgedItem1Button.OnClickEvent -= OnForgedItemClicked;
            myOwner.forgedItem2Button.OnClickEvent -= OnForgedItemClicked;
            myOwner.forgedItem3Button.OnClickEvent -= OnForgedItemClicked;
            myOwner.forgedItem4Button.OnClickEvent -= OnForgedItemClicked;

            myOwner.forgedItem1Button.OnClickEvent += OnForgedItemClicked;
            myOwner.forgedItem2Button.OnClickEvent += OnForgedItemClicked;
            myOwner.forgedItem3Button.OnClickEvent += OnForgedItemClicked;
            myOwner.forgedItem4Button.OnClickEvent += OnForgedItemClicked;
        }

        /// <summary>
        /// Sets the interface state when there is no secondary items selected.
        /// </summary>
        public void SetInitState()
        {
            // Layout for a chosen main item with no secondaries: a zero-gold button toggled off,
            // the experience bar visible at zero, and the "0/0" counter.
            myOwner.initialMessage.SetActive(false);
            myOwner.maxLevelReach.gameObject.SetActive(false);
            myOwner.forgeButton.Initialize(new GFFResourcesCollection[] { new GFFResourcesCollection(ResourceTypes.GOLD, 0) },
                                         0.0f,
                                         myOwner.selectSecondaryItemState.OnForgeButtonClicked,
                                               myOwner.forgeButtonLocalization, null);
            myOwner.forgeButton.Toggle(false);
            myOwner.forgeButton.gameObject.SetActive(true);
            myOwner.mainItemInfo.SetActive(true);
            myOwner.expBarGameObject.SetActive(true);
            myOwner.expToSum.gameObject.SetActive(false);
            myOwner.plusExpToSumTxt.SetActive(false);
            myOwner.expBar.value = 0;
            myOwner.expGainedBar.value = 0;

            myOwner.currentExpNextLevelExp.gameObject.SetActive(true);

            myOwner.currentExpNextLevelExp.text = "0/0";
        }

        /// <summary>
        /// Sets the interface state when the weapon is at its max level.
        /// </summary>
        public void SetMaxLevelState()
        {
            // Every slot is emptied, and every forge and experience element is hidden except the
            // max-level marker.
            for (int i = 0; i < myOwner.forgedItems.Count; i++)
            {
                myOwner.forgedItems[i].CleanItem();
            }
            myOwner.mainItemInfo.SetActive(false);
            myOwner.forgeButton.gameObject.SetActive(false);
            myOwner.maxLevelReach.gameObject.SetActive(true);
            myOwner.expToSum.gameObject.SetActive(false);
            myOwner.plusExpToSumTxt.SetActive(false);
            myOwner.expBarGameObject.SetActive(false);
            myOwner.currentExpNextLevelExp.gameObject.SetActive(false);
            myOwner.initialMessage.SetActive(false);
            myOwner.selecSecondaryMessage.gameObject.SetActive(false);
        }
        /// <summary>
        /// Sets the interface state when no secondary weapon is selected.
        /// </summary>
        public void SetMainItemInfo()
        {
            // Re-checks max level before showing the experience bar for the main item alone and
            // the prompt to pick secondaries.
            if (myOwner.forgeBuilding.GetLevelFromWeapon(myOwner.mainItemData) == myOwner.forgeBuilding.GetMaxLevelFromWeapon(myOwner.mainItemData))
            {
                SetMaxLevelState();
            }
            else {
                myOwner.maxLevelReach.gameObject.SetActive(false);

                myOwner.mainItemInfo.SetActive(false);
                myOwner.nextLevelExperience.gameObject.SetActive(true);

                // This overload takes no secondary items, so the bar shows only the weapon's
                // current experience.
                myOwner.experienceBar.Initialize(myOwner.mainItemData, myOwner.forgeBuilding.forgeWeaponsScriptable);

                myOwner.initialMessage.SetActive(false);
                myOwner.selecSecondaryMessage.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Sets the interface state when at least one secondary item is selected.
        /// </summary>
        /// <param name="_forgedItems">The secondary items.</param>
        public void SetForgeInfo(List<EquipableItemData> _forgedItems)
        {

            // The cost is kept in the state's costForForge field, and the button is reinitialized
            // with it and toggled on so it can be used.
            costForForge = myOwner.forgeBuilding.GetCostToForgeWeapon(myOwner.mainItemData, _forgedItems);

            myOwner.forgeButton.showWithZeroQuantity = false;
            myOwner.forgeButton.Initialize(costForForge,
                                              0.0f,
                                              OnForgeButtonClicked,
                                              myOwner.forgeButtonLocalization, null);
            myOwner.forgeButton.gameObject.SetActive(true);
            myOwner.forgeButton.Toggle(true);


            myOwner.maxLevelReach.gameObject.SetActive(false);

            // The experience the secondaries would add is converted to the level the main weapon
            // would reach. The false argument is passed through to GetNewLevelFromExp unchanged.
            int newExp = myOwner.forgeBuilding.forgeWeaponsScriptable.GetExpToSumFromWeapon(_forgedItems, myOwner.mainItemData);

            nextWeaponLevel = myOwner.forgeBuilding.GetNewLevelFromExp(newExp, myOwner.mainItemData, false);


            int actualLevel = myOwner.forgeBuilding.GetLevelFromWeapon(myOwner.mainItemData);

            EquipableItemPrefab itemInfo = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(myOwner.mainItemData.objPath);
            FighterStatModifierSO.SerializableFighterStatModifier mainStat = itemInfo.equipmentInfo.GetMainStat();

            // The weapon-type icon comes from the main stat in the item's prefab equipment info.
            myOwner.typeOfWeapon.sprite = mainStat.statModifier.fighterStat.sprite;

            // The comparison panel appears only when a level is gained. For example, current level
            // 3 with enough experience for level 5 shows the current stat and "3" beside the
            // level-5 stat and "5". Otherwise the panel is hidden.
            if (nextWeaponLevel > actualLevel)
            {

                myOwner.mainItemInfo.SetActive(true);
                myOwner.actualLevelStat.text = myOwner.forgeBuilding.GetMainStatFromWeapon(myOwner.mainItemData).ToString();
                myOwner.nextLevelStat.gameObject.SetActive(true);
                myOwner.separatorStats.gameObject.SetActive(true);
                nextWeaponStats = myOwner.forgeBuilding.GetNewStatsFromLevel(nextWeaponLevel, myOwner.mainItemData);
                myOwner.nextLevelStat.text = nextWeaponStats.ToString();

                myOwner.actualLevel.text = myOwner.forgeBuilding.GetLevelFromWeapon(myOwner.mainItemData).ToString();
                myOwner.nextLevel.gameObject.SetActive(true);
                myOwner.separatorLevel.gameObject.SetActive(true);
                myOwner.nextLevel.text = nextWeaponLevel.ToString();
            }
            else
            {
                myOwner.mainItemInfo.SetActive(false);
            }

            // The bar is always refreshed with the secondary items, so an experience gain is shown
            // even when the level does not change.
            myOwner.experienceBar.Initialize(myOwner.mainItemData, _forgedItems, myOwner.forgeBuilding.forgeWeaponsScriptable, true);

        }
    }
    /// <summary>
    /// Forge animation state.
    /// </summary>
    [System.Serializable]
    public partial class ForgeState : CommonForgeState
    {
        // Set once a forge sequence has been started in the current stay in this state.
        private bool forgeSequenceStarted;

        /// <summary>
        /// Called on each frame (only if the state is the current one).
        /// </summary>
        public override void Update()
        {
            // Space starts the animation only if no sequence has started since this state was
            // entered. Exit clears the flag.
            base.Update();
            // Space plays the forge animation only while no sequence has started in this state.
            if (Input.GetKeyDown(KeyCode.Space) && !forgeSequenceStarted)
                AnimationEnter();
        }

        /// <summary>
        /// Called before entering the state.
        /// </summary>
        /// <param name="_parameters">Input parameters.</param>
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // The prefab is looked up from the owner's mainItemData before any parameter is
            // checked, so the tracking events use that item.
            itemInfoPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(myOwner.mainItemData.objPath);

            // Either key enables this branch, but all five payload keys are then read and cast.
            // The payloads built in SelectSecondaryItemsState supply all of them.
            if (_parameters.ContainsKey("secondaryItems") || _parameters.ContainsKey("mainItem"))
            {

                // Every scene button is locked for the whole animation. Forge unlocks them once
                // the operation is done.
                myOwner.BlockAllButtons();

                mainWeapon = (EquipableItemData)_parameters["mainItem"];
                secondaryWeapons = (List<EquipableItemData>)_parameters["secondaryItems"];

                cost = (GFFResourcesCollection[])_parameters["cost"];
                hardCost = (int)_parameters["hardCost"];
                secondaryItemsUsed = secondaryWeapons.Count;
                secondaryItemsAvailable = (int)_parameters["secondaryItemsAvailable"];
                // The START event falls between OPEN, sent during selection, and COMPLETE, sent in
                // Forge.
                EventTracker.Instance.ForgeWeapon(EventTracker.ProcessStatus.START, cost, hardCost, myOwner.mainItemData, itemInfoPrefab, secondaryItemsUsed, secondaryItemsAvailable);

                AnimationEnter();
            }
        }

        /// <summary>
        /// Called after leaving the state.
        /// </summary>
        /// <param name="_nextState">The next state.</param>
        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
            // Clearing the flag lets the next stay in this state run a new sequence. The fills are
            // hidden and both materials are reset to fully cut.
            forgeSequenceStarted = false;

            mainFilled.gameObject.SetActive(false);
            secondaryMaterial.SetFloat("_AlphaCut", 1);
            mainMaterial.SetFloat("_AlphaCut", 1);
            for (int i = 0; i < secondaryFilled.Count; i++)
            {
                secondaryFilled[i].gameObject.SetActive(false);
            }
        }
        public void AnimationEnter()
        {
            // Marks the sequence as started and blocks closing the window until the final
            // callback.
            forgeSequenceStarted = true;

            myOwner.closeIfBackgroundIsClicked = false;
            myOwner.closeButton.interactable = false;

            // Only the first secondaryLenght fill images and particle systems are shown and
            // played, one per consumed item.
            int secondaryLenght = secondaryWeapons.Count;
            secondaryMaterial.SetFloat("_AlphaCut", 1);
            mainMaterial.SetFloat("_AlphaCut", 1);
            mainFilled.color = new Color(mainFilled.color.r, mainFilled.color.g, mainFilled.color.b, 1);
            mainFilled.material = mainMaterial;
            mainFilled.gameObject.SetActive(true);

            for (int i = 0; i < secondaryLenght; i++)
            {
                secondaryFilled[i].color = new Color(secondaryFilled[i].color.r, secondaryFilled[i].color.g, secondaryFilled[i].color.b, 1);
            }
            SoundManager.Instance.Play2DSound(myOwner.forgeSound, SoundManager.SoundMangerAudiomixers.UI);
            for (int i = 0; i < secondaryLenght; i++)
            {
                secondaryParticles[i].Play();
                secondaryFilled[i].material = secondaryMaterial;
                secondaryFilled[i].gameObject.SetActive(true);
            }
            Sequence seq = DOTween.Sequence();
            // Both materials' _AlphaCut values run from 1, set just above, to 0 over their
            // configured durations.
            Tween secondaryFillTween = secondaryMaterial.DOFloat(0, "_AlphaCut", secondsToSecondaryFilled);
            Tween mainFillTween = mainMaterial.DOFloat(0, "_AlphaCut", secondsToMainFilled);

            Tween flahMainFillTween = DOTween.ToAlpha(() => mainFilled.color,
                                                      x => mainFilled.color = x,
                                                      0,
                                                      secondsToAlphaMain);
            // Fade tweens are built for fill images 0 to 3 whatever the selection size, so
            // secondaryFilled must hold at least four entries.
            Tween flashSecondary0FillTween = DOTween.ToAlpha(() => secondaryFilled[0].color,
                                                            x => secondaryFilled[0].color = x,
                                                            0,
                                                            secondsToAlphaMain);
            Tween flashSecondary1FillTween = DOTween.ToAlpha(() => secondaryFilled[1].color,
                                                            x => secondaryFilled[1].color = x,
                                                            0,
                                                            secondsToAlphaMain);
            Tween flashSecondary2FillTween = DOTween.ToAlpha(() => secondaryFilled[2].color,
                                                            x => secondaryFilled[2].color = x,
                                                            0,
                                                            secondsToAlphaMain);
            Tween flashSecondary3FillTween = DOTween.ToAlpha(() => secondaryFilled[3].color,
                                                            x => secondaryFilled[3].color = x,
                                                            0,
                                                            secondsToAlphaMain);


            // Timeline: the secondary fill runs, the arrow particles fire, then a pause of
            // startLifetime × percentageOfArrowParticles follows. With a 2 s lifetime and 0.5 that
            // pause is 1 s.
            seq.Append(secondaryFillTween);
            seq.AppendCallback(StartArrowParticles);
            seq.AppendInterval(secondaryParticlesArrow[0].main.startLifetime.constant * percentageOfArrowParticles);
            seq.AppendCallback(StartMainParticles);
            // Join places these tweens at the same start time as the preceding callback, so the
            // main fill and all fades run together. The first secondary fade is offset by
            // delayMainFilled.
            seq.Join(mainFillTween);
            seq.Join(flashSecondary0FillTween.SetDelay(delayMainFilled));
            seq.Join(flashSecondary1FillTween);
            seq.Join(flashSecondary2FillTween);
            seq.Join(flashSecondary3FillTween);
            seq.Join(flahMainFillTween);
            // After the joined group ends, the sequence waits startLifetime ×
            // percentageOfMainParticlesToStartSequence of the main particles, then re-enables
            // closing and forges.
            seq.AppendInterval(mainParticles.main.startLifetime.constant * percentageOfMainParticlesToStartSequence);
            seq.AppendCallback(() =>
            {
                myOwner.closeIfBackgroundIsClicked = true;
                myOwner.closeButton.interactable = true;
                Forge();

            });
        }
        public void StartMainParticles()
        {
            mainParticles.Play();
        }

        public void StartArrowParticles()
        {
            for (int i = 0; i < secondaryParticlesArrow.Count; i++)
            {
                secondaryParticlesArrow[i].Play();
            }
        }
        /// <summary>
        /// Forges the settings items.
        /// </summary>
        public void Forge()
        {
            EventTracker.Instance.ForgeWeapon(EventTracker.ProcessStatus.COMPLETE, cost, hardCost, myOwner.mainItemData, itemInfoPrefab, secondaryItemsUsed, secondaryItemsAvailable);

            // The level is captured before ForgeWeapon changes the item, so ForgeResultState can
            // measure the gain.
            myOwner.oldItemLevel = mainWeapon.GetForgeLevel(false);


            // Applies the upgrade with the payload copy taken when payment was made.
            myOwner.forgeBuilding.ForgeWeapon(mainWeapon, secondaryWeapons);

            CityHud.Instance.forgeSecondaryItemWindow.CleanGrid();

            CityHud.Instance.forgeSecondaryItemWindow.selectedItemsForged.Clear();
            // Unlocks the buttons blocked in Enter before switching state.
            myOwner.RestoreButtons();

            Hashtable parameters = new Hashtable();
            parameters.Add("mainItem", myOwner.mainItemData);
            parameters.Add("secondaryItems", secondaryWeapons);
            ChangeState(myOwner.forgeResultState, parameters);
        }
    }
    /// <summary>
    /// Result state.
    /// </summary>
    [Serializable]
    public partial class ForgeResultState : CommonForgeState
    {
        /// <summary>
        /// Called before entering the state.
        /// </summary>
        /// <param name="_parameters">Input parameters.</param>
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // A result is processed only if at least one payload key is present.
            if (!_parameters.ContainsKey("secondaryItems") && !_parameters.ContainsKey("mainItem"))
            {
                return;
            }

            EquipableItemData mainWeaponT;
            List<EquipableItemData> secondaryWeaponsT;

            mainWeaponT = (EquipableItemData)_parameters["mainItem"];
            // Returns to secondary selection with the forged item. The code below runs after this
            // call returns.
            ChangeState(myOwner.selectSecondaryItemState, new Hashtable { { "itemData", mainWeaponT } });

            // An unchanged level skips the achievement and the detail window.
            if (mainWeaponT.GetForgeLevel(false) == myOwner.oldItemLevel)
            {
                return;
            }
            secondaryWeaponsT = (List<EquipableItemData>)_parameters["secondaryItems"];

            // The achievement grows by the levels gained. For example, going from 3 to 5 adds 2,
            // and the detail window then shows the old level and the consumed items.
            AchievementsManager.Instance.IncreaseValue("FORGE_ACHIEVEMENT", mainWeaponT.GetForgeLevel(false) - myOwner.oldItemLevel);

            CityHud.Instance.itemDetailInfoWindow.Open(mainWeaponT, myOwner.oldItemLevel, secondaryWeaponsT);

        }

        /// <summary>
        /// Called after leaving the state.
        /// </summary>
        /// <param name="_nextState">The next state.</param>
        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }
    }
    /// <summary>
    /// Common forge state.
    /// </summary>
    public partial class CommonForgeState : FSM.FSMState
    {
        /// <summary>
        /// Initializes the state.
        /// </summary>
        public override void Init()
        {
            base.Init();

            // Every state reaches the window through myOwner. The as cast leaves it null if the
            // FSM owner is not a GFFForgeWindow.
            myOwner = owner as GFFForgeWindow;
        }
    }
}
