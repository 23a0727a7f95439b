/*
 * Drives the detail screen for one fighter. It fills the name, rank, level, stats, health, XP and
 * training bars, equipment slots, skills and running tasks from CurrentFighter, and turns button
 * presses into heal, train, sell, level-up, rename, AR, share, consumable and equip actions. Setup
 * must give it a FighterWindow before Open runs, because Open and many handlers call that parent
 * without a null check. Button handlers are wired once in Awake, static and overlay events follow
 * OnEnable and OnDisable, and task-manager events follow Open and Close. Equipping changes the
 * fighter data at once, then loads the visual item through a SmartCoroutine kept in
 * coroutinesDict, which CommonRemove kills so that late results are destroyed instead of attached.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Reborn.TaskManaging;

public partial class FighterDetailView : MonoBehaviour {

	/// <summary>
	/// Set only by Open. Every handler and refresh method reads the fighter from here, and most of
	/// them assume it is already set.
	/// </summary>
	public CityFighter CurrentFighter { get; private set;}

	private void Awake() {
		// Button handlers are added here rather than in OnEnable and are never removed, so each
		// one is attached exactly once for the object's whole life.
		promoteBtn.OnClickEvent += OnPromoteOrLevelUp;
		consumablesBtn.OnClickEvent += OnCosumablesSelect;
		leftBtn.OnClickEvent += OnChangeGladiator;
		rightBtn.OnClickEvent += OnChangeGladiator;
		healBtn.OnClickEvent += OnHealTouch;
		trainBtn.OnClickEvent += OnTrainTouch;
		sellBtn.OnClickEvent += OnSellTouch;

		// Both overlays start closed. The false passed to itemsOverlay is the same flag that
		// CommonRemove forwards as _animate.
		consumableOverlay.Close();
		itemsOverlay.Close(false);
	}

	private void OnCosumablesSelect(GameObject go)
	{
		// Only when Open returns true does RefreshConsumablesBar copy the main bars into the
		// consumable bars and fade them in.
		if(consumableOverlay.Open(CurrentFighter))
		{
			RefreshConsumablesBar();
		}

		// The stats group fades out while the consumable overlay is showing; with
		// consumablesIntroAnimation off the duration is 0, so the change is immediate. The items
		// overlay is then closed so only one overlay is visible, and OnSlotTouch does the reverse.
		if(consumableOverlay.isActiveAndEnabled)
			statsGroup.DOFade(0, consumablesIntroAnimation ? animationFadeTime : 0);

		if(itemsOverlay.isActiveAndEnabled)
			itemsOverlay.Close();
	}

	private void OnEnable()
	{
		// These events are reached through their types, so they are static and would keep calling
		// this view after it is hidden; each one added here is removed again in OnDisable.
		FighterDetailConsumablesOverlay.onOpenClose += OnConsumablesWindowClosed;
		ConsumableItemPrefab.OnConsumableUsed += ConsumableUsedHandler;

		arButton.OnClickEvent += OnARTouch;

		shareFighterButton.OnClickEvent += ShareFighterButton_OnClickEvent;

		inputName.OnClickEvent += HandleChangeNameClick;
		FighterDetailSlot.onSlotTouch += OnSlotTouch;
		FighterDetailItemSelect.onSelectItem += OnEquipItemWrapper;
		itemsOverlay.onOpenClose += OnOpenCloseOverlay;

		// The debug XP button works only when the developer menu is enabled or in debug builds.
		// Elsewhere it is hidden and gets no handler.
		if(DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild){

			debugFillExp.OnClickEvent += OnDebugFillExpClicked;

		}else{
			debugFillExp.gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		ConsumableItemPrefab.OnConsumableUsed -= ConsumableUsedHandler;
		FighterDetailConsumablesOverlay.onOpenClose -= OnConsumablesWindowClosed;
		arButton.OnClickEvent -= OnARTouch;
		shareFighterButton.OnClickEvent -= ShareFighterButton_OnClickEvent;
		inputName.OnClickEvent -= HandleChangeNameClick;
		FighterDetailSlot.onSlotTouch -= OnSlotTouch;
		FighterDetailItemSelect.onSelectItem -= OnEquipItemWrapper;
		itemsOverlay.onOpenClose -= OnOpenCloseOverlay;

		// The same test as in OnEnable decides whether the debug handler is removed.
		if(DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild){

			debugFillExp.OnClickEvent -= OnDebugFillExpClicked;

		}

	}

	public void Setup(FighterWindow _parent) {
		// A null parent is ignored and the earlier one is kept. The parent's statistics button is
		// switched off through ToggleButton.
		if (_parent != null)
		{
			parent = _parent;

			parent.ToggleButton(statisticsBtn.gameObject, false);
		}
	}

	/// <summary>
	/// Task events are subscribed on every Open and unsubscribed in Close. Opening again
	/// through OnChangeGladiator, without a Close in between, first removes the handlers, so each
	/// is subscribed only once.
	/// </summary>
	public void Open(CityFighter _fighter) {

		// Open needs a parent from Setup, because SetCurrentFighter, ReOpen and the refresh
		// methods use it without checking. The order of the steps below matters: bonuses and the
		// catching type are read before SetStats and SetUnlocks use them.
		if(Reborn.TaskManaging.TaskManager<TaskTypes>.Instance != null){
			Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskComplete -= GFFTaskManager_Instance_OnTaskComplete;
			Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskCancel -= GFFTaskManager_Instance_OnTaskCancel;
			Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskComplete += GFFTaskManager_Instance_OnTaskComplete;
			Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskCancel += GFFTaskManager_Instance_OnTaskCancel;
		}


		gameObject.SetActive(true);

		CurrentFighter = _fighter;
		// Global stat bonuses for this fighter. SetStatWithBonus tints any stat whose type is a
		// key here, so this must be filled before SetStats.
		fighterStatsBonuses = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(CurrentFighter.GladiatorStats);

		parent.SetCurrentFighter(CurrentFighter);

		// SetUnlocks reads this to decide which weapon slots to show.
		fighterCatching = FighterManager.Instance.GetCatchingType(CurrentFighter.Data.type);

		// A hero's name is passed to RebornLocalization.Get as a key. Other fighters show their
		// stored name as is, and the rename button, which is hidden for heroes below, can change
		// it.
		if(CurrentFighter.Data.type != FighterTypes.HERO)
		{
			nameTxt.text = CurrentFighter.Data.name;
		}
		else
		{
			nameTxt.text = RebornLocalization.Get(CurrentFighter.Data.name);
		}

		nameTxt.ArabicFix();
		rankTxt.text = CurrentFighter.GetRank().ToString();

		levelTxt.text = "LVL " + CurrentFighter.GetLevel().ToString();
		classImg.sprite = FighterManager.Instance.GetClassSprite(CurrentFighter.Data.type);

		// Stats are recomputed before SetStats writes them, so the labels match the current
		// equipment. This non-animated SetStats also seeds the labels that the animated path later
		// parses.
		CurrentFighter.RefreshStats();
		SetStats();

		RefreshFighterHealth();

		RefreshFighterXP();

		// Removes skill buttons left from the previous fighter before the reveal controller
		// configures the new fighter's skills.
		CleanSkills();

		SetUnlocks();

		skillsRevealController.ConfigSkills(skillsGrp, _fighter.Data);
		skillsRevealController.Initialize(_fighter.Data);

		RefreshTasks();

		rarityStars.SetRarity(_fighter.Data.rarity);

		ToggleArrows();

		RefreshFighterTraining();
		
		// Heroes cannot be renamed or sold and use the hero training panel; the evolution button
		// is shown for both kinds.
		if (CurrentFighter.Data.type != FighterTypes.HERO)
		{
			inputName.gameObject.SetActive(true);
			sellBtn.gameObject.SetActive(true);
			evolutionBtn.gameObject.SetActive(true);
			this.gladiatorTraining.SetActive(true);
			this.heroTraining.SetActive(false);
		}
		else
		{
			inputName.gameObject.SetActive(false);
			sellBtn.gameObject.SetActive(false);
			evolutionBtn.gameObject.SetActive(true);
			this.gladiatorTraining.SetActive(false);
			this.heroTraining.SetActive(true);
		}
		
		// ReOpen renders the model and sets the sell button. Spectator mode below runs after it
		// and so overrides the sell state.
		ReOpen();
		
		// Hides the AR button when the device does not support AR.
		if(!ElmeNex.ARController.IsSupported()){
			arButton.gameObject.SetActive(false);
		}
		
		// Spectator mode
		if(GameFSM.Instance.isSpectator)
		{
			// Spectator setup runs last, after RefreshTasks and ReOpen, so the buttons it disables
			// stay disabled whatever those set.
			ConfigureForSpectartorMode();
		}
		else
		{
			// Outside spectator mode these buttons are made usable again, since an earlier
			// spectator Open may have disabled them.
			moreStatsBtn.interactable = true;
			evolutionBtn.interactable = true;
			shareFighterButton.interactable = true;
			consumablesBtn.interactable = true;

			if(parent != null)
			{
				// The customization button is hidden for heroes. It becomes interactable only once
				// the customization tutorial is done; before that its interactable state is left
				// as it was.
				if (CurrentFighter.Data.type == FighterTypes.HERO){
					parent.customizationButton.gameObject.SetActive(false);
				}
				else{
					parent.customizationButton.gameObject.SetActive(true);
				}

				if(Tutorial.Instance.isTutorialDone<CustomizationTutorial>())
					parent.customizationButton.interactable = true;
			}
		}
	}

	private void Update()
	{
		// Each frame the training and level-up countdowns are redrawn from the tasks RefreshTasks
		// stored. When a task reaches WAITING_MANUAL_COMPLETE, its timer is hidden, the waiting
		// message is shown and the reference is dropped, so this runs once and the labels stay put
		// until the next RefreshTasks. The healing timer is not ticked here and keeps the text
		// RefreshTasks wrote.
		if(trainingTask != null)
		{
			trainTaskTime.text = trainingTask.GetAutoFormatedDate();
			if(trainingTask.status == Status.WAITING_MANUAL_COMPLETE)
			{
				trainTaskTime.gameObject.SetActive(false);
				trainTaskMsg.text = RebornLocalization.Get("WAITING_MANUAL_COMPLETE");
				trainTaskMsg.ArabicFix();
				trainingTask = null;
			}
		}
		if(levelingUpTask != null)
		{
			levelUpTaskTime.text = levelingUpTask.GetAutoFormatedDate();
			if(levelingUpTask.status == Status.WAITING_MANUAL_COMPLETE)
			{
				levelUpTaskTime.gameObject.SetActive(false);
				levelUpTaskMsg.text = RebornLocalization.Get("WAITING_MANUAL_COMPLETE");
				levelUpTaskMsg.ArabicFix();
				levelingUpTask = null;
			}
		}
	}

	public void Close(bool _closeOverlay) {

		// Task events are removed before the view is hidden, so completed or cancelled healing
		// tasks no longer refresh it. The items overlay is closed without animation when
		// _closeOverlay is true.
		if(Reborn.TaskManaging.TaskManager<TaskTypes>.Instance != null)
		{
			Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskComplete -= GFFTaskManager_Instance_OnTaskComplete;
			Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskCancel -= GFFTaskManager_Instance_OnTaskCancel;
		}

		CommonRemove(_closeOverlay, false);
		gameObject.SetActive(false);
	}

	private void ResetConsumablesScreen()
	{
		// Fades the stats group back in and hides the consumable group, instantly when
		// consumablesIntroAnimation is off. It runs when the consumable window closes and from
		// CommonRemove.
		statsGroup.DOFade(1, consumablesIntroAnimation ? animationFadeTime : 0);
		consumablesGroup.DOFade(0, consumablesIntroAnimation ? animationFadeTime : 0);
		consumableOverlay.gameObject.SetActive(false);
	}

	public void ReOpen()
	{
		ShowGladiator();

		// Counts the player's non-hero fighters in the saved data, and selling is blocked when
		// exactly one remains. For example, a hero plus two gladiators gives 2, so the button
		// stays usable. A count of 0 also leaves it usable, but heroes never see the sell button.
		List<FighterData> fighters = new List<FighterData>();
		
		for(int i=0;i<GameFSM.gameData.fighters.Count;i++)
		{
			FighterData fighterFromList = GameFSM.gameData.fighters[i];
			if(fighterFromList.type != FighterTypes.HERO)
			{
				fighters.Add(fighterFromList);
			}
		}

		if(fighters.Count == 1)
		{
			sellBtn.interactable = false;
		}
		else
		{
			sellBtn.interactable = true;
		}
	}

	private void ConfigureForSpectartorMode()
	{
		// Disables the editing controls, including each equipment slot's button, so a spectator
		// can only look. The parent's customization button is disabled too when a parent exists.
		evolutionBtn.interactable = false;
		promoteBtn.interactable = false;
		helmetItem.btn.interactable = false;
		leftItem.btn.interactable = false;
		rightItem.btn.interactable = false;
		utility0Item.btn.interactable = false;
		utility1Item.btn.interactable = false;
		moreStatsBtn.interactable = false;
		healBtn.interactable = false;
		trainBtn.interactable = false;
		sellBtn.interactable = false;
		inputName.interactable = false;
		shareFighterButton.interactable = false;
		arButton .interactable = false;
		consumablesBtn.interactable = false;
		
		if(parent != null)
		{
			parent.customizationButton.interactable = false;
		}
	}

	/// <summary>
	/// Hands the shown fighter's data to the AR scene operations before AR starts. The as cast
	/// needs customSceneOperations to be an ARFighterCustomSceneOperations; otherwise the
	/// assignment throws a NullReferenceException.
	/// </summary>
	private void OnARTouch(GameObject _source){
		(CityManager.Instance.arFsm.customSceneOperations as ARFighterCustomSceneOperations).fighterData = CurrentFighter.Data;
		CityManager.Instance.arFsm.StartAr();
	}

	private void OnSlotTouch(SlotType _slot)
	{
		// Opens the item picker for the touched slot with the equipped item, the fighter's stats
		// and the power last computed by SetStats. It then closes the consumable overlay so the
		// two never overlap.
		EventTracker.Instance.UIInteraction("Button", _slot.ToString(), "Fighter");

		itemsOverlay.Open(CurrentFighter.Data.type, _slot, CurrentFighter.Data.GetItem(_slot), CurrentFighter.GladiatorStats, CurrentFighter.Data, currentPower);

		if(consumableOverlay.gameObject.activeSelf)
			consumableOverlay.Close();
	}

	private void OnChangeGladiator(GameObject _source)
	{
		// Both arrows share this handler, and the source object decides the direction. The current
		// fighter is found by id in the list of its own kind, gladiators or heroes, and nothing
		// happens if it is missing.
		int idx = -1;
		List<CityFighter> _newList = new List<CityFighter>();

		if(CurrentFighter.Data.type != FighterTypes.HERO)
			_newList = CityManager.Instance.GetAllGladiators();
		else
			_newList = CityManager.Instance.GetAllHeros();

		for(int i = 0; i < _newList.Count; i++)
		{
			if(_newList[i].Data.id == CurrentFighter.Data.id)
			{
				idx = i;
				break;
			}
		}

		if(idx == -1)
			return;

		// Indices wrap around: with three fighters, left from index 0 goes to 2 and right from
		// index 2 goes to 0.
		if(_source == leftBtn.gameObject)
		{
			idx--;
			if(idx < 0) 
				idx = _newList.Count - 1; 
		}
		else
		{
			idx++; 
			if(idx >= _newList.Count) 
				idx = 0; 
		}

		// Closes slots, skills and both overlays and kills pending item loads for the old fighter
		// before Open fills the view for the new one.
		CommonRemove(true, true);

		Open(_newList[idx]);

		ShowGladiator();

		if(consumableOverlay.isActiveAndEnabled)
		{
			RefreshConsumablesBar();
			consumableOverlay.Open(CurrentFighter, true);
		}
	}

	private void OnHealTouch(GameObject _source)
	{
		EventTracker.Instance.UIInteraction("Button", "Heal", "Fighter");

		// Nothing happens when CityManager says this fighter cannot be healed. Otherwise every
		// window closes and the infirmary window opens.
		if(CityManager.Instance.CanHealGladiator(CurrentFighter))
		{
			GFFWindow.CloseAll();
			CityHud.Instance.OpenSpecialBuildingWindow(CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY), null, "Fighter Detail View");
		}
	}

	private void OnSellTouch(GameObject _source)
	{
		// Selling is refused while the fighter is entered in a multiplayer event that can be
		// played now. A null result from CanBePlayed counts as playable, judged against the server
		// time read once before the loop.
		List<MultiplayerEventData> multiplayerEventDataList = GameFSM.gameData.SearchFighterFromMultiplayerEvents(CurrentFighter.Data);
		MultiplayerEvent multiplayerEvent;
		DateTime? _now = TimeManager.Instance.GetServerTime();

		for (int i = 0; i < multiplayerEventDataList.Count; i++)
		{
			multiplayerEvent = MultiplayerEventsController.Instance.SearchInLocalAndCachedMultiplayerEventsFromData(multiplayerEventDataList[i]);
			if(multiplayerEvent != null && multiplayerEvent.CanBePlayed(_now) == null)
			{
				ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FIGHTER_SELL_ERROR_BECAUSE_MULTIPLAYER"));
				return;
			}
		}

		
		// A fighter busy with any task type other than NONE cannot be sold either.
		TaskTypes currentTask = FighterManager.Instance.GetFighterCurrentTask(CurrentFighter.Data);
		
		if(currentTask != TaskTypes.NONE)
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FIGHTER_SELL_ERROR_BECAUSE_BUSY"));
			return;
		}
		
		EventTracker.Instance.UIInteraction("Button", "Sell", "Fighter");
		
		// Only the first entry of the price list is offered, and OnFighterSold receives the
		// outcome.
		var prices = FighterManager.Instance.GetFighterPrice(CurrentFighter.Data);
		
		GFFBuySellWindow.Instance.Open(RebornLocalization.Get("SELL_GLADIATOR"),
		                               RebornLocalization.Get("SELL_GLADIATOR_DESCRITIPTION", CurrentFighter.Data.name),
		                               "Sell Gladiator",
		                               prices[0],
		                               OnFighterSold, false);
	}
	
	private void OnFighterSold(bool _sold, int _hardCoinsCost)
	{
		// On confirmation the fighter is sold and the parent window is closed; a refusal changes
		// nothing.
		if(_sold)
		{
			CityManager.Instance.SellGladiator(CurrentFighter);
			parent.Close();
		}
	}

	private void OnTrainTouch(GameObject _source)
	{
		EventTracker.Instance.UIInteraction("Button", "Train", "Fighter");

		TrainingBuilding trainingBuilding = null;
		// FindFreeTrainingBuilding returns an error text and fills the building only when one is
		// free; when none is free, the error is shown.
		string error = CityManager.Instance.FindFreeTrainingBuilding(CurrentFighter, out trainingBuilding);

		if(trainingBuilding != null)
		{
			GFFWindow.CloseAll();
			CityHud.Instance.OpenSpecialBuildingWindow(trainingBuilding, null, "Fighter Detail View");
		}
		else
		{
			ErrorMessageManager.Instance.ShowError(error);
		}
	}

	private void OnPromoteOrLevelUp(GameObject _source)
	{
		EventTracker.Instance.UIInteraction("Button", "LevelUp", "Fighter");

		TrainingBuilding trainingBuilding = null;
		// Uses the same lookup as training. When no building is free nothing is shown here,
		// because RefreshFighterXP already shows that error in cantPromoteError while a promotion
		// is pending.
		string error = CityManager.Instance.FindFreeTrainingBuilding(CurrentFighter, out trainingBuilding);

		if(trainingBuilding != null)
		{
			parent.OpenPromoteFighter(CurrentFighter, false, trainingBuilding, true, "Fighter Detail View");
		}

	}

	private void OnOpenCloseOverlay(bool _isOpened, SlotType _slot)
	{
		// Highlights the slot whose overlay opened and clears the highlight on close. _slot must
		// be one of the five equipment slots, because GetDetailSlot returns null for any other.
		GetDetailSlot(_slot).Select(_isOpened);
	}

	private void OnEquipItemWrapper(EquipableItemData _item, SlotType _slot)
	{
		// Choices from the item list always take the full path: armory bookkeeping, event tracking
		// and animated stat changes.
		OnEquipItem(_item, _slot, true);
	}

	private void HandleChangeNameClick(GameObject _source)
	{
		// The name label is handed over so the write-name view can update it.
		parent.OpenFighterWriteNameView(CurrentFighter.Data, nameTxt);
	}

	#region Task Manager Callbacks
	private void GFFTaskManager_Instance_OnTaskComplete(Reborn.TaskManaging.Task<TaskTypes> _task)
	{
		// Only healing tasks of the shown fighter matter, and the target is compared by reference.
		if(_task.GetTarget() == CurrentFighter && _task.type == TaskTypes.HEALING)
		{
			RefreshFighterHealth();
		}
	}
	private void GFFTaskManager_Instance_OnTaskCancel(Reborn.TaskManaging.Task<TaskTypes> _task)
	{
		if(_task.GetTarget() == CurrentFighter && _task.type == TaskTypes.HEALING)
		{
			RefreshFighterHealth();
		}
	}
	#endregion

	private void ConsumableUsedHandler(ConsumableType _consumableType, CityFighter _cityFighter)
	{
		// Only refresh the bars when the consumable was used on the fighter being shown.
		if(!_cityFighter.Data.id.Equals(CurrentFighter.Data.id))
			return;

		// Each consumable type refreshes its own bar with effects. Then onConsumableUsed is
		// raised, after a null check because it may have no listeners.
		if(_consumableType == ConsumableType.HEALING)
		{
			RefreshFighterHealth(true);
		}
		else if(_consumableType == ConsumableType.TRAINING)
		{
			RefreshFighterTraining(true);
		}
		else if(_consumableType == ConsumableType.XP)
		{
			RefreshFighterXP(true);
		}

		if(onConsumableUsed != null)
			onConsumableUsed();
	}

	private void OnConsumablesWindowClosed()
	{
		ResetConsumablesScreen();
	}

	private void OnDebugFillExpClicked(GameObject _source)
	{

       // Adds the amount GetTotalExpToNextLevel reports; this handler does not refresh the bars.
       CurrentFighter.Data.ModifyXp(CurrentFighter.Data.GetTotalExpToNextLevel());

	}
	
	#region Member Methods
	public void OnCustomizationButton()
	{
		// Does nothing when CityHud has no instance.
		if(CityHud.Instance != null)
		{
			CityHud.Instance.customizationWindow.OpenWithFighter(CurrentFighter.Data);
		}
	}

	private void ShareFighterButton_OnClickEvent(GameObject _source)
	{
		CityHud.Instance.OpenGladiatorPresentationWindow(CurrentFighter.Data, true, null, true);
	}
	
	private void ShowGladiator()
	{
		// Drops the previous render, then asks the parent to instantiate the model and render it
		// into a texture. The image becomes visible only in the callback, once the texture exists,
		// and there the model's OrbitalObject is linked to the image's DragButton.
		fighterImg.Remove(true);
		
		parent.InstantiateAndRenderFighter(CurrentFighter.Data, fighterImg.transform as RectTransform, (go, tex) => {

			fighterImg.gameObject.SetActive(true);
			go.GetComponent<OrbitalObject>().Btn = fighterImg.GetComponent<DragButton>();
			fighterImg.SetTexture(tex);

		});
	}

	private void ToggleArrows()
	{
		bool _visible;
		
		// Arrows appear only when there is more than one fighter of the same kind, matching the
		// list OnChangeGladiator cycles through.
		if(CurrentFighter.Data.type == FighterTypes.HERO)
		{
			_visible = (CityManager.Instance.GetAllHeros().Count > 1);
		}
		else
		{
			_visible = (CityManager.Instance.GetAllGladiators().Count > 1);
		}
		
		leftBtn.gameObject.SetActive(_visible);
		rightBtn.gameObject.SetActive(_visible);
	}

	/// <summary>
	/// Closes expand, stats, items window
	/// </summary>
	/// <param name="_closeOverlay">If set to <c>true</c> the overlays are closed too.</param>
	private void CommonRemove(bool _closeOverlay, bool _animate)
	{
		// _animate only affects itemsOverlay.Close; slots and skills are always cleared.
		helmetItem.Close();
		leftItem.Close();
		rightItem.Close();
		utility0Item.Close();
		utility1Item.Close();
		
		CleanSkills();

		if(_closeOverlay)
		{
			itemsOverlay.Close(_animate);
			consumableOverlay.Close();
			ResetConsumablesScreen();
		}
			
		// Kills every pending item load and replaces the map. A load callback that still fires
		// then finds its key gone and destroys the object it loaded instead of attaching it.
		foreach (SmartCoroutine _coroutine in coroutinesDict.Values)
		{
			_coroutine.Kill();
		}
		coroutinesDict = new Dictionary<string, SmartCoroutine>();
	}

	private FighterDetailSlot GetDetailSlot(SlotType _slot)
	{
		// Utility1 maps to utility0Item and Utility2 to utility1Item; None and any other value
		// give null.
		switch(_slot){
		case SlotType.Head:
			return helmetItem; 
		case SlotType.LeftWeapon:
			return leftItem;
		case SlotType.RightWeapon:
			return rightItem;
		case SlotType.Utility1:
			return utility0Item;
		case SlotType.Utility2:
			return utility1Item;
		default:
			return null;
		}
	}
	
	private void OnEquipItem(EquipableItemData _item, SlotType _slot, bool _registerModifiers)
	{
		// Nothing changes without a shown fighter or a rendered model, because the visual steps
		// below need parent.FighterGO.
		if (CurrentFighter == null)
		{
			return;
		} 

		if (parent.FighterGO == null)
		{ 
			return;
		}

		var _slotCopy = _slot;
		var equipable = CurrentFighter.Data.GetItem(_slotCopy);

		EventTracker.Instance.UIInteraction("Button", "Equip", "Fighter");

		// The old item leaves the slot first, and with _registerModifiers it goes back to the
		// armory. A null _item therefore just unequips.
		if(equipable != null)
		{
			if(_registerModifiers)
			{
				GameFSM.gameData.AddArmoryItem(equipable, false);
			}

			CurrentFighter.Data.RemoveItem(equipable);
		}

		if(_item != null)
		{
			// The new item is taken out of the armory, and the equip is reported to EventTracker
			// with the prefab's equipment info before the item is added to the slot.
			if(_registerModifiers)
			{
				var item = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath).equipmentInfo;
				GameFSM.gameData.RemoveArmoryItem(_item, false);
				
				EventTracker.Instance.GladiatorEquip(CurrentFighter.Data, item);
			}
			CurrentFighter.Data.AddItem(_item, _slotCopy, false);
		}

		// Stats are recomputed before any display, so SetStats and the better-item markers use the
		// new values.
		CurrentFighter.RefreshStats();

		// Only head and weapon slots have a visible model part; utility slots and None skip the
		// visual swap.
		if(_slotCopy != SlotType.None && _slotCopy != SlotType.Utility1 && _slotCopy != SlotType.Utility2)
		{
			var equipment = parent.FighterGO.GetComponent<FighterEquipment>();

			equipment.RemoveItem(_slotCopy);

			// A dual-weapon fighter carries the right-hand item in both hands, so the left copy is
			// removed too. For the head, the helmet skin is reapplied with no helmet object.
			if(CurrentFighter.Data.type == FighterTypes.DUAL_WEAPON && _slotCopy == SlotType.RightWeapon)
			{
				equipment.RemoveItem(SlotType.LeftWeapon);
			}
			else if(_slotCopy == SlotType.Head)
			{
				parent.FighterGO.GetComponent<FighterVisualAspectConfigurator>().ApplyHelmetSkinConfig(CurrentFighter.Data.savableSkinConfig.GetSkinConfig(), null);
			}

			// Loads are keyed by fighter id and slot name; for example, id 7 and RightWeapon give
			// "7 RightWeapon". A new pick for the same slot therefore kills the earlier load that
			// is still running.
			var _coroutineId = CurrentFighter.Data.id + " " + _slotCopy;
			var coroutineId = _coroutineId;

			var defaultItemPath = FighterManager.Instance.GetDefaultItem(CurrentFighter.Data.type, _slotCopy);

			if (coroutinesDict.ContainsKey(_coroutineId))
			{
				coroutinesDict[_coroutineId].Kill();
				coroutinesDict.Remove(_coroutineId);
			}

			// The callback attaches the loaded object only while its key is still in
			// coroutinesDict, and destroys the object once CommonRemove has cleared the map. For
			// dual weapons a clone goes into the left hand, and a helmet gets the skin config
			// applied with the new object.
			var _equipCoroutine = FighterManager.Instance.InstantiateAsyncFighterItem(defaultItemPath, _equipableItemGo => {

				if (coroutinesDict.ContainsKey(coroutineId))
				{
					coroutinesDict.Remove(coroutineId);							
					equipment.EquipItem(_equipableItemGo, _slotCopy);

					if(CurrentFighter.Data.type == FighterTypes.DUAL_WEAPON && _slotCopy == SlotType.RightWeapon)
					{
						var leftShield = GameObject.Instantiate(_equipableItemGo);
						equipment.EquipItem(leftShield, SlotType.LeftWeapon);
					}
					else if(_slotCopy == SlotType.Head)
					{
						parent.FighterGO.GetComponent<FighterVisualAspectConfigurator>().ApplyHelmetSkinConfig(CurrentFighter.Data.savableSkinConfig.GetSkinConfig(), _equipableItemGo);
					}
				}
				else
				{
					Destroy(_equipableItemGo);
				}
			}, _item, CurrentFighter.Data.visualPrefab);

			// The entry is added before Start, so the key is present even if the callback runs
			// during Start.
			coroutinesDict.Add(_coroutineId, _equipCoroutine);
			_equipCoroutine.Start();
		}

		// Only registered equips animate the stat changes; the animated path reads the old values
		// back from the labels.
		if(_registerModifiers)
		{
			SetStats(true);
		}

		GetDetailSlot(_slotCopy).Initialize(_item);
		
		parent.FighterGO.GetComponent<CityFighter>().EquipAnimation();

		// Right weapons, left items and everything else (head and utilities) each have their own
		// sound.
		if(_slotCopy == SlotType.RightWeapon)
		{
			SoundManager.Instance.Play2DSound(weaponsSound);
		}
		else if(_slotCopy == SlotType.LeftWeapon)
		{
			SoundManager.Instance.Play2DSound(shieldsSound);
		}
		else
		{
			SoundManager.Instance.Play2DSound(utilsSound);
		}

		// Better-item markers for all five slots are recomputed, since one change alters the stats
		// every comparison uses.
		betterHelmet.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.Head);
		betterLeft.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.LeftWeapon);
		betterRight.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.RightWeapon);
		betterUtility0.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.Utility1);
		betterUtility1.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.Utility2);

		// Finally the bot item rarities are updated and the game is saved with upload, tagged
		// "Equip".
		FighterManager.Instance.UpdatePlayerItemsRaritiesForBotsGeneration();
		SaveGameManager.Instance.SaveGameSoftWithUpload("Equip");
	}

	private void SetStats(bool _animate = false)
	{
		FighterStats.StatEntry _entry;

		if(_animate)
		{
			// The old values are parsed from the label text, so the labels must already hold plain
			// integers written by an earlier SetStats; power keeps its float in currentPower
			// instead. Each stat then gets its new value, its bonus colour and a floating
			// difference; for example, attack going from 12 to 15 shows +3.0.
			int _currentMovement = int.Parse(movementTxt.text);
			float _currentPower = currentPower;
			int _currentAttack = int.Parse(attackTxt.text);
			int _currentArmor = int.Parse(armorTxt.text);
			int _currentDef = int.Parse(defenseTxt.text);
			int _currentHp = int.Parse(healthTxt.text);
			int _currentDamage = int.Parse(damageTxt.text);

			currentPower = CurrentFighter.GladiatorStats.GetPowerFloat();
			powerTxt.text = Mathf.RoundToInt(currentPower).ToString();
			StatAnimation(powerTxt, currentPower - _currentPower, true);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.ATTACK);
			int _newAttack = _entry.GetTotalIntValue();
			attackTxt.text = _newAttack.ToString();
			SetStatWithBonus(_entry, attackTxt);
			StatAnimation(attackTxt, _newAttack - _currentAttack);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.ARMOR);
			int _newArmor = _entry.GetTotalIntValue();
			armorTxt.text = _newArmor.ToString();
			SetStatWithBonus(_entry, armorTxt);
			StatAnimation(armorTxt, _newArmor - _currentArmor);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.DEFENSE);
			int _newDef = _entry.GetTotalIntValue();
			defenseTxt.text = _newDef.ToString();
			SetStatWithBonus(_entry, defenseTxt);
			StatAnimation(defenseTxt, _newDef - _currentDef);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.MOVEMENT_POINTS);
			int _newMovement = _entry.GetTotalIntValue();
			movementTxt.text = _newMovement.ToString();
			SetStatWithBonus(_entry, movementTxt);
			StatAnimation(movementTxt, _newMovement - _currentMovement);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.HEALTH);
			int _newHp = _entry.GetTotalIntValue();
			healthTxt.text = _newHp.ToString();
			SetStatWithBonus(_entry, healthTxt);
			StatAnimation(healthTxt, _newHp - _currentHp);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.DAMAGE);
			int _newDamage = _entry.GetTotalIntValue();
			damageTxt.text = _newDamage.ToString();
			SetStatWithBonus(_entry, damageTxt);
			StatAnimation(damageTxt, _newDamage - _currentDamage);
		}
		else
		{
			// Without animation, the labels and currentPower are simply overwritten. Open uses
			// this path, which also prepares the labels for the animated one.
			currentPower = CurrentFighter.GladiatorStats.GetPowerFloat();
			powerTxt.text = Mathf.RoundToInt(currentPower).ToString();

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.ATTACK);
			int attack = _entry.GetTotalIntValue();
			attackTxt.text = attack.ToString();
			SetStatWithBonus(_entry, attackTxt);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.ARMOR);
			int armor = _entry.GetTotalIntValue();
			armorTxt.text = armor.ToString();
			SetStatWithBonus(_entry, armorTxt);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.DEFENSE);
			int def = _entry.GetTotalIntValue();
			defenseTxt.text = def.ToString();
			SetStatWithBonus(_entry, defenseTxt);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.MOVEMENT_POINTS);
			int movement = _entry.GetTotalIntValue();
			movementTxt.text = movement.ToString();
			SetStatWithBonus(_entry, movementTxt);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.HEALTH);
			int hp = _entry.GetTotalIntValue();
			healthTxt.text = hp.ToString();
			SetStatWithBonus(_entry, healthTxt);

			_entry = CurrentFighter.GladiatorStats.GetStat(StatType.DAMAGE);
			int damage = _entry.GetTotalIntValue();
			damageTxt.text = damage.ToString();
			SetStatWithBonus(_entry, damageTxt);
		}
	}

	private void SetStatWithBonus(FighterStats.StatEntry _statEntry, Text _statText)
	{
		// A stat with a global bonus is tinted with the HUD bonus colour; any other stat is white.
		if(fighterStatsBonuses.ContainsKey(_statEntry.Stat.statType))
		{
			_statText.color = CityHud.Instance.bonusTextColor;
		}
		else
		{
			_statText.color = Color.white;
		}
	}

	private void StatAnimation(Text _text, float _diff, bool _isPower = false)
	{
		// The difference is rounded first, so a power change of 0.4 shows nothing and 2.6 shows a
		// green "+3.0" rising. Negative differences are red and fall.
		_diff = Mathf.RoundToInt(_diff);

		if(_diff > 0 || _diff < 0)
		{
			Text _newText;
			Color _color = Color.clear;
			Vector3 _direction = Vector3.zero;
			string _stringValue = string.Empty;

			if(_diff > 0)
			{
				_color = Color.green;
				_direction = Vector3.up;
				_stringValue = "+" + _diff.ToString("0.0");
			}
			else if(_diff < 0)
			{
				_color = Color.red;
				_direction = Vector3.down;
				_stringValue = _diff.ToString("0.0");
			}

			// A clone of the label carries the text. Power clones go under the label's grandparent
			// with copied position and size; other clones stay beside their label.
			_newText = Instantiate(_text);
			_newText.text = _stringValue;
			_newText.color = _color;
			
			if(!_isPower)
			{
				_newText.transform.SetParent(_text.transform.parent, false);
			}
			else 
			{
				_newText.transform.SetParent(_text.transform.parent.parent, false);
				_newText.transform.position = _text.transform.position;
				_newText.GetComponent<RectTransform>().sizeDelta = _text.GetComponent<RectTransform>().sizeDelta;

			}
			// Over 1.3 seconds the clone grows to scale 1.3, moves 0.55 units along its direction
			// and fades out. It is destroyed when the move ends.
			_newText.transform.DOScale(1.3f, 1.3f).SetEase(Ease.OutCubic);

			_newText.transform.DOMove(_direction * 0.55f, 1.3f, false).SetRelative().SetEase(Ease.OutQuint).OnComplete(() => { GameObject.Destroy(_newText.gameObject); } );

			_newText.DOFade(0f, 1.3f).SetEase(Ease.OutCubic);
		}
	}

	private void CleanSkills()
	{
		// Destroys each skill button and empties skillsList, so the next fighter starts with none.
		foreach(SkillTooltipButton rt in skillsList)
			Destroy(rt.gameObject);

		skillsList.Clear();
	}

	private void RefreshFighterHealth(bool consumable = false)
	{
		if (CurrentFighter == null)
		{
			return;
		}

		var _health = CurrentFighter.GetCurrentHealth();
		
		// At zero health the bar is hidden and set to 0, but the text still shows current/max, for
		// example "0/120".
		if(_health != 0)
		{
			healthSlider.gameObject.SetActive(true);
			healthSlider.value = CurrentFighter.GetHealthProgress();
		}
		else
		{
			healthSlider.gameObject.SetActive(false);
			healthSlider.value = 0;
		}
		
		sliderHealthTxt.text = _health + "/" +  CurrentFighter.GetMaxHealth();


		// After a consumable, the consumable bar gets the same value with effects, and the model's
		// _DamageRange material value is set to the health progress.
		if(consumable)
		{
			BarAnimation(consumableSliderHealthTxt, consumableHealthSlider, healthSlider.value, sliderHealthTxt.text, useAnimations, consumableHealthParticles, consumableHealthClip, true);

			if(this.parent.FighterGO != null)
			{
				currentFighterRenderer = this.parent.FighterGO.GetComponentInChildren<SkinnedMeshRenderer>();
				if(currentFighterRenderer != null)
				{
					currentFighterRenderer.material.SetFloat("_DamageRange", (float)CurrentFighter.GetHealthProgress());
				}
			}
		}

		// The heal button is on whenever the bar is below full, zero health included. RefreshTasks
		// runs afterwards and disables it while a healing task is active.
		parent.ToggleButton(healBtn.gameObject, (healthSlider.value < 1f) );
		
		RefreshTasks();
	}

	private void RefreshFighterTraining(bool consumable = false)
	{
		trainingSlider.Initialize(CurrentFighter);
		
		if(consumable)
		{
			// The consumable training bar is rebuilt only after a consumable, with animations,
			// easing, particles and sound.
			consumablesTrainingSlider.Initialize(CurrentFighter, useAnimations, animationsEase, consumableTrainingParticles, consumableTrainingClip);
		}
		
		RefreshTasks();
	}

	private void RefreshFighterXP(bool consumable = false)
	{
		string error = null;

		int needed = CurrentFighter.Data.GetNeededExpToNextLevel();
		float progress;
		int relativeExp;
		bool needsPromotion;

		relativeExp = CurrentFighter.Data.GetRelativeExpToNextLevel();
		needsPromotion = (CurrentFighter.Data.CanLevelUp() || CurrentFighter.Data.CanPromote());

		// When nothing is needed for the next level the bar is hidden, but at max level the block
		// below forces it back on, full, with "MAX.". Otherwise the text is needed followed by
		// relativeExp.
		if(needed == 0)
		{
			expSlider.gameObject.SetActive(false);
		}
		else
		{
			expSlider.gameObject.SetActive(true);

			progress = CurrentFighter.Data.GetExpProgress();
			expSlider.value = progress;

		}

		if(CurrentFighter.Data.IsMaxLevelReached())
		{
			sliderExperienceTxt.text = "MAX.";
			expSlider.gameObject.SetActive(true);
			expSlider.value = 1f;
		}
		else
		{
			sliderExperienceTxt.text = needed + "/" + relativeExp;
		}

		if(consumable)
		{
			BarAnimation(consumableSliderXPTxt, consumableXPSlider, expSlider.value, sliderExperienceTxt.text, useAnimations, consumableXPParticles, consumableXPClip, false);
		}

		// The free-building error is looked up only while a level-up or promotion is possible;
		// otherwise error stays null.
		if(needsPromotion)
		{
			if(CityManager.Instance != null)
			{
				TrainingBuilding trainingBuilding;
				error = CityManager.Instance.FindFreeTrainingBuilding(CurrentFighter, out trainingBuilding);
			}
		}
		
		// A non-empty error shows the error box, its parent object included.
		if (!string.IsNullOrEmpty(error))
		{
			cantPromoteError.transform.parent.gameObject.SetActive(true);
			cantPromoteError.text = error;
			cantPromoteError.ArabicFix();
		}
		else
		{
			cantPromoteError.transform.parent.gameObject.SetActive(false);
		}

		// At max level the promote button is replaced by the max-level marker. Below max level the
		// button is enabled only when a promotion is pending and a building is free.
		if(CurrentFighter.Data.IsMaxLevelReached())
		{
			maxLevelReached.gameObject.SetActive(true);
			promoteBtn.gameObject.SetActive(false);
		}
		else
		{
			maxLevelReached.gameObject.SetActive(false);
			promoteBtn.gameObject.SetActive(true);

			parent.ToggleButton(promoteBtn.gameObject, needsPromotion && string.IsNullOrEmpty(error));
		}

		// While the promote button is interactable, it pulses from its current scale to 1.1 and
		// back, 0.8 seconds each way, without end; the tween is made once and reused. Otherwise,
		// Restart followed by Pause returns the button to its start scale and stops the tween.
		if(promoteBtn.interactable)
		{
			if(levelUpTweener == null)
			{
				levelUpTweener = DOTween.To(() => promoteBtn.transform.localScale, x => promoteBtn.transform.localScale = x, Vector3.one * 1.1f, 0.8f).SetLoops(-1, LoopType.Yoyo);
			}
			else
			{
				levelUpTweener.Play();
			}
		}
		else
		{
			if(levelUpTweener != null)
			{
				levelUpTweener.Restart();
				levelUpTweener.Pause();
			}
		}

		// Training is offered only when there is no building error and training is below
		// FighterManager's maximum. Since error is filled only for pending promotions, in all
		// other cases the cap alone decides.
		bool isTrainingEmpty = string.IsNullOrEmpty(error) && !(CurrentFighter.Data.training == FighterManager.Instance.maxTraining);
		parent.ToggleButton(trainBtn.gameObject, isTrainingEmpty);

		// The label reads LEVEL_UP unless the current rank and meta level allow a promotion.
		string keyOfLevelUpText = !FighterManager.Instance.CanPromote(CurrentFighter.Data.GetCurrentRank(), CurrentFighter.Data.GetMetaLevel()) ? "LEVEL_UP" : "_PROMOTE";
		promoteTxt.text = RebornLocalization.Get(keyOfLevelUpText);
		promoteTxt.ArabicFix();
	}
	
	private void SetUnlocks()
	{
		scrollFitter.UpdateBounds();

		// Unlock levels come from the fighter's initial rank, not its current one.
		int rank = CurrentFighter.Data.initialRank;
		int unlockLvl;
		bool hasUnlock;
		
		
		unlockLvl = FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.Helmet);
		hasUnlock = CurrentFighter.Data.HasUnlock(UnlockTypes.Helmet, 0);
		helmetItem.Initialize(CurrentFighter.Data.GetItem(SlotType.Head), unlockLvl, hasUnlock);
		
		betterHelmet.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.Head);
		
		// The two utility slots take their unlock levels from indices 0 and 1.
		unlockLvl = FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.UtilSlot, 0);
		hasUnlock = CurrentFighter.Data.HasUnlock(UnlockTypes.UtilSlot, -1);
		utility0Item.Initialize(CurrentFighter.Data.GetItem(SlotType.Utility1), unlockLvl, hasUnlock);
		
		betterUtility0.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.Utility1);
		
		unlockLvl = FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.UtilSlot, 1);
		hasUnlock = CurrentFighter.Data.HasUnlock(UnlockTypes.UtilSlot, 1);
		utility1Item.Initialize(CurrentFighter.Data.GetItem(SlotType.Utility2), unlockLvl, hasUnlock);
		
		betterUtility1.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.Utility2);

		if(CurrentFighter.Data.type != FighterTypes.HERO)
		{
			helmetItem.gameObject.SetActive(true);
			leftItem.gameObject.SetActive(true);

			rightItem.gameObject.SetActive(true);
			utility0Item.gameObject.SetActive(true);
			utility1Item.gameObject.SetActive(true);
			
			// Weapon slots follow the catching type: NO_WEAPONS hides both, RIGHT_ONLY hides the
			// left, LEFT_ONLY hides the right, and any other type shows both with their items.
			if(fighterCatching == WeaponCatchingTypes.NO_WEAPONS)
			{
				leftItem.gameObject.SetActive(false);
				rightItem.gameObject.SetActive(false);
			}
			else
			{
				if(fighterCatching == WeaponCatchingTypes.RIGHT_ONLY)
				{
					leftItem.gameObject.SetActive(false);
				}
				else
				{
					leftItem.gameObject.SetActive(true);
					leftItem.Initialize(CurrentFighter.Data.GetItem(SlotType.LeftWeapon));
					betterLeft.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.LeftWeapon);
				}
				
				if(fighterCatching == WeaponCatchingTypes.LEFT_ONLY)
				{
					rightItem.gameObject.SetActive(false);
				}
				else
				{
					rightItem.gameObject.SetActive(true);
					rightItem.Initialize(CurrentFighter.Data.GetItem(SlotType.RightWeapon));
					betterRight.Initialize(CurrentFighter.Data, CurrentFighter.GladiatorStats, SlotType.RightWeapon);
				}
			}
		}
		else
		{
			// Heroes show no equipment slots.
			helmetItem.gameObject.SetActive(false);
			leftItem.gameObject.SetActive(false);
			rightItem.gameObject.SetActive(false);
			utility1Item.gameObject.SetActive(false);
			utility0Item.gameObject.SetActive(false);
		}
	}
	
	private void RefreshConsumablesBar()
	{
		// Copies the main bars into the consumable overlay. Health is shown as a truncated
		// percent; for example, 0.756 becomes "75 %".
		consumableXPSlider.gameObject.SetActive(expSlider.isActiveAndEnabled);
		consumableXPSlider.value = expSlider.value;
		consumableSliderXPTxt.text = sliderExperienceTxt.text;
		
		consumableHealthSlider.gameObject.SetActive(healthSlider.isActiveAndEnabled);
		consumableHealthSlider.value = healthSlider.value;
		consumableSliderHealthTxt.text = string.Format("{0} %", (int)(healthSlider.value * 100));
		
		consumablesTrainingSlider.Initialize(CurrentFighter);
		
		consumablesGroup.DOFade(1, consumablesIntroAnimation ? animationFadeTime : 0);
	}

	private void RefreshTasks()
	{
		TaskTypes _type;

		// All task labels and stored tasks are reset first, so only tasks still active for this
		// fighter show.
		healTaskTime.gameObject.SetActive(false);
		healTaskMsg.gameObject.SetActive(false);
		trainTaskTime.gameObject.SetActive(false);
		trainTaskMsg.gameObject.SetActive(false);
		levelUpTaskTime.gameObject.SetActive(false);
		levelUpTaskMsg.gameObject.SetActive(false);

		trainingTask = null;
		levelingUpTask = null;

		List<Task<TaskTypes>> _tasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(CurrentFighter);

		foreach(Task<TaskTypes> _task in _tasks)
		{
			_type = _task.type;

			switch(_type)
			{
			// A healing task writes its time once and disables the heal button; Update does not
			// tick this text.
			case TaskTypes.HEALING:
				healTaskTime.gameObject.SetActive(true);
				healTaskTime.text = _task.GetAutoFormatedDate();
				healTaskMsg.gameObject.SetActive(true);
				healBtn.interactable = false;
				break;
			case TaskTypes.TRAINING:
				// Training and level-up tasks are kept so Update can tick their timers. The
				// level-up message text is not set here.
				trainingTask = _task;
				trainTaskTime.gameObject.SetActive(true);
				trainTaskMsg.gameObject.SetActive(true);
				trainTaskMsg.text = RebornLocalization.Get("GLADIATOR_TRAINING_STATUS");
				trainTaskMsg.ArabicFix();
				trainBtn.interactable = false;
				break;
			case TaskTypes.LEVELING_UP:
				levelingUpTask = _task;
				levelUpTaskTime.gameObject.SetActive(true);
				levelUpTaskMsg.gameObject.SetActive(true);
				break;
			}
		}

		// When no training task is running, lost training shows its remaining time and a loss
		// message. This time stays fixed until the next refresh.
		if(trainingTask == null)
		{
			if(CurrentFighter.Data.HasTrainingLost())
			{
				trainTaskTime.gameObject.SetActive(true);
				trainTaskTime.text = Task<TaskTypes>.GetFormatedDate(CurrentFighter.GetTrainingLostReaiminngSeconds());
				trainTaskMsg.gameObject.SetActive(true);
				trainTaskMsg.text = RebornLocalization.Get("GLADIATOR_TRAINING_LOSS_STATUS");
				trainTaskMsg.ArabicFix();
			}
		}
	}

	/// <summary>
	/// Sets slider bar and text, a particle and play a sound
	/// </summary>
	private void BarAnimation(Text sliderText, Slider sliderBar, float finalValue, string finalValueText, bool animation, GameObject particles, AudioClip sound, bool _healingBar)
	{
		// The sound and particles play first. A hidden bar is shown from 0 before being set; the
		// healing bar then shows a truncated percent, while other bars use finalValueText.
		if (sound != null)
		{
			SoundManager.Instance.Play2DSound(sound);
		}

		if (particles != null)
		{
			ParticleSystemManager.Instance.Emit(particles, sliderBar.transform.position);
		}

		if (!sliderBar.isActiveAndEnabled)
		{
			sliderBar.value = 0;
			sliderBar.gameObject.SetActive(true);
		}

		sliderBar.value = finalValue;

		if(_healingBar)
		{
			sliderText.text = string.Format("{0}%", (int)(sliderBar.value * 100));
		}
		else
		{
			sliderText.text = finalValueText;
		}
	}

	#endregion
}
