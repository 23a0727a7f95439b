/*
 * Runs a fighter customization screen. The fighter passed to OpenWithFighter is edited in place,
 * while m_originalData holds a snapshot taken at open time. Each tint or style change is written
 * into Fighter.savableSkinConfig and re-rendered on the 3D model; CalculateCost then prices it by
 * diffing the working config against the snapshot. A small FSM, always entered with this window as
 * the "Own" parameter, decides which UI modules are visible for the current part and slot
 * selection. OnApplyButton checks owned tints, wildcards and hard coins before ApplyCallback
 * re-snapshots, consumes inventory and saves, while closing or switching fighter restores the
 * snapshot through ResetFighter. In ShopMode a rotating three-tint offer is loaded from or written
 * to save data and its countdown is refreshed from Update.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class CustomizationWindow : GFFWindow
{
	/// <summary>
	/// ShopMode prices every change and shows the timed offers. FreeMode skips the cost list and,
	/// unless m_showDebugGroup is set, builds the inventory only from tints flagged ShowInFTUE and
	/// closes after a successful apply. None is passed to OpenWithFighter to mean "keep whatever
	/// mode is current".
	/// </summary>
	public enum UIMode { None, ShopMode, FreeMode }

	/// <summary>
	/// Raised from OnTintSelected once a tint has been applied to a slot; having any subscriber
	/// also makes that handler run TutorialOnTintSelected first.
	/// </summary>
	public event OnCloseHandler OnTutorialStageFinished;
	/// <summary>
	/// Created in Awake with the five customization states. Every ChangeState call in this class
	/// passes a Hashtable holding "Own" = this, which CustomizationAbstractState reads to reach the
	/// window.
	/// </summary>
	public FSM Fsm { get; private set; }

	/// <summary>
	/// Holds the same FighterData reference given to OpenWithFighter, not a copy, so every edit
	/// lands directly on that object until ResetFighter copies the snapshot values back.
	/// </summary>
	public FighterData Fighter { get; protected set; }
	public GameObject FighterGO { get; private set; }
	public GameObject ItemGO { get; private set; }
	/// <summary>
	/// Set on every open from the server time's Ticks cast to int, which in the default unchecked
	/// context keeps only the low 32 bits. ApplyCallback passes it to each GladiatorCustomize event
	/// so the events of one session share an id.
	/// </summary>
	private int customizationId;

	public BodyPartType SelectedBodyPart
	{
		get { return m_selectedPart; }
	}

	/// <summary>
	/// Changing the mode through this setter destroys the inventory slots, because which tints get
	/// a slot depends on the mode (CreateInventory filters in FreeMode); ConfigureInventory
	/// rebuilds them when it next finds the list empty.
	/// </summary>
	public UIMode Mode
	{
		get { return m_mode; }
		set
		{
			// Assigning the same mode again keeps the existing inventory.
			if (m_mode != value)
			{
				DestroyInventory();
			}
			m_mode = value;
		}
	}

	protected override void Awake()
	{
		// The states are registered here, before base.Awake, so the FSM exists before any later
		// Open or selection call switches states.
		Fsm = FSM.CreateFSM(this);
		Fsm.AddFSMState(initState, setColorState, selectedColorState, setStyleState, selectedStyleState);

		base.Awake();

		// The debug group is only shown while playing inside the editor and with m_showDebugGroup
		// set; builds always hide it.
		if ((m_debugGroup != null) && Application.isPlaying)
			m_debugGroup.gameObject.SetActive(Application.isEditor && m_showDebugGroup);
	}

	private void Start()
	{
		// Builds the inventory slots once; ConfigureInventory also builds them if they were
		// destroyed by a mode change.
		CreateInventory();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	private void Update()
	{
		// The countdown check runs every frame but RefreshOfferTimer only does work once per
		// second, when unscaled time passes m_nextOfferTimerUpdate.
		if (m_mode == UIMode.ShopMode)
		{
			if (Time.unscaledTime > m_nextOfferTimerUpdate)
			{
				RefreshOfferTimer();
			}
		}

		if (m_autoScrollToOffer)
		{
			// Scrolls down at 1/0.2 normalized units per second, so a full scroll from the top (1)
			// reaches the bottom (0) in about 0.2 seconds of unscaled time, where the flag is
			// cleared.
			float position = m_scrollRect.verticalNormalizedPosition - Time.unscaledDeltaTime / 0.2f;
			if (position <= 0f)
			{
				position = 0f;
				m_autoScrollToOffer = false;
			}
			m_scrollRect.verticalNormalizedPosition = position;
		}
	}

	#region BUTTONS HANDLER
	protected override void HandleBackgroundClicked(GameObject _source)
	{
		// A click outside the panel goes through the same unapplied-changes check as closing every
		// window.
		OnCloseAll();
	}

	public override void Close(bool _withAnimation = true)
	{
		// Order matters: HUD resources are restored, the fighter is reverted to the snapshot
		// without re-rendering, and only then is the pending save written, so unapplied edits are
		// not in the fighter data when SaveGame runs.
		if (CityHud.Instance != null)
		{
			CityHud.Instance.RestoreResources();
		}

		ResetFighter(false);
		m_customizationDetailView.OnWindowClose();

		// m_saveOnClose is set by a rename or offer regeneration that happened while edits were
		// pending.
		if (m_saveOnClose)
		{
			SaveGameManager.Instance.SaveGame();
		}
		m_highlightApply.gameObject.SetActive(false);

		// The rendered model and the render view are torn down last, after the data has been
		// reverted and saved.
		RemoveFighter();
		ObjectRenderer.Instance.Close(true);

		base.Close(_withAnimation);
	}

	public void OnTryToClose()
	{
		// With unapplied edits the player is asked first; accepting reverts the edits and clears
		// the cost, then calls this method again, which now finds no changes and closes.
		if (HasAnyChanges())
		{
			if (CityHud.Instance != null)
			{
				CityHud.Instance.yesNoWindow.Open(accept =>
				{
					if (accept)
					{
						ResetFighter(false);
						ClearCost();
						gameObject.SetActive(true);
						OnTryToClose();
					}
					else
					{
						// Declining keeps the edits and only re-shows the model and recomputes the
						// cost.
						RefreshFighterView();
					}
				}, "UNAPPLIED_CHANGES_TITLE", "UNAPPLIED_CHANGES_BODY");
			}
			else
			{
				ResetFighter(false);
				ClearCost();
				gameObject.SetActive(true);
				OnTryToClose();
			}
		}
		else
		{
			ResetFighter(false);
			m_customizationDetailView.OnWindowClose();
			Close(false);
		}
	}

	public void OnCloseAll()
	{
		// Same confirm flow as OnTryToClose, but the end step closes every window through
		// GFFWindow.CloseAll instead of just this one.
		if (HasAnyChanges())
		{
			if (CityHud.Instance != null)
			{
				CityHud.Instance.yesNoWindow.Open(accept =>
				{
					if (accept)
					{
						ResetFighter(false);
						ClearCost();
						GFFWindow.CloseAll(null);
					}
					else
					{
						RefreshFighterView();
					}
				}, "UNAPPLIED_CHANGES_TITLE", "UNAPPLIED_CHANGES_BODY");
			}
			else
			{
				ResetFighter(false);
				ClearCost();
				GFFWindow.CloseAll(null);
			}
		}
		else
		{
			GFFWindow.CloseAll(null);
		}
	}

	public void OpenWithFighter(FighterData fighter, bool keepSelection = false, UIMode mode = UIMode.None)
	{
		base.Open();

		// A new session id per open; see customizationId.
		customizationId = (int)TimeManager.Instance.GetServerTime().Ticks;
		if (CityHud.Instance != null)
		{
			// Restricts the HUD resource bar to the resources this screen can spend; Close
			// restores it.
			CityHud.Instance.EnableSpecificResources(ResourceTypes.GOLD, ResourceTypes.WOOD, 
				ResourceTypes.STONE, ResourceTypes.IRON, ResourceTypes.CUSTOMIZATION_WILDCARD);
		}

		// An explicit mode goes through the Mode setter, which drops the inventory if the mode
		// changed. With None, the current mode is kept, and only a window that never had a mode
		// falls back to ShopMode.
		if (mode != UIMode.None)
		{
			Mode = mode;
		}
		else if (m_mode == UIMode.None)
		{
			DestroyInventory();
			m_mode = UIMode.ShopMode;
		}

		// allowSwitchOff doubles as the "shop mode" flag for slot selection: only in ShopMode may
		// no color slot be selected; in the other modes SetActiveModules and SetSelectedColorSlot
		// force one to stay selected.
		m_slotGroup.allowSwitchOff = (m_mode == UIMode.ShopMode);

		// The snapshot is taken before Fighter is assigned; HasAnyChanges, CalculateCost,
		// ResetFighter and every slot's default color compare against it.
		m_originalData = fighter.CreateCopy();
		Fighter = fighter;		
		// Gender must be known before ReadStyles, which keeps only prefab variants of the same
		// gender.
		m_isFemale = IsFemale(Fighter);

		// Trim
		string gladiatorName = Fighter.name;
		// Names longer than 22 characters are cut, e.g. a 25-character name shows its first 22
		// characters.
		m_fighterName.text = (gladiatorName.Length <= 22) ? gladiatorName : gladiatorName.Substring(0, 22);

		#region Body Customization
		ReadStyles();
		// Clears the slot selection left from a previous fighter before a body part is selected.
		SetSelectedColorSlot(-1);
		// Without keepSelection the Armor part is selected. Prev/next navigation keeps the current
		// part, except that a Beard selection is not carried over to a female fighter.
		if ((m_isFemale && (m_selectedPart == BodyPartType.Beard)) || (!keepSelection))
		{
			SetSelected(BodyPartType.Armor);
			m_defaultPart.isOn = true;
		}
		else
		{
			SetSelected(m_selectedPart);
		}

		m_maleSlots.SetActive(!m_isFemale);
		m_femaleSlots.SetActive(m_isFemale);

		m_customizationDetailView.ActiveModule(this, true);
		#endregion

		#region Bottom Panel
		// Cost starts empty for a freshly opened fighter; ConfigureInventory then reloads owned
		// tint counts from the save data.
		ClearCost();
		SetPurchaseState(false);
		ConfigureInventory();
		#endregion

		if (m_mode == UIMode.ShopMode)
		{
			// The offer must be loaded or generated before ConfigureSpecialOffer builds its slots
			// and before the timer reads m_nextOffer.
			LoadOrGenerateOffer();
			ConfigureSpecialOffer();
			RefreshOfferTimer();
		}

		// Show the Bottom or Top Offerfrom scroll or inventory
		m_offerInventoryBottom.SetActive((m_mode == UIMode.ShopMode));

		// In ShopMode each fixed offer slot is moved to sibling position n so the slots keep their
		// array order in the layout.
		for (int n = 0; n < m_offerInventory.Length; n++)
		{
			m_offerInventory[n].gameObject.SetActive((m_mode == UIMode.ShopMode));

			if (m_mode == UIMode.ShopMode)
				m_offerInventory[n].transform.SetSiblingIndex(n);
		}

		for (int n = 0; n < m_offerInventory2.Length; n++)
		{
			m_offerInventory2[n].gameObject.SetActive((m_mode == UIMode.ShopMode));
			if (m_mode == UIMode.ShopMode)
				m_offerInventory2[n].transform.SetSiblingIndex(n);
		}

		// The previous/next buttons only appear when the save holds more than one fighter.
		bool areMoreFighters = GameFSM.gameData.fighters.Count > 1;

		for(int i=0; i < m_prevNextButtons.Length; i++)
		{
			m_prevNextButtons[i].SetActive(areMoreFighters);
		}

		// See DelayedEnableScroll: the content size fitter is cycled after all the layout changes
		// above.
		StartCoroutine(DelayedEnableScroll());
	}

	private IEnumerator DelayedEnableScroll()
	{
		// Disabling the ContentSizeFitter for one frame and enabling it again at the end of that
		// frame makes it recompute the scroll content size after the children were shown, hidden
		// or reordered.
		ContentSizeFitter sizeFitter = m_scrollRect.GetComponentInChildren<ContentSizeFitter>();
		sizeFitter.enabled = false;
		yield return new WaitForEndOfFrame();
		sizeFitter.enabled = true;
	}

	public abstract partial class CustomizationAbstractState : FSM.FSMState
	{
		/// <summary>
		/// Stores the parameters and the owning window taken from the "Own" key; when entered with
		/// no parameters, m_own keeps whatever the state last received.
		/// </summary>
		public override void Enter(Hashtable parameters = null)
		{
			base.Enter(parameters);
			if (parameters != null)
			{
				m_parameters = parameters;
				m_own = parameters["Own"] as CustomizationWindow;
			}
		}
	}

	[Serializable]
	public partial class InitState : CustomizationAbstractState
	{
		public override void Enter(Hashtable parameters = null)
		{
			base.Enter(parameters);
			// Nothing selected: only the offers module is visible.
			m_own.SetActiveModules(true, false, false, false);
		}
	}
	[Serializable]
	public partial class SetColorState : CustomizationAbstractState
	{
		public override void Enter(Hashtable parameters = null)
		{
			base.Enter(parameters);
			// A part without styles is selected but no slot yet: offers plus the color slots.
			m_own.SetActiveModules(true, true, false, false);
		}
	}
	[Serializable]
	public partial class SelectedColorState : CustomizationAbstractState
	{
		public override void Enter(Hashtable parameters = null)
		{
			base.Enter(parameters);
			// A color slot is selected on a part without styles: color slots plus the tint
			// inventory.
			m_own.SetActiveModules(false, true, true, false);
		}
	}
	[Serializable]
	public partial class SetStyleState : CustomizationAbstractState
	{
		public override void Enter(Hashtable parameters = null)
		{
			base.Enter(parameters);
			// A part with styles is selected but no slot yet: offers plus the style module.
			m_own.SetActiveModules(true, false, false, true);
		}
	}
	[Serializable]
	public partial class SelectedStyleState : CustomizationAbstractState
	{
		public override void Enter(Hashtable parameters = null)
		{
			base.Enter(parameters);
			// A slot is selected on a part with styles: tint inventory plus the style module.
			m_own.SetActiveModules(false, false, true, true);
		}
	}

	public void SetActiveModules(bool moduleCustomizationOffers = true, bool moduleCustomizationSetColors = false,
		bool moduleCustomizationInventaryColors = false, bool moduleCustomizationStyle = false)
	{
		// Outside ShopMode the offers module is never shown and the tint inventory always is,
		// whatever the state asked for.
		if (!m_slotGroup.allowSwitchOff)
		{
			moduleCustomizationOffers = false;
			moduleCustomizationInventaryColors = true;
		}
		m_moduleCustomizationOffers.gameObject.SetActive(moduleCustomizationOffers);
		m_moduleCustomizationSetColors.gameObject.SetActive(moduleCustomizationSetColors);
		m_moduleCustomizationInventaryColors.gameObject.SetActive(moduleCustomizationInventaryColors);
		m_moduleCustomizationStyle.gameObject.SetActive(moduleCustomizationStyle);
		// The hint shown when nothing is selected appears only when neither the color slots nor
		// the style module is visible.
		m_moduleUnselectInfo.SetActive(!moduleCustomizationSetColors && !moduleCustomizationStyle);
	}
	#endregion

	public void InstantiateAndRenderFighter(FighterData fighter, RectTransform renderTarget, Action<GameObject, Texture> callback)
	{
		// Any previously rendered object is destroyed before the async load starts, so the render
		// view never holds two fighters.
		ObjectRenderer.Instance.DestroyInstantiatedObject();
		InstantiateFighter(fighter, ((x, justInstantiated) =>
		{
			ObjectRenderer.Instance.ShowPlane = true;

			// Falls back to a 512x512 render texture when there is no HUD camera to measure
			// renderTarget with.
			Vector2 rectTransformSize = new Vector2(512, 512);
			if (CityHud.Instance != null)
			{
				var camera = CityHud.Instance.hudCamera;
				rectTransformSize = ObjectRenderer.GetRectTransformSizeInPixels(camera, renderTarget);
			}

			// On first instantiation the model gets an orbit component, an enabled Animator, a new
			// render view with camera values 15, 10 and 30, and head tracking toward the render
			// camera; otherwise the existing view gets the same camera values and a new texture.
			if (justInstantiated)
			{
				OrbitalObject orbitalObject = FighterGO.AddComponent<OrbitalObject>();
				orbitalObject.ToggleRotateArroundCenterOfMass();
				Animator animator = FighterGO.GetComponent<Animator>();
				animator.enabled = true;
				Texture renderTexture = ObjectRenderer.Instance.OpenInstantiated(FighterGO, "FIGHTER_WINDOW_3D", (int)rectTransformSize.x, (int)rectTransformSize.y, 15f, 10f, 30f);

				FighterCityController fighterCityController = FighterGO.GetComponent<FighterCityController>();
				fighterCityController.ToogleLookAt(ObjectRenderer.Instance.Cam.transform);

				callback(FighterGO, renderTexture);
			}
			else
			{
				ObjectRenderer.Instance.SetCameraAttributes(15f, 10f, 30f);
				ObjectRenderer.Instance.CreateRenderTexture((int)rectTransformSize.x, (int)rectTransformSize.y);
				callback(FighterGO, ObjectRenderer.Instance.GetRenderTexture());
			}

			// Runs after the model is ready so the head focus matches the currently selected part.
			FocusOnHeadCheck();
		}));
	}

	public void InstantiateFighter(FighterData fighter, Action<GameObject, bool> callback)
	{
		// Cancels any pending load and destroys the previous model so a late callback from an
		// older request cannot replace the new fighter.
		RemoveItem();
		RemoveFighter();

		// The "_DETAIL" suffix gives this screen's load request its own id, which RemoveFighter
		// uses to cancel it.
		fighterAsyncId = fighter.id + "_DETAIL";
		bool isNotHero = (fighter.type != FighterTypes.HERO);
		FighterManager.Instance.InstantiateAsyncFighter(fighterAsyncId, fighter, isNotHero, false,
			((go, y) =>
			{
				// A model assigned in the meantime is destroyed before the loaded one takes its
				// place.
				if (FighterGO != null)
				{
					Destroy(FighterGO);
				}

				FighterGO = go;
				FighterGO.name = fighter.id;
				// This path always reports justInstantiated as true to the caller.
				callback(FighterGO, true);
				// Cleared once the load has finished so RemoveFighter no longer treats it as
				// pending.
				fighterAsyncId = string.Empty;
			}), null,
			FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY);
	}

	private void FocusOnHeadCheck()
	{
		BodyPartType bodyPart = m_selectedPart;
		// Hair and Beard zoom the detail view onto the head; every other part, and None, zooms
		// back out.
		if ((bodyPart == BodyPartType.Hair) || (bodyPart == BodyPartType.Beard))
		{
			m_customizationDetailView.FocusHead();
			return;
		}

		m_customizationDetailView.FocusHead(false);
	}

	public void RemoveItem()
	{
		if (ItemGO != null)
		{
			Destroy(ItemGO);
		}
	}

	public void RemoveFighter()
	{
		// Cancels a load that may still be in flight before destroying the current model, so
		// nothing spawns after removal.
		FighterManager.Instance.RemoveAsyncRequest(fighterAsyncId);
		fighterAsyncId = String.Empty;
		if (FighterGO != null)
		{
			Destroy(FighterGO);
		}
		FighterGO = null;
	}

	/// <summary>
	/// Handles the selection of a bodypart group through RadioButton behaviour.
	/// </summary>
	/// <param name="target"> The Toggle that targets one of the Gladiator's customizable bodyparts. </param>
	public void OnPartSelected(Toggle target)
	{
		if (target != null)
		{
			// The toggle's GameObject name must match a BodyPartType name exactly; any other name
			// becomes None.
			BodyPartType part = StrToBodyPart(target.name);
			if (target.isOn)
			{
				UIInteraction(string.Format("BodyPart_{0}", part));

				// Switching part turns off the previously selected color slot toggle, so no slot
				// of the old part stays selected.
				if (m_selectedColorToggle != null)
				{
					m_selectedColorToggle.isOn = false;
					m_selectedColorToggle = null;
				}

				m_selectedToggle = target;
				SetSelected(part);
			}
			else if (part == m_selectedPart)
			{
				SetSelected(BodyPartType.None);
			}
		}
	}

	/// <summary>
	/// Handles the selection of a tint slot through toggle behaviour.
	/// </summary>
	/// <param name="target"> The toggle holding the reference to a Slot. </param>
	public void OnColorSlotSelected(Toggle target)
	{
		if (target != null)
		{
			// The slot index is the toggle's position among its siblings, matching the slot
			// numbers used by SetTint and ResetTint (0–5 for armor, 0–1 for the small block).
			int slotIndex = target.transform.GetSiblingIndex();
			if (target.isOn)
			{
				UIInteraction(string.Format("Slot_{0}", slotIndex));
				// The old toggle is switched off by hand only when its group allows switch-off;
				// otherwise the toggle group is left to handle it.
				if ((m_selectedColorToggle != null) && (m_selectedColorToggle != target) && m_selectedColorToggle.group != null && m_selectedColorToggle.group.allowSwitchOff)
				{
					m_selectedColorToggle.isOn = false;
					m_selectedColorToggle = null;
				}

				m_selectedColorToggle = target;
				SetSelectedColorSlot(slotIndex);
				m_moduleCustomizationInventaryColors.gameObject.SetActive(true);
				m_moduleCustomizationOffers.gameObject.SetActive(false);
			}
			else if (slotIndex == m_selectedColorSlot)
			{
				// Deselecting a slot is only possible in ShopMode; in the other modes a slot stays
				// selected.
				if (m_slotGroup.allowSwitchOff)
				{
					BodyPartType part = m_selectedPart;
					// Skin and Tattoo have a single slot that must stay selected, so turning it
					// off is undone by switching the toggle back on.
					if (part != BodyPartType.Skin && part != BodyPartType.Tattoo)
					{
						SetSelectedColorSlot(-1);
						m_moduleCustomizationInventaryColors.gameObject.SetActive(false);
						m_moduleCustomizationOffers.gameObject.SetActive(true);
					}
					else
					{
						target.isOn = true;
					}
				}
			}

			// In ShopMode, if the list is scrolled near the bottom (below 0.2), it jumps back to
			// the top so the tint area is visible.
			if ((m_mode == UIMode.ShopMode) && (m_scrollRect.verticalNormalizedPosition < 0.2f))
			{
				m_scrollRect.verticalNormalizedPosition = 1f;
			}
		}
	}

	public void OnResetSlot(ColorSlot target)
	{
		if (target != null)
		{
			// Any selected tint is deselected first, since after the reset the slot no longer
			// shows that tint.
			if (m_selectedTintToggle != null)
			{
				m_selectedTintToggle.isOn = false;
				m_selectedTintToggle = null;
			}

			int slotIndex = target.transform.GetSiblingIndex();
			UIInteraction(string.Format("Reset_Slot_{0}", slotIndex));

			// ResetTint copies the slot's value back from the snapshot and re-renders the skin,
			// which also recomputes the cost.
			ResetTint(slotIndex);

			if (m_selectedPart == BodyPartType.Skin)
			{
				Fighter.savableSkinConfig.skinHSLConfig.skinHue = m_originalData.savableSkinConfig.skinHSLConfig.skinHue;
				Fighter.savableSkinConfig.skinHSLConfig.skinSaturation = m_originalData.savableSkinConfig.skinHSLConfig.skinSaturation;
				Fighter.savableSkinConfig.skinHSLConfig.skinLight = m_originalData.savableSkinConfig.skinHSLConfig.skinLight;
			}

			CalculateCost();
		}
	}

	public void OnTintSelected(ColorSlot target)
	{
		if (target != null)
		{
			// A tint is only applied when it carries an item and a color slot is currently
			// selected to receive it.
			if ((target.Item != null) && (m_selectedColorToggle != null))
			{
				if (target.isOn)
				{
					if (target.Data != null)
					{
						UIInteraction(string.Format("Tint_{0}", target.Data.key));
					}
					ColorSlot colorSlot = m_selectedColorToggle.GetComponent<ColorSlot>();
					// The selected slot button is recolored with the tint's gradient before the
					// color is written into the fighter data.
					colorSlot.SetTint(target.Item.Tint, target.Item.Gradient1, target.Item.Gradient2, target.Item.BottleType, false);

					// SetTint writes into Fighter.savableSkinConfig for the current part and slot
					// and re-renders, which in turn recomputes the cost.
					SetTint(target.Data, m_selectedColorSlot);
					m_selectedTintToggle = target;

					if (OnTutorialStageFinished != null)
					{
						TutorialOnTintSelected();
						OnTutorialStageFinished();
					}

					// The debug add/remove buttons are only usable while a tint is selected, since
					// they act on m_selectedTintToggle.
					if (m_debugGroup != null)
						m_debugGroup.interactable = true;
				}
				else if (target == m_selectedTintToggle)
				{
					m_selectedTintToggle = null;

					if (m_debugGroup != null)
						m_debugGroup.interactable = false;
				}
			}
		}
	}

	public void OnPrevButton()
	{
		// Same confirm pattern as closing: accepting moves on to the previous fighter, whose first
		// step reverts the edits; declining stays on this fighter.
		if (HasAnyChanges())
		{
			if (CityHud.Instance != null)
			{
				CityHud.Instance.yesNoWindow.Open(accept =>
				{
					if (accept)
					{
						gameObject.SetActive(true);
						PrevFighter(Fighter);
					}
					else
					{
						RefreshFighterView();
					}
				}, "UNAPPLIED_CHANGES_TITLE", "UNAPPLIED_CHANGES_BODY");
			}
			else
			{
				// Without a HUD there is no dialog; PrevFighter reverts the edits itself before
				// switching.
				PrevFighter(Fighter);
			}
		}
		else
			PrevFighter(Fighter);
	}

	public void OnNextButton()
	{
		// Mirror of OnPrevButton for the next fighter.
		if (HasAnyChanges())
		{
			if (CityHud.Instance != null)
			{
				CityHud.Instance.yesNoWindow.Open(accept =>
				{
					if (accept)
					{
						gameObject.SetActive(true);
						NextFighter(Fighter);
					}
					else
					{
						RefreshFighterView();
					}
				}, "UNAPPLIED_CHANGES_TITLE", "UNAPPLIED_CHANGES_BODY");
			}
			else
			{
				NextFighter(Fighter);
			}
		}
		else
			NextFighter(Fighter);
	}

	public void OnPrevStyleButton()
	{
		// Style changes are ignored while the detail view reports itself busy.
		if (m_customizationDetailView.IsBusy) return;
		UIInteraction(string.Format("StyleChange_{0}", m_selectedPart));

		m_selectedStyleIndex--;
		// Wraps around, e.g. with 4 styles index 0 steps back to -1 and becomes 3.
		if (m_selectedStyleIndex < 0) m_selectedStyleIndex += m_styleCount;
		SetStyle(m_selectedStyleIndex);
	}

	public void OnNextStyleButton()
	{
		if (m_customizationDetailView.IsBusy) return;
		UIInteraction(string.Format("StyleChange_{0}", m_selectedPart));

		m_selectedStyleIndex++;
		// Wraps around, e.g. with 4 styles index 3 steps to 4 and becomes 0.
		if (m_selectedStyleIndex >= m_styleCount) m_selectedStyleIndex -= m_styleCount;
		SetStyle(m_selectedStyleIndex);
	}

	/// <summary>
	/// Handles the Reset button behaviour to reset all body parts
	/// to their original values.
	/// </summary>
	public void OnResetButton()
	{
		UIInteraction("Reset_All");
		// All slot buttons of both blocks are reset, visible or not, before the fighter data is
		// restored from the snapshot.
		for (int j = 0; j < m_toggleBlock.Length; j++)
		{
			m_toggleBlock[j].ResetSlot();
		}

		for (int i = 0; i < m_toggleBlockSmall.Length; i++)
		{
			m_toggleBlockSmall[i].ResetSlot();
		}

		ResetFighter();
		// Re-runs the per-part reset so the selected part's style index and counter match the
		// restored data.
		OnResetPartButton();
	}

	public void OnResetPartButton()
	{
		UIInteraction(string.Format("Reset_Part_{0}", m_selectedPart));
		// Only parts with styles have a reset helper; Armor only gets its visible slot buttons
		// reset below.
		BodyPartType part = m_selectedPart;
		int i;
		switch (part)
		{
			case BodyPartType.Hair:
				TryResetHair();
				break;
			case BodyPartType.Beard:
				TryResetBeard();
				break;
			case BodyPartType.Skin:
				TryResetSkin();
				break;
			case BodyPartType.Tattoo:
				TryResetTattoo();
				break;
		}

		// Only the slot buttons currently shown for this part are reset.
		for (i = 0; i < m_toggleBlock.Length; i++)
		{
			if (m_toggleBlock[i].gameObject.activeInHierarchy)
				m_toggleBlock[i].ResetSlot();
		}

		for (i = 0; i < m_toggleBlockSmall.Length; i++)
		{
			if (m_toggleBlockSmall[i].gameObject.activeInHierarchy)
				m_toggleBlockSmall[i].ResetSlot();
		}

		// Hidden here directly, without a modification check.
		m_resetPartButton.SetActive(false);
	}

	public void OnOfferButton()
	{
		// Returns to the offers panel and releases the selected slot, the reverse of what
		// OnColorSlotSelected shows.
		m_moduleCustomizationInventaryColors.gameObject.SetActive(false);
		m_moduleCustomizationOffers.gameObject.SetActive(true);
		if (m_selectedColorToggle != null)
			m_selectedColorToggle.isOn = false;
		m_selectedColorToggle = null;
	}

	/// <summary>
	/// Handles the appliment of tints to the gladiator and reuired payments.
	/// If a payment is required, and no sufficient resources are currently
	/// available it shows the error message.
	/// </summary>
	public void OnApplyButton()
	{
		int hardCoinsRequired = 0;
		int tintsRequired = 0;
		int basicTintsRequired = 0;
		int mediumTintsRequired = 0;
		int premiumTintsRequired = 0;
		int skinTintsRequired = 0;

		// Hard-coin entries are summed. Each tint entry's shortfall is what it needs minus the
		// uses owned for its key, priced per bottle type. Example: an entry needing 2 of a key
		// with 1 owned and a unit price of 50 adds 50 to tintsRequired.
		for (int i = 0; i < m_costItems.Count; i++)
		{
			if (m_costItems[i].IsHardCoin)
			{
				hardCoinsRequired += m_costItems[i].Amount;
			}
			else
			{			
				string key = m_costItems[i].Data.key;
				int ownedCount = m_itemsOwned.ContainsKey(key) ? m_itemsOwned[key].uses : 0;
				int amount = m_costItems[i].Amount - ownedCount;
				if (amount > 0)
				{
					int unitPrice = GetPriceForTint(m_costItems[i].BottleType);
					tintsRequired += (unitPrice * amount);

					switch (m_costItems[i].BottleType)
					{
						case TintType.Basic: basicTintsRequired += amount; break;
						case TintType.Medium: mediumTintsRequired += amount; break;
						case TintType.Premium: premiumTintsRequired += amount; break;
						case TintType.Skin: skinTintsRequired += amount; break;
					}
				}
			}
		}

		// A tint shortfall takes precedence: in ShopMode it blocks the apply with an error, in
		// FreeMode the apply goes through anyway. Hard coins are only charged when no tint is
		// missing.
		if (tintsRequired > 0)
		{
			switch (m_mode)
			{
				case UIMode.ShopMode:
					string message = RebornLocalization.Get("NOT_ENOUGH_TINTS");
					ErrorMessageManager.Instance.ShowError(message);
					UIInteraction("NotEnoughTintsError");
					break;
				case UIMode.FreeMode:
					ApplyCallback(true);
					break;
			}
		}
		else if (hardCoinsRequired > 0)
		{
			GFFResourcesCollection coins = new GFFResourcesCollection(ResourceTypes.HARD_COIN, hardCoinsRequired);
			// The quantity returned is what would be left after paying; a negative value means the
			// player cannot afford it and the shop opens instead.
			int coinsLeft = GFFResourcesManager.Instance.TrySubstract(coins, transform).quantity;
			if (coinsLeft >= 0)
			{
				ApplyCallback(true);
			}
			else
			{
				OpenShopWindow();
			}
		}
		else
		{
			ApplyCallback(true);
		}
	}

	public void OnBuyOfferButton(UICustomizationItem item)
	{
		// item.Amount is used as the price in hard coins for a single bottle of the offered tint.
		if (item == null) return;

		GFFResourcesCollection price = new GFFResourcesCollection(ResourceTypes.HARD_COIN, item.Amount);
		int coinsLeft = GFFResourcesManager.Instance.TrySubstract(price, item.transform).quantity;
		if (coinsLeft >= 0)
		{
			UIInteraction(string.Format("Buy_{0}", item.Data.key));
			// A successful purchase is logged and exactly one use of the tint is added to the
			// saved inventory; ConfigureInventory then refreshes the displayed counts.
			EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, item.Amount, EventTracker.ResourcesEventsTypes.Purchase, item.Data.key);
			GameFSM.gameData.AddTintToInventory(item.Data.key, 1, item.Data.TintType);
			ConfigureInventory();
			UIGlowFlashAnim flashAnim = item.GetComponent<UIGlowFlashAnim>();
			if (flashAnim != null)
			{
				// Disabling and re-enabling the glow component restarts its flash animation.
				flashAnim.enabled = false;
				flashAnim.enabled = true;
			}
		}
		else
		{
			OpenShopWindow();
		}
	}

	public void OnRenameButton()
	{
		if (CityHud.Instance == null) return;
		UIInteraction("Rename");

		WriteTextWindow writeNameWindow = CityHud.Instance.OpenWriteTextWindow(Fighter.name, "NAME_FIGHTER_TITLE",
			FighterManager.FIGHTER_NAME_MAX_LENGH, null, new Text[] { m_fighterName });
		WriteTextWindow.WriteNameEndHandler writenameEnds = null;
		writenameEnds = (modifiedName =>
		{
			// The new name goes into both the working fighter and the snapshot, so a rename never
			// counts as an unapplied change.
			Fighter.SetFighterName(modifiedName);
			m_originalData.SetFighterName(modifiedName);
			// The handler removes itself so a later rename does not run it twice.
			writeNameWindow.OnWriteNameEnd -= writenameEnds;
			// With no other edits pending the game is saved right away; otherwise the save is
			// deferred to Close, which first reverts the fighter to the snapshot.
			if (!HasAnyChanges())
			{
				m_saveOnClose = false;
				SaveGameManager.Instance.SaveGame();
			}
			else
			{
				m_saveOnClose = true;
			}
		});

		writeNameWindow.OnWriteNameEnd += writenameEnds;
	}

	public void OnOfferButton_Inventory()
	{
		UIInteraction("OfferButton");
		// Update then scrolls the list to the bottom where the offers are.
		m_autoScrollToOffer = true;
	}
	#region BODY CUSTOMIZATION
	private void ReadStyles()
	{
		// Only variants of the fighter's class with the same gender as m_isFemale are collected;
		// m_variantIndex ends at the entry whose visual prefab is the fighter's current one, or
		// stays 0 if none matches.
		FighterManager.GladiatorClass fighterClass = FighterManager.Instance.GetFighterClass(Fighter.type);

		m_prefabVariants.Clear();
		m_variantIndex = 0;
		for (int i = 0; i < fighterClass.prefabsCollection.Length; i++)
		{
			FighterManager.CharacterInfo info = fighterClass.prefabsCollection[i];
			if (info.isFemale != m_isFemale)
				continue;

			m_prefabVariants.Add(info);
			if (info.visualPrefab == Fighter.visualPrefab)
			{
				m_variantIndex = m_prefabVariants.Count - 1;
			}
		}

		string detailConfigPath = FighterManager.Instance.GetVisualPrefabPath(Fighter.visualPrefab);
		FighterVisualAspectConfigurator aspectConfigurator = Resources.Load<FighterVisualAspectConfigurator>(detailConfigPath);
		m_beardIndex = 0;
		m_hairIndex = 0;

		// The tattoo style index is the saved detailIndex itself; tattoos have no name list.
		m_tattooIndex = Fighter.savableSkinConfig.detailIndex;

		// Without a configurator at that resource path the hair and beard lists keep their
		// previous contents, while both indices are reset to 0.
		if (aspectConfigurator != null)
		{
			var beardOptions = aspectConfigurator.beards;
			var hairOptions = aspectConfigurator.hairs;

			// Each list gets one extra leading entry: beard index 0 holds the eyebrows name and
			// hair index 0 an empty name. Example: 3 hair options give a 4-entry list, and a
			// hairName equal to the second option yields m_hairIndex 2.
			m_beardStyles = new string[beardOptions.Length + 1];
			m_hairStyles = new string[hairOptions.Length + 1];

			m_beardStyles[0] = aspectConfigurator.eyebrows;
			m_hairStyles[0] = string.Empty;

			for (int i = 0; i < beardOptions.Length; i++)
			{
				m_beardStyles[i + 1] = beardOptions[i];
				if (beardOptions[i] == Fighter.savableSkinConfig.beardName)
				{
					m_beardIndex = i + 1;
				}
			}

			for (int j = 0; j < hairOptions.Length; j++)
			{
				m_hairStyles[j + 1] = hairOptions[j];
				if (hairOptions[j] == Fighter.savableSkinConfig.hairName)
				{
					m_hairIndex = j + 1;
				}
			}

		}
	}

	private int GetFighterIndex(FighterData fighter)
	{
		// Linear search by id; returns -1 when the fighter is not in the save's fighter list.
		int index = -1;
		List<FighterData> fighters = GameFSM.gameData.fighters;
		for (int i = 0; i < fighters.Count; i++)
		{
			if (fighters[i].id == fighter.id)
			{
				index = i;
				break;
			}
		}

		return index;
	}

	private static BodyPartType StrToBodyPart(string str)
	{
		// Enum.IsDefined requires an exact, case-sensitive name match before parsing; anything
		// else maps to None.
		if (Enum.IsDefined(typeof(BodyPartType), str))
			return (BodyPartType)Enum.Parse(typeof(BodyPartType), str);
		return BodyPartType.None;
	}

	private static bool IsFemale(FighterData data)
	{
		// Gender comes from the character info that the fighter's class holds for its current
		// visual prefab.
		FighterManager.GladiatorClass fighterClass = FighterManager.Instance.GetFighterClass(data.type);
		FighterManager.CharacterInfo characterInfo = fighterClass.GetCharacterInfo(data.visualPrefab);
		return characterInfo.isFemale;
	}

	private void SetArmorSelected()
	{
		SkinManager.SavableSkinConfig originalConfig = m_originalData.savableSkinConfig;
		SkinManager.SavableSkinConfig gladiatorConfig = Fighter.savableSkinConfig;

		// Armor uses all six large slots: mask colors 1 to 5 and the bandage color, in the same
		// order as the armor cases of SetTint and ResetTint.
		SetToggleBlockSize(6);
		SetDefaultOrTint(m_toggleBlock[0], originalConfig.colorMask1, gladiatorConfig.colorMask1);
		SetDefaultOrTint(m_toggleBlock[1], originalConfig.colorMask2, gladiatorConfig.colorMask2);
		SetDefaultOrTint(m_toggleBlock[2], originalConfig.colorMask3, gladiatorConfig.colorMask3);
		SetDefaultOrTint(m_toggleBlock[3], originalConfig.colorMask4, gladiatorConfig.colorMask4);
		SetDefaultOrTint(m_toggleBlock[4], originalConfig.colorMask5, gladiatorConfig.colorMask5);
		SetDefaultOrTint(m_toggleBlock[5], originalConfig.colorBandage, gladiatorConfig.colorBandage);
		m_partTitle.text = RebornLocalization.Get("ARMOR_COLOR");
		FocusOnHeadCheck();
	}

	private void SetHairSelected()
	{
		SkinManager.SavableSkinConfig originalConfig = m_originalData.savableSkinConfig;
		SkinManager.SavableSkinConfig gladiatorConfig = Fighter.savableSkinConfig;

		// Hair has two small slots and its style cycles through m_hairStyles.
		SetDefaultOrTint(m_toggleBlockSmall[0], originalConfig.hairColor1, gladiatorConfig.hairColor1);
		SetDefaultOrTint(m_toggleBlockSmall[1], originalConfig.hairColor2, gladiatorConfig.hairColor2);
		m_toggleBlockSmall[1].interactable = true;

		m_selectedStyleIndex = m_hairIndex;
		m_styleCount = m_hairStyles.Length;
		FocusOnHeadCheck();
	}

	private void SetBeardSelected()
	{
		SkinManager.SavableSkinConfig originalConfig = m_originalData.savableSkinConfig;
		SkinManager.SavableSkinConfig gladiatorConfig = Fighter.savableSkinConfig;

		SetDefaultOrTint(m_toggleBlockSmall[0], originalConfig.beardColor1, gladiatorConfig.beardColor1);
		// Female fighters get a single beard slot; the second one is disabled and not
		// interactable.
		if (m_isFemale)
		{
			m_toggleBlockSmall[1].SetDisabled();
			m_toggleBlockSmall[1].interactable = false;
		}
		else
		{
			m_toggleBlockSmall[1].interactable = true;
			SetDefaultOrTint(m_toggleBlockSmall[1], originalConfig.beardColor2, gladiatorConfig.beardColor2);
		}

		m_selectedStyleIndex = m_beardIndex;
		m_styleCount = m_beardStyles.Length;
		FocusOnHeadCheck();
	}

	private void SetTattooSelected()
	{
		SkinManager.SavableSkinConfig originalConfig = m_originalData.savableSkinConfig;
		SkinManager.SavableSkinConfig gladiatorConfig = Fighter.savableSkinConfig;

		SetDefaultOrTint(m_toggleBlockSmall[0], originalConfig.colorDetail, gladiatorConfig.colorDetail);
		// Tattoo has one color slot; the second small slot is disabled.
		m_toggleBlockSmall[1].SetDisabled();
		m_toggleBlockSmall[1].interactable = false;

		m_selectedStyleIndex = m_tattooIndex;
		// Tattoo style count is fixed at 5, so the style index 0–4 is stored as detailIndex.
		m_styleCount = 5;
		FocusOnHeadCheck();
	}

	private void SetSkinSelected()
	{
		SkinManager.SavableSkinConfig originalConfig = m_originalData.savableSkinConfig;
		SkinManager.SavableSkinConfig gladiatorConfig = Fighter.savableSkinConfig;

		// Skin color is compared as HSL values rather than a Color, and its styles are the body
		// prefab variants.
		Vector3 hsvO = new Vector3(originalConfig.skinHSLConfig.skinHue, originalConfig.skinHSLConfig.skinSaturation, originalConfig.skinHSLConfig.skinLight);
		Vector3 hsvS = new Vector3(gladiatorConfig.skinHSLConfig.skinHue, gladiatorConfig.skinHSLConfig.skinSaturation, gladiatorConfig.skinHSLConfig.skinLight);
		SetDefaultOrSkin(m_toggleBlockSmall[0], hsvO, hsvS);
		m_toggleBlockSmall[1].SetDisabled();
		m_toggleBlockSmall[1].interactable = false;

		m_selectedStyleIndex = m_variantIndex;
		m_styleCount = m_prefabVariants.Count;
		FocusOnHeadCheck();
	}

	private void SetDefaultOrTint(ColorSlot slot, Color original, Color tint)
	{
		// An unchanged color shows as a plain swatch; a changed one is shown with its inventory
		// tint's gradient when an inventory entry of exactly that color exists.
		if (original == tint)
		{
			slot.SetTintMono(original);
			return;
		}

		TintReward data = FindDataForTint(tint);
		if (data != null)
		{
			slot.SetTint(data.Color, data.ColorGradient1, data.ColorGradient2, data.TintType, false);
		}
		else
		{
			slot.SetTintMono(tint);
		}
	}

	private void SetDefaultOrSkin(ColorSlot slot, Vector3 hsvOriginal, Vector3 hsvSkin)
	{
		TintReward data;
		Vector3 delta = hsvOriginal - hsvSkin;
		// Differences below 0.001 in squared length count as unchanged, e.g. a delta of (0.02,
		// 0.01, 0) gives 0.0005 and shows the original skin.
		if (delta.sqrMagnitude < 0.001f)
		{
			Color skin = SkinHSVToRGB(hsvOriginal.x, hsvOriginal.y, hsvOriginal.z);
			slot.SetTintMono(skin);
		}
		else
		{
			data = FindDataForSkin(hsvSkin);
			if (data != null)
			{
				slot.SetTint(data.Color, data.ColorGradient1, data.ColorGradient2, data.TintType, false);
			}
			else
			{
				Color skin = SkinHSVToRGB(hsvSkin.x, hsvSkin.y, hsvSkin.z);
				slot.SetTintMono(skin);
			}
		}
	}

	private TintReward FindDataForTint(Color tint)
	{
		for (int i = 0; i < m_inventory.Count; i++)
		{
			// We ignore skin tones because it can have the same color as minotaur skins
			if ((tint != m_inventory[i].Data.Color) || (m_inventory[i].Data.TintType == TintType.Skin))
				continue;

			return m_inventory[i].Data;
		}

		return null;
	}
	private TintReward FindDataForSkin(Vector3 hsv)
	{
		for (int i = 0; i < m_inventory.Count; i++)
		{
			if (m_inventory[i].Data.TintType != TintType.Skin)
				continue;

			// Requires exact float equality on all three of H, S and L.
			if ((m_inventory[i].Data.H == hsv.x) && (m_inventory[i].Data.S == hsv.y) && (m_inventory[i].Data.L == hsv.z))
				return m_inventory[i].Data;
		}

		return null;
	}

	/// <summary>
	/// Applies all changes associated with body part type.
	/// </summary>
	/// <param name="type">Body part type</param>
	private void SetSelected(BodyPartType type)
	{
		// The part is stored first because the per-part setters, the state choice and
		// CheckResetPartsButton all read m_selectedPart.
		m_selectedPart = type;
		if (type != BodyPartType.None)
		{
			bool showPartStyle = (type == BodyPartType.Skin);
			// Reset to 0 so that Armor, whose setter leaves it untouched, counts as a part without
			// styles and enters the color state.
			m_styleCount = 0;
			switch (type)
			{
				case BodyPartType.Armor:
					SetArmorSelected();
					break;
				case BodyPartType.Skin:
					SetSkinSelected();
					break;
				case BodyPartType.Hair:
					SetHairSelected();
					break;
				case BodyPartType.Beard:
					SetBeardSelected();
					break;
				case BodyPartType.Tattoo:
					SetTattooSelected();
					break;
			}

			// Skin shows the skin tint palette; every other part shows the basic palette.
			m_skinColors.SetActive(showPartStyle);
			m_basicColors.SetActive(!showPartStyle);

			if (m_styleCount > 0)
			{
				m_styleCounterText.text = string.Format("{0}/{1}", m_selectedStyleIndex + 1, m_styleCount);

				if (m_selectedPart == BodyPartType.Skin && m_isFemale)
				{
					m_styleImage.sprite = m_femaleBodySprite;
				}
				else
				{
					// The style icon is indexed by the part's enum value, and left empty when the
					// sprite array is shorter than that.
					m_styleImage.sprite = ((int)type < m_styleSprites.Length) ? m_styleSprites[(int)type] : null;
				}

				bool activateUI = true;
				// The style arrows are hidden when there is only one style or the part is Skin,
				// except in debug mode. The title key follows, e.g. Hair with arrows reads
				// "HAIR_STYLE", without them "HAIR_COLOR".
				if ((m_styleCount == 1) || (type == BodyPartType.Skin))
				{
					if (!m_showDebugGroup)
					{
						activateUI = false;
					}
				}

				for (int i = 0; i < m_styleChangeUI.Length; i++)
				{
					m_styleChangeUI[i].SetActive(activateUI);
				}

				if (activateUI)
				{
					m_partTitleSmall.text = RebornLocalization.Get(string.Format("{0}_STYLE", type.ToString().ToUpper()));
				}
				else
				{
					m_partTitleSmall.text = RebornLocalization.Get(string.Format("{0}_COLOR", type.ToString().ToUpper()));
				}

				Fsm.ChangeState(setStyleState, new Hashtable() { { "Own", this } });
			}
			else
			{
				Fsm.ChangeState(setColorState, new Hashtable() { { "Own", this } });
			}

			switch (type)
			{
				case BodyPartType.Armor:
					// Outside ShopMode a slot must always be selected, so Armor preselects its
					// primary slot for this prefab.
					if (m_mode != UIMode.ShopMode)
					{
						int primarySlot = GetPrimaryArmourSlot();
						m_toggleBlock[primarySlot].isOn = true;
						OnColorSlotSelected(m_toggleBlock[primarySlot]);
					}
					break;
				// Skin and Tattoo have a single slot, which is selected straight away in every
				// mode.
				case BodyPartType.Skin:
				case BodyPartType.Tattoo:
					m_toggleBlockSmall[0].isOn = true;
					OnColorSlotSelected(m_toggleBlockSmall[0]);
					break;
				default:
					// For Hair and Beard any slot selection is cleared; in ShopMode this can
					// re-enter SetSelected once, see SetSelectedColorSlot.
					SetSelectedColorSlot(-1);
					break;
			}

			// Any selected tint is released because it belonged to the previous part or slot.
			if (m_selectedTintToggle != null)
			{
				m_selectedTintToggle.isOn = false;
				m_selectedTintToggle = null;
			}
		}
		else
		{
			if (m_selectedToggle != null)
			{
				m_selectedToggle.isOn = false;
				m_selectedToggle = null;
			}
			// Deselecting a part turns its toggle off and returns the FSM to the initial state.
			Fsm.ChangeState(initState, new Hashtable() { { "Own", this } });
		}
		// Runs on both branches so the part reset button always reflects the new selection.
		CheckResetPartsButton();
	}

	/// <summary>
	/// Sets the maximum number of color buttons.
	/// </summary>
	/// <param name="maxSize">The number of buttons to show starting by index 0.</param>
	private void SetToggleBlockSize(int maxSize)
	{
		for (int i = 0; i < m_toggleBlock.Length; i++)
		{
			// Only the first maxSize slot buttons stay active; the others are hidden.
			this.m_toggleBlock[i].gameObject.SetActive((i < maxSize));
		}
	}

	private void SetSelectedColorSlot(int index)
	{
		m_selectedColorSlot = index;

		// A new slot choice always releases the selected tint.
		if (m_selectedTintToggle != null)
		{
			m_selectedTintToggle.isOn = false;
			m_selectedTintToggle = null;
		}

		if (index > -1)
		{
			// The state depends on whether the current part has styles (m_styleCount set by
			// SetSelected).
			if (m_styleCount <= 0)
			{
				Hashtable h = new Hashtable();
				h.Add("Own", this);
				Fsm.ChangeState(selectedColorState, h);
			}
			else
			{
				Hashtable h = new Hashtable();
				h.Add("Own", this);
				Fsm.ChangeState(selectedStyleState, h);
			}
		}
		else if (m_slotGroup.allowSwitchOff)
		{
			// In ShopMode a cleared slot turns off its toggle and re-runs SetSelected for the
			// part. That call passes -1 back here, but the toggle is null by then, so the
			// recursion stops after one round.
			if (m_selectedColorToggle != null)
			{
				m_selectedColorToggle.isOn = false;
				m_selectedColorToggle = null;
				SetSelected(m_selectedPart);
			}
		}
		else
		{
			// Outside ShopMode -1 cannot leave the slot empty: slot 0 of the large block is
			// selected when it is shown, otherwise slot 0 of the small block.
			if (m_toggleBlock[0].gameObject.activeInHierarchy)
			{
				m_selectedColorToggle = m_toggleBlock[0];
			}
			else
			{
				m_selectedColorToggle = m_toggleBlockSmall[0];
			}

			m_selectedColorSlot = 0;
			m_selectedColorToggle.isOn = true;
		}
	}

	private void SetPurchaseState(bool state)
	{
		m_resetButton.interactable = state;
		m_applyButton.interactable = state;
		// The cost text is never shown in FreeMode.
		m_costText.enabled = (state && (m_mode != UIMode.FreeMode));
		if ((m_resetButton.GetComponent<GradientV2>() != null) && (m_applyButton.GetComponent<GradientV2>() != null))
		{
			m_resetButton.GetComponent<GradientV2>().enabled = state;
			m_applyButton.GetComponent<GradientV2>().enabled = state;
		}

		RectTransform resetRT = m_resetButton.GetComponent<RectTransform>();
		RectTransform applyRT = m_applyButton.GetComponent<RectTransform>();

		// Both buttons sit at y 5 when purchasable in a priced mode and at y 68 otherwise.
		bool upDownButtons = (state && (m_mode != UIMode.FreeMode));
		
		resetRT.anchoredPosition = new Vector2(resetRT.anchoredPosition.x,
			(upDownButtons) ? 5 : 68);
		applyRT.anchoredPosition = new Vector2(applyRT.anchoredPosition.x,
			(upDownButtons) ? 5 : 68);

		CheckResetPartsButton();

		m_highlightApply.enabled = state;
	}

	private void SetStyle(int index)
	{
		// Writes the chosen style index into the fighter data for the current part; callers that
		// reset another part temporarily swap m_selectedPart so this switch picks the right case.
		BodyPartType part = m_selectedPart;
		switch (part)
		{
			case BodyPartType.Hair:
				Fighter.savableSkinConfig.hairName = m_hairStyles[index];
				m_hairIndex = index;
				break;
			case BodyPartType.Beard:
				Fighter.savableSkinConfig.beardName = m_beardStyles[index];
				m_beardIndex = index;
				break;
			case BodyPartType.Tattoo:
				Fighter.savableSkinConfig.detailIndex = index;
				m_tattooIndex = index;
				break;
			case BodyPartType.Skin:
				m_variantIndex = index;
				// A skin style swaps all three prefabs to the chosen variant.
				Fighter.visualPrefab = (m_prefabVariants[index].visualPrefab);
				Fighter.cityPrefab = m_prefabVariants[index].cityPrefab;
				Fighter.combatPrefab = m_prefabVariants[index].combatPrefab;

				// The hair and beard indices are kept across ReadStyles, which recomputes the
				// style lists for the new variant and resets the indices.
				int iterator = m_hairIndex;
				int beardId = m_beardIndex;

				ReadStyles();

				// A hair index beyond the new list falls back to 1, and to 0 if even 1 is out of
				// range; a beard index beyond the list falls back to 0. Example: index 5 with a
				// new 3-entry hair list becomes 1.
				m_hairIndex = iterator < m_hairStyles.Length ? iterator : 1;
				m_hairIndex = m_hairIndex < m_hairStyles.Length ? m_hairIndex : 0;
				m_beardIndex = beardId < m_beardStyles.Length ? beardId : 0;

				// The names are rewritten from the new lists so the saved hair and beard names
				// exist for the new variant.
				Fighter.savableSkinConfig.hairName = m_hairStyles[m_hairIndex];
				Fighter.savableSkinConfig.beardName = m_beardStyles[m_beardIndex];
				break;
		}

		// Updates the "current/total" counter and re-renders the fighter, which also recomputes
		// the cost.
		m_selectedStyleIndex = index;
		m_styleCounterText.text = string.Format("{0}/{1}", m_selectedStyleIndex + 1, m_styleCount);
		RefreshFighterView();
	}

	private void ResetTint(int slotIndex)
	{
		BodyPartType part = m_selectedPart;
		switch (part)
		{
			// Each case copies one value back from the snapshot, using the same part and slot
			// mapping as SetTint.
			case BodyPartType.Armor:
				switch (slotIndex)
				{
					case 0:
						Fighter.savableSkinConfig.colorMask1 = m_originalData.savableSkinConfig.colorMask1;
						break;
					case 1:
						Fighter.savableSkinConfig.colorMask2 = m_originalData.savableSkinConfig.colorMask2;
						break;
					case 2:
						Fighter.savableSkinConfig.colorMask3 = m_originalData.savableSkinConfig.colorMask3;
						break;
					case 3:
						Fighter.savableSkinConfig.colorMask4 = m_originalData.savableSkinConfig.colorMask4;
						break;
					case 4:
						Fighter.savableSkinConfig.colorMask5 = m_originalData.savableSkinConfig.colorMask5;
						break;
					case 5:
						Fighter.savableSkinConfig.colorBandage = m_originalData.savableSkinConfig.colorBandage;
						break;
				}
				break;
			case BodyPartType.Skin:
				Fighter.savableSkinConfig.skinHSLConfig.skinHue = m_originalData.savableSkinConfig.skinHSLConfig.skinHue;
				Fighter.savableSkinConfig.skinHSLConfig.skinSaturation = m_originalData.savableSkinConfig.skinHSLConfig.skinSaturation;
				Fighter.savableSkinConfig.skinHSLConfig.skinLight = m_originalData.savableSkinConfig.skinHSLConfig.skinLight;
				break;
			case BodyPartType.Hair:
				switch (slotIndex)
				{
					case 0:
						Fighter.savableSkinConfig.hairColor1 = m_originalData.savableSkinConfig.hairColor1;
						// Restoring a female's hair color also restores both beard colors, since
						// SetTint writes the hair color into them.
						if (m_isFemale)
						{
							Fighter.savableSkinConfig.beardColor1 = m_originalData.savableSkinConfig.beardColor1;
							Fighter.savableSkinConfig.beardColor2 = m_originalData.savableSkinConfig.beardColor2;
						}
						break;
					case 1:
						Fighter.savableSkinConfig.hairColor2 = m_originalData.savableSkinConfig.hairColor2;
						break;
				}
				break;
			case BodyPartType.Beard:
				switch (slotIndex)
				{
					case 0:
						Fighter.savableSkinConfig.beardColor1 = m_originalData.savableSkinConfig.beardColor1;
						break;
					case 1:
						Fighter.savableSkinConfig.beardColor2 = m_originalData.savableSkinConfig.beardColor2;
						break;
				}
				break;
			case BodyPartType.Tattoo:
				Fighter.savableSkinConfig.colorDetail = m_originalData.savableSkinConfig.colorDetail;
				break;
		}

		// Re-renders the materials, which also recomputes the cost.
		RefreshFighterSkin();
	}

	private void SetTint(TintReward data, int slotIndex)
	{
		switch (m_selectedPart)
		{
			case BodyPartType.Armor:
				switch (slotIndex)
				{
					// Armor slots 0 to 3 also color the matching helmet color; slots 4 and 5 only
					// set the body mask and the bandage.
					case 0:
						Fighter.savableSkinConfig.colorMask1 = data.Color;
						Fighter.savableSkinConfig.helmetColor1 = data.Color;
						break;
					case 1:
						Fighter.savableSkinConfig.colorMask2 = data.Color;
						Fighter.savableSkinConfig.helmetColor2 = data.Color;
						break;
					case 2:
						Fighter.savableSkinConfig.colorMask3 = data.Color;
						Fighter.savableSkinConfig.helmetColor3 = data.Color;
						break;
					case 3:
						Fighter.savableSkinConfig.colorMask4 = data.Color;
						Fighter.savableSkinConfig.helmetColor4 = data.Color;
						break;
					case 4:
						Fighter.savableSkinConfig.colorMask5 = data.Color;
						break;
					case 5:
						Fighter.savableSkinConfig.colorBandage = data.Color;
						break;
				}
				break;
			case BodyPartType.Skin:
				// Drops the skinHSLScriptableObject reference and writes the tint's H, S and L
				// values directly.
				Fighter.savableSkinConfig.skinHSLScriptableObject = null;
				Fighter.savableSkinConfig.skinHSLConfig.skinHue = data.H;
				Fighter.savableSkinConfig.skinHSLConfig.skinSaturation = data.S;
				Fighter.savableSkinConfig.skinHSLConfig.skinLight = data.L;
				break;
			case BodyPartType.Hair:
				switch (slotIndex)
				{
					case 0:
						Fighter.savableSkinConfig.hairColor1 = data.Color;
						// For female fighters the hair color is also written to both beard colors.
						if (m_isFemale)
						{
							Fighter.savableSkinConfig.beardColor1 = data.Color;
							Fighter.savableSkinConfig.beardColor2 = data.Color;
						}
						break;
					case 1:
						Fighter.savableSkinConfig.hairColor2 = data.Color;
						break;
				}
				break;
			case BodyPartType.Beard:
				switch (slotIndex)
				{
					case 0:
						Fighter.savableSkinConfig.beardColor1 = data.Color;
						break;
					case 1:
						Fighter.savableSkinConfig.beardColor2 = data.Color;
						break;
				}
				break;
			case BodyPartType.Tattoo:
				Fighter.savableSkinConfig.colorDetail = data.Color;
				break;
		}

		RefreshFighterSkin();
	}

	private void RefreshFighterSkin()
	{
		// Without a model, or without a renderer whose name contains "Skin", the method returns
		// before re-rendering or recomputing the cost.
		if (FighterGO == null)
		{
			return;
		}

		Material bodyMat;
		Material hairMat;
		Material beardMat;
		Material eyebrowsMat;
		SkinnedMeshRenderer skin = null;

		SkinnedMeshRenderer[] renderers = FighterGO.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (var r in renderers)
		{
			if (r.name.Contains("Skin"))
			{
				skin = r;
				break;
			}
		}

		if (skin == null)
		{
			return;
		}

		bodyMat = null;
		hairMat = null;
		beardMat = null;
		eyebrowsMat = null;

		// Materials are sorted by name: "Hair", "Beard" and "Eyebrows" get their own slots, and
		// any other material counts as the body, the last such one winning.
		foreach (var m in skin.materials)
		{
			if (m.name.Contains("Hair"))
			{
				hairMat = m;
			}
			else
			{
				if (m.name.Contains("Beard"))
				{
					beardMat = m;
				}
				else if (m.name.Contains("Eyebrows"))
				{
					eyebrowsMat = m;
				}
				else
				{
					bodyMat = m;
				}
			}
		}

		// The body material's render-texture main texture is destroyed before ConfigureSkin sets
		// up a new one.
		DestroySkinRT(bodyMat);

		SkinManager.SkinConfig skinConfig = Fighter.savableSkinConfig.GetSkinConfig();

		FighterVisualAspectConfigurator configurator = FighterGO.GetComponent<FighterVisualAspectConfigurator>();
		FighterEquipment equipable = FighterGO.GetComponent<FighterEquipment>();

		// The equipped head item is passed along so ConfigureSkin can take the helmet into
		// account.
		EquipableItem equipedHelmet = equipable.GetItem(SlotType.Head);

		Texture maskTextureMap = configurator.LoadMaskTexture();
		Texture tatooMap = configurator.LoadTattooTexture(skinConfig.tattooName);
		Texture diffuseTexture = configurator.LoadDiffuseTexture();

		SkinManager.Instance.ConfigureSkin(bodyMat, hairMat, beardMat, eyebrowsMat, equipedHelmet, maskTextureMap, tatooMap, ref skinConfig, diffuseTexture);
		// The cost is recomputed after every skin refresh, so each tint change updates the price.
		CalculateCost();

		FocusOnHeadCheck();
	}

	private void DestroySkinRT(Material originalMaterial = null)
	{
		if (originalMaterial != null)
		{
			Texture targetTexture = originalMaterial.GetTexture("_MainTex");
			// Only a texture whose exact type is RenderTexture is destroyed; imported textures
			// assigned to _MainTex are left alone.
			if ((targetTexture != null) && (targetTexture.GetType() == typeof(RenderTexture)))
			{
				Destroy(targetTexture);
			}
		}
		else
		{
			if (FighterGO != null)
			{
				// Without a given material, the first material of the first skinned renderer that
				// is not hair, beard or eyebrows is treated as the body.
				SkinnedMeshRenderer renderer = FighterGO.GetComponentInChildren<SkinnedMeshRenderer>();
				if (renderer != null)
				{
					Material[] materials = renderer.materials;
					for (int i = 0; i < materials.Length; i++)
					{
						Material mat = materials[i];
						if ((mat.name.Contains("Hair")) || (mat.name.Contains("Beard")) || (mat.name.Contains("Eyebrows")))
							continue;

						originalMaterial = mat;
						break;
					}
				}
			}

			if (originalMaterial != null)
			{
				Texture targetTexture = originalMaterial.GetTexture("_MainTex");
				if ((targetTexture != null) && (targetTexture.GetType() == typeof(RenderTexture)))
				{
					Destroy(targetTexture);
				}
			}
		}
	}

	private void RefreshFighterView()
	{
		Transform gladiatorGoTransform = null;
		if (ObjectRenderer.Instance != null)
		{
			// The rendered fighter is taken as the first child of the renderer's anchor.
			if ((ObjectRenderer.Instance.anchor != null) && (ObjectRenderer.Instance.anchor.childCount > 0))
			{
				gladiatorGoTransform = ObjectRenderer.Instance.anchor.GetChild(0);
			}
		}

		if (gladiatorGoTransform != null)
		{
			Quaternion localRotation = gladiatorGoTransform.localRotation;
			Vector3 eulers = localRotation.eulerAngles;
			float rotationY = eulers.y;

			Vector3 position = gladiatorGoTransform.localPosition;
			float movementClamp = 0.33f;
			// Horizontal offset is clamped to ±0.33, e.g. x = 0.5 is passed on as 0.33 and x =
			// -0.4 as -0.33.
			if ((position.x < -movementClamp) || (position.x > movementClamp))
			{
				position.x = Mathf.Sign(position.x) * movementClamp;
			}

			m_customizationDetailView.ShowGladiator(true, rotationY, position.x, position.y, position.z);
		}
		else
		{
			m_customizationDetailView.ShowGladiator(false, 0, 0, 0, 0);
		}
		// Called on every refresh, so even declining a dialog recomputes the cost.
		CalculateCost();
	}

	private void ResetFighter(bool refresh = true)
	{
		// The old body render texture is destroyed before the prefabs may change.
		DestroySkinRT();
		// Only the skin config and the three prefab names are restored; the name and every other
		// field are left as they are.
		FighterData forkedFighter = m_originalData.CreateCopy();
		Fighter.savableSkinConfig = forkedFighter.savableSkinConfig;
		Fighter.visualPrefab = forkedFighter.visualPrefab;
		Fighter.cityPrefab = forkedFighter.cityPrefab;
		Fighter.combatPrefab = forkedFighter.combatPrefab;
		if (refresh)
		{
			RefreshFighterView();
		}
	}

	private void TryResetBeard()
	{
		for (int i = 0; i < m_beardStyles.Length; i++)
		{
			// Finds the snapshot's beard in the current style list; when it is missing, nothing is
			// changed.
			if (m_beardStyles[i] == m_originalData.savableSkinConfig.beardName)
			{
				// Pondremos el valor deseado y el minotauro reaccionará a él
				BodyPartType bodyPart = m_selectedPart;
				// SetStyle switches on m_selectedPart, so it is set to Beard for the call and put
				// back afterwards.
				m_selectedPart = BodyPartType.Beard;

				SetStyle(i);

				m_selectedPart = bodyPart;
				break;
			}
		}
	}

	private void TryResetTattoo()
	{
		BodyPartType bodyPart = m_selectedPart;
		m_selectedPart = BodyPartType.Tattoo;

		// No lookup is needed: the tattoo style index is detailIndex itself.
		SetStyle(m_originalData.savableSkinConfig.detailIndex);

		m_selectedPart = bodyPart;
	}

	private void TryResetHair()
	{
		for (int i = 0; i < m_hairStyles.Length; i++)
		{
			// Same pattern as TryResetBeard for the hair style list.
			if (m_hairStyles[i] == m_originalData.savableSkinConfig.hairName)
			{
				// Pondremos el valor deseado y el minotauro reaccionará a él
				BodyPartType bodyPart = m_selectedPart;
				m_selectedPart = BodyPartType.Hair;

				SetStyle(i);

				m_selectedPart = bodyPart;
				break;
			}
		}
	}

	private void TryResetSkin()
	{
		for (int i = 0; i < m_prefabVariants.Count; i++)
		{
			// Searches the gender-filtered variants for the snapshot's visual prefab; when none
			// matches, nothing is changed.
			if (m_prefabVariants[i].visualPrefab == m_originalData.visualPrefab)
			{
				// Pondremos el valor deseado y el minotauro reaccionará a él
				BodyPartType bodyPart = m_selectedPart;
				m_selectedPart = BodyPartType.Skin;

				SetStyle(i);

				m_selectedPart = bodyPart;
				break;
			}
		}
	}

	private void PrevFighter(FighterData fighterData = null)
	{
		// Edits are always reverted before moving on, which is why the callers may skip the
		// dialog.
		ResetFighter(false);
		int currentIndex = GetFighterIndex(fighterData);
		int fightersCount = GameFSM.gameData.fighters.Count;
		// Nothing happens when the current fighter is not found in the list.
		if ((fightersCount > 0) && (currentIndex >= 0))
		{
			currentIndex--;
			// Wraps around, e.g. with 3 fighters index 0 becomes -1 and then 2.
			while (currentIndex < 0)
			{
				currentIndex += fightersCount;
			}
			if ((currentIndex >= 0) && (currentIndex < fightersCount))
			{
				FighterData fighter = GameFSM.gameData.fighters[currentIndex];
				if (fighter != null)
				{
					// HERO fighters are skipped by recursing from that fighter to the one before
					// it.
					if (fighter.type != FighterTypes.HERO)
					{
						OpenWithFighter(fighter, true, UIMode.None);
					}
					else
					{
						PrevFighter(fighter);
					}
				}
			}
		}
	}

	private void NextFighter(FighterData fighterData = null)
	{
		ResetFighter(false);
		int currentIndex = GetFighterIndex(fighterData);
		int fightersCount = GameFSM.gameData.fighters.Count;
		if ((fightersCount > 0) && (currentIndex >= 0))
		{
			currentIndex++;
			// Wraps around, e.g. with 3 fighters index 2 becomes 3 and then 0; HERO fighters are
			// skipped the same way as in PrevFighter.
			while (currentIndex >= fightersCount)
			{
				currentIndex -= fightersCount;
			}
			if ((currentIndex >= 0) && (currentIndex < fightersCount))
			{
				FighterData fighter = GameFSM.gameData.fighters[currentIndex];
				if (fighter != null)
				{
					if (fighter.type != FighterTypes.HERO)
					{
						OpenWithFighter(fighter, true, UIMode.None);
					}
					else
					{
						NextFighter(fighter);
					}	
				}
			}
		}
	}

	/// <summary>
	/// Takes an RGB value from the HSV model.
	/// </summary>
	/// <param name="h">The Hue, that is, the rotation on the hue circle.</param>
	/// <param name="s">The Saturation, that is, the distance from the origin of the hue.</param>
	/// <param name="v">The Value of lightness or luminescence.</param>
	private Color SkinHSVToRGB(float h, float s, float v)
	{
		// Rotates the fixed base color SKIN by h degrees with the standard hue-rotation matrix
		// built on luma weights 0.299, 0.587 and 0.114, scaled by v and s.
		Color skin = Color.white;
		Color SKIN = new Color32(0xFF, 0xB0, 0xA0, 0xFF);
		float U = v * s * Mathf.Cos(h * Mathf.PI / 180);
		float W = v * s * Mathf.Sin(h * Mathf.PI / 180);

		skin.r = ((0.299f * v) + (0.701f * U) + (0.168f * W)) * SKIN.r +
			((0.587f * v) - (0.587f * U) + (0.330f * W)) * SKIN.g +
			((0.114f * v) - (0.114f * U) - (0.497f * W)) * SKIN.b;
		skin.g = ((0.299f * v) - (0.299f * U) - (0.328f * W)) * SKIN.r +
			((0.587f * v) + (0.413f * U) + (0.035f * W)) * SKIN.g +
			((0.114f * v) - (0.114f * U) + (0.292f * W)) * SKIN.b;
		skin.b = ((0.299f * v) - (0.300f * U) + (1.250f * W)) * SKIN.r +
			((0.587f * v) - (0.588f * U) - (1.050f * W)) * SKIN.g +
			((0.114f * v) + (0.886f * U) - (0.203f * W)) * SKIN.b;

		// The result is 80% of the rotated color and 20% of the base color.
		Color lerp = Color.Lerp(SKIN, skin, 0.8f);
		return lerp;
	}

	private void CheckResetPartsButton()
	{
		bool showReset = false;

		// The button shows when any visible slot reports a modification, or when the selected
		// part's style differs from the snapshot.
		for (int i = 0; i < m_toggleBlock.Length; i++)
		{
			if (m_toggleBlock[i].gameObject.activeInHierarchy && m_toggleBlock[i].IsModified)
			{
				showReset = true;
				break;
			}
		}

		for (int i = 0; i < m_toggleBlockSmall.Length; i++)
		{
			if (m_toggleBlockSmall[i].gameObject.activeInHierarchy && m_toggleBlockSmall[i].IsModified)
			{
				showReset = true;
				break;
			}
		}

		BodyPartType part = m_selectedPart;
		switch (part)
		{
			case BodyPartType.Hair:
				if (Fighter.savableSkinConfig.hairName != m_originalData.savableSkinConfig.hairName)
				{
					showReset = true;
				}
				break;
			case BodyPartType.Beard:
				if (Fighter.savableSkinConfig.beardName != m_originalData.savableSkinConfig.beardName)
				{
					showReset = true;
				}
				break;
			case BodyPartType.Tattoo:
				if (Fighter.savableSkinConfig.detailIndex != m_originalData.savableSkinConfig.detailIndex)
				{
					showReset = true;
				}
				break;
			case BodyPartType.Skin:
				if (Fighter.visualPrefab != m_originalData.visualPrefab)
				{
					showReset = true;
				}
				break;
		}

		m_resetPartButton.SetActive(showReset);
	}

	public void DestroyInventory()
	{
		// Destroys every inventory slot and empties both the list and the key lookup;
		// CreateInventory only rebuilds when the list is empty.
		if (m_inventory.Count > 0)
		{
			for(int i = 0; i < m_inventory.Count; i++)
			{
				Destroy(m_inventory[i].gameObject);
			}

			m_inventory.Clear();
			m_inventoryDict.Clear();
		}
	}


	/// <summary>
	/// Creates the Inventory and Bottle Group for the currently available bottles.
	/// </summary>
	private void CreateInventory()
	{
		if (m_inventory.Count <= 0)
		{
			// The template is active while it is cloned so the clones start active, and is hidden
			// again afterwards.
			m_inventoryTemplate.gameObject.SetActive(true);
			Transform basicColorRoot = m_basicColors.transform;
			Transform skinColorRoot = m_skinColors.transform;

			TintReward[] items = m_tintManager.TintsReward;
			for (int i = 0; i < items.Length; i++)
			{
				TintReward item = items[i];
				bool createItem = true;
				// In FreeMode outside debug only tints flagged ShowInFTUE get a slot.
				if ((m_mode == UIMode.FreeMode) && !m_showDebugGroup)
				{
					if (!item.ShowInFTUE)
					{
						createItem = false;
					}
				}

				if (createItem)
				{
					// Skin tints are parented to the skin palette and the others to the basic
					// palette, matching what SetSelected shows.
					if (item.TintType != TintType.Skin)
					{
						CreateInventoryItem(item, basicColorRoot);
					}
					else
					{
						CreateInventoryItem(item, skinColorRoot);
					}
				}
			}

			m_inventoryTemplate.gameObject.SetActive(false);
			SortInventory();
		}
	}

	private void SortInventory()
	{
		// Slots are placed by each tint's m_sortingOrder one after another, so a later move can
		// shift an earlier slot's final position.
		for (int i = 0; i < m_inventory.Count; i++)
		{
			TintReward data = m_inventory[i].Data;
			if (data != null)
			{
				m_inventory[i].transform.SetSiblingIndex(data.m_sortingOrder);
			}
		}
	}

	private void CreateInventoryItem(TintReward data, Transform parent)
	{
		if (data != null)
		{
			// Each tint gets its own slot, even with a repeated key; the key lookup keeps only the
			// first slot per key.
			ColorSlot slot = Instantiate(m_inventoryTemplate, parent).GetComponent<ColorSlot>();
			if (slot != null)
			{
				slot.SetTint(data.Color, data.ColorGradient1, data.ColorGradient2, data.TintType, true);

				slot.Data = data;
				m_inventory.Add(slot);
				if (!m_inventoryDict.ContainsKey(data.key))
				{
					m_inventoryDict.Add(data.key, slot);
				}
			}
		}
	}

	/// <summary>
	/// Set the Body Color of the Gladiator only!
	/// </summary>
	/// <param name="color">The color to set</param>
	private void SetSkinTint(Color color)
	{
		// Each skin tint of exactly this color overwrites the HSL values, so the last match wins.
		for (int i = 0; i < m_inventory.Count; i++)
		{
			TintReward data = m_inventory[i].Data;
			if ((data != null) && (data.TintType == TintType.Skin) && color == data.Color)
			{
				Fighter.savableSkinConfig.skinHSLConfig.skinHue = data.H;
				Fighter.savableSkinConfig.skinHSLConfig.skinSaturation = data.S;
				Fighter.savableSkinConfig.skinHSLConfig.skinLight = data.L;
			}
		}
	}

	/// <summary>
	/// Compares two color objects, using the RGB model.
	/// </summary>
	/// <param name="color1"> The first color of the comparison. </param>
	/// <param name="color2"> The second color of the comparison. </param>
	/// <returns> True if both colors are the same within a margin of error;
	/// False otherwise. </returns>
	private bool CompareColors(Color color1, Color color2)
	{
		// Alpha is ignored. Example: channel differences of 0.006, 0.008 and 0 give a distance of
		// exactly 0.01, which still counts as equal.
		float
			deltaR = color1.r - color2.r,
			deltaG = color1.g - color2.g,
			deltaB = color1.b - color2.b;

		return Mathf.Sqrt(deltaR * deltaR + deltaG * deltaG + deltaB * deltaB) <= 0.01f;
	}

	/// <summary>
	/// Clears all color items required to said amount.
	/// </summary>
	private void ClearCost()
	{
		// Clears the analytics list, destroys every cost row, resets the wildcard count and hides
		// its label, then disables the purchase buttons.
		m_realTintCost.Clear();
		for (int i = 0; i < m_costItems.Count; i++)
		{
			Destroy(m_costItems[i].gameObject);
		}
		m_costItems.Clear();
		m_wildcardsRequired = 0;
		m_wildcardCost.transform.parent.gameObject.SetActive(false);
		SetPurchaseState(false);
	}

	/// <summary>
	/// Clears all previous cost and adds the items required
	/// by checking against the original colors.
	/// </summary>
	private void CalculateCost()
	{
		// The cost is rebuilt from scratch each time rather than updated incrementally.
		ClearCost();
		SetApplyButtonRed(false);
		// FreeMode lists no cost; the buttons are enabled purely on whether anything changed.
		if (m_mode == UIMode.FreeMode)
		{
			SetPurchaseState(HasAnyChanges());
			return;
		}

		// Each changed color adds one bottle of the inventory tint of exactly that color, and a
		// changed skin one bottle of the skin tint with matching HSL. A color with no inventory
		// match adds nothing.
		SkinManager.SavableSkinConfig original = m_originalData.savableSkinConfig;
		SkinManager.SavableSkinConfig gladiator = Fighter.savableSkinConfig;

		// Items used
		if (gladiator.hairColor1 != original.hairColor1)
		{
			// Hair primary tint costs
			AddColorToCost(gladiator.hairColor1);
		}

		// Hair secondary tint costs
		if (gladiator.hairColor2 != original.hairColor2)
		{
			AddColorToCost(gladiator.hairColor2);
		}

		// Tattoo costs
		if (gladiator.colorDetail != original.colorDetail)
		{
			AddColorToCost(gladiator.colorDetail);
		}

		// Bandage tint cost
		if (gladiator.colorBandage != original.colorBandage)
		{
			AddColorToCost(gladiator.colorBandage);
		}

		// Primary tint costs
		if (gladiator.colorMask1 != original.colorMask1)
		{
			AddColorToCost(gladiator.colorMask1);
		}

		// Secondary tint costs
		if (gladiator.colorMask2 != original.colorMask2)
		{
			AddColorToCost(gladiator.colorMask2);
		}

		// Trimmings tint costs
		if (gladiator.colorMask3 != original.colorMask3)
		{
			AddColorToCost(gladiator.colorMask3);
		}

		// Extra low tint costs
		if (gladiator.colorMask4 != original.colorMask4)
		{
			AddColorToCost(gladiator.colorMask4);
		}

		// Extra high tint costs
		if (gladiator.colorMask5 != original.colorMask5)
		{
			AddColorToCost(gladiator.colorMask5);
		}

		// Skin primary tint costs
		if (!gladiator.skinHSLConfig.IsTheSame(original.skinHSLConfig))
		{
			AddSkinTintToCost(gladiator.skinHSLConfig.skinHue, gladiator.skinHSLConfig.skinSaturation, gladiator.skinHSLConfig.skinLight);
		}

		// Beard primary tint costs
		if (gladiator.beardColor1 != original.beardColor1)
		{
			AddColorToCost(gladiator.beardColor1);
		}

		// Beard secondary tint costs
		if (!m_isFemale)
		{
			// For female fighters the second beard color and the beard style are not priced.
			if (gladiator.beardColor2 != original.beardColor2)
			{
				AddColorToCost(gladiator.beardColor2);
			}
		}

		// Skin
		if (Fighter.visualPrefab != m_originalData.visualPrefab)
		{
			// Style changes are priced in hard coins per part, or paid with a wildcard while any
			// remain.
			AddHardCoinsToCost(m_tintManager.GetCost(BodyPartType.Skin));
		}

		// Hair
		if (gladiator.hairName != original.hairName)
		{
			AddHardCoinsToCost(m_tintManager.GetCost(BodyPartType.Hair));
		}

		// Detail
		if (gladiator.detailIndex != original.detailIndex)
		{
			AddHardCoinsToCost(m_tintManager.GetCost(BodyPartType.Tattoo));
		}

		// Beard
		if (!m_isFemale)
		{
			if (gladiator.beardName != original.beardName)
			{
				AddHardCoinsToCost(m_tintManager.GetCost(BodyPartType.Beard));
			}
		}

		// Wildcards are shown as one "xN" label, hidden when none are needed.
		m_wildcardCost.text = string.Format("x{0}", m_wildcardsRequired);
		m_wildcardCost.transform.parent.gameObject.SetActive(m_wildcardsRequired > 0);

		// Purchase buttons are enabled only when there is something to pay, whether rows or
		// wildcards.
		SetPurchaseState(m_costItems.Count > 0 || m_wildcardsRequired > 0);
		// ConfigureInventory resets the displayed counts to the owned amounts, so it must run
		// before the subtraction below.
		ConfigureInventory();

		// Cleanup
		for (int i = 0; i < m_costItems.Count; i++)
		{
			// Each tint row's amount is subtracted from its inventory slot's displayed count,
			// floored at 0, so the palette shows what remains after applying. Example: 3 owned and
			// 2 needed shows 1.
			var item = m_costItems[i];

			if (item.IsHardCoin)
				continue;

			string key = item.Data.key;

			if (item.Data != null)
			{
				if (m_inventoryDict.ContainsKey(key))
				{
					var slot = m_inventoryDict[key];
					slot.Amount -= m_costItems[i].Amount;
					if (slot.Amount < 0)
					{
						slot.Amount = 0;
					}
				}
			}
		}
	}

	private bool HasAnyChanges()
	{
		SkinManager.SavableSkinConfig original = m_originalData.savableSkinConfig;
		SkinManager.SavableSkinConfig gladiator = Fighter.savableSkinConfig;

		// Checks the same fields as CalculateCost and returns at the first difference; unlike the
		// pricing, the second beard color and the beard style count for female fighters too.
		if (gladiator.hairColor1 != original.hairColor1)
		{
			return true;
		}

		if (gladiator.hairColor2 != original.hairColor2)
		{
			return true;
		}

		if (gladiator.colorDetail != original.colorDetail)
		{
			return true;
		}

		if (gladiator.colorBandage != original.colorBandage)
		{
			return true;
		}

		if (gladiator.colorMask1 != original.colorMask1)
		{
			return true;
		}

		if (gladiator.colorMask2 != original.colorMask2)
		{
			return true;
		}

		if (gladiator.colorMask3 != original.colorMask3)
		{
			return true;
		}

		if (gladiator.colorMask4 != original.colorMask4)
		{
			return true;
		}

		if (gladiator.colorMask5 != original.colorMask5)
		{
			return true;
		}

		if (!gladiator.skinHSLConfig.IsTheSame(original.skinHSLConfig))
		{
			return true;
		}

		if (gladiator.beardColor1 != original.beardColor1)
		{
			return true;
		}

		if (gladiator.beardColor2 != original.beardColor2)
		{
			return true;
		}

		if (Fighter.visualPrefab != m_originalData.visualPrefab)
		{
			return true;
		}

		if (gladiator.hairName != original.hairName)
		{
			return true;
		}

		if (gladiator.detailIndex != original.detailIndex)
		{
			return true;
		}

		if (gladiator.beardName != original.beardName)
		{
			return true;
		}

		return false;
	}
	#endregion

	#region Cost Management
	private void AddHardCoinsToCost(int amount)
	{
		// Wildcards already reserved in this pass are taken off what the player owns. Example:
		// with 1 wildcard and both hair and tattoo styles changed, hair uses the wildcard (1 − 0 >
		// 0) and tattoo is charged coins (1 − 1 = 0).
		int wildcards = GFFResourcesManager.Instance.GetResource(ResourceTypes.CUSTOMIZATION_WILDCARD) - m_wildcardsRequired;
		if (wildcards > 0)
		{
			m_wildcardsRequired++;
		}
		else
		{
			AddItemToCost(true, amount, TintType.None, Color.white, Color.white, Color.white);
		}
	}

	private void AddItemToCost(bool isHardCoin, int amount, TintType bottleType, Color tint, Color gradient1, Color gradient2)
	{
		bool itemChanged = false;

		UICustomizationItem item = null;
		for (int i = 0; i < m_costItems.Count; i++)
		{
			UICustomizationItem originalItem = m_costItems[i];
			// Rows are merged when kind, bottle type and tint all match; a new row is only created
			// for a positive amount.
			if ((originalItem.IsHardCoin == isHardCoin) && (originalItem.BottleType == bottleType) && (originalItem.Tint == tint))
			{
				if (amount + originalItem.Amount <= 0)
				{
					m_costItems.Remove(originalItem);
				}

				originalItem.Add(amount);
				if (originalItem.IsHardCoin)
				{
					// Hard-coin rows are moved to the end of the cost list.
					originalItem.transform.SetAsLastSibling();
				}
				item = originalItem;
				itemChanged = true;
				break;
			}
		}
		if (!itemChanged)
		{
			if (amount > 0)
			{
				GameObject newObject = Instantiate(m_itemTemplate, m_itemTemplate.transform.parent);
				UICustomizationItem newItem = newObject.GetComponent<UICustomizationItem>();
				newItem.Initialize(isHardCoin, amount, bottleType, tint, gradient1, gradient2);
				item = newItem;
				newObject.SetActive(true);
				m_costItems.Add(newItem);
			}
		}

		if ((item != null) && (item.IsHardCoin))
		{
			item.SetRedText(false);
		}
	}

	private void AddColorToCost(Color color)
	{
		for (int i = 0; i < m_inventory.Count; i++)
		{
			// The first non-skin inventory tint of exactly this color is charged, and it is
			// recorded in m_realTintCost for the customize events sent on apply.
			if ((m_inventory[i].Data.TintType != TintType.Skin) && (m_inventory[i].Data.Color == color))
			{
				m_realTintCost.Add(m_inventory[i].Data);
				AddItemToCost(m_inventory[i].Data, 1);
				break;
			}
		}
	}

	private void AddSkinTintToCost(float h, float s, float l)
	{
		for (int i = 0; i < m_inventory.Count; i++)
		{
			// A skin tint is charged only when H, S and L all match exactly.
			if ((m_inventory[i].Data.TintType == TintType.Skin) && (m_inventory[i].Data.H == h) &&
				(m_inventory[i].Data.S == s))
			{
				if (m_inventory[i].Data.L == l)
				{
					m_realTintCost.Add(m_inventory[i].Data);
					AddItemToCost(m_inventory[i].Data, 1);
					break;
				}
			}
		}
	}

	private void AddItemToCost(TintReward data, int amount)
	{
		bool itemChanged = false;

		UICustomizationItem item = null;
		string tintKey = data.key;
		// Wildcards still free after the ones already reserved, computed before this call adds to
		// m_wildcardsRequired.
		int wildcards = GFFResourcesManager.Instance.GetResource(ResourceTypes.CUSTOMIZATION_WILDCARD) - m_wildcardsRequired;

		for (int i = 0; i < m_costItems.Count; i++)
		{
			UICustomizationItem originalItem = m_costItems[i];
			if (originalItem.IsHardCoin || (originalItem.Data == null))
				continue;

			// Rows for the same tint key are merged into one count.
			if (originalItem.Data.key == data.key)
			{
				if (amount + originalItem.Amount <= 0)
				{
					m_costItems.Remove(originalItem);
				}

				originalItem.Add(amount);
				item = originalItem;
				itemChanged = true;
				break;
			}
		}
		if (!itemChanged)
		{
			if (amount > 0)
			{
				GameObject newObject = Instantiate(m_itemTemplate, m_itemTemplate.transform.parent);
				UICustomizationItem newItem = newObject.GetComponent<UICustomizationItem>();
				newItem.Initialize(data, 1);
				item = newItem;
				newObject.SetActive(true);
				m_costItems.Add(newItem);
			}
		}

		if ((item != null) && (item.Data != null))
		{
			// The shortfall is the row's count minus the uses owned for its key.
			int remainder = item.Amount;
			if (m_itemsOwned.ContainsKey(tintKey))
			{
				remainder -= m_itemsOwned[tintKey].uses;
			}

			if (remainder > 0)
			{
				// Wildcards cover as much of the shortfall as they can and reduce the row.
				// Example: count 1, owned 0, 2 wildcards free: the shortfall of 1 is covered, the
				// row drops to 0 and is taken off the list, and one wildcard is reserved.
				if (wildcards > 0)
				{
					int itemAmount = item.Amount;
					if (wildcards >= remainder)
					{
						m_wildcardsRequired += remainder;
						itemAmount -= remainder;
						remainder = 0;
					}
					else
					{
						m_wildcardsRequired += wildcards;
						itemAmount -= wildcards;
						remainder -= wildcards;
					}

					if (itemAmount <= 0)
					{
						m_costItems.Remove(item);
						item.Subtract(item.Amount);
					}
					else
					{
						item.Amount = itemAmount;
					}
				}
				else
				{
					// With no wildcards left the apply button turns red.
					SetApplyButtonRed();
				}
			}

			// The row text is red only for a remaining shortfall in ShopMode, and the apply button
			// color is set from the same result.
			bool colorRed = (remainder > 0) && (m_mode == UIMode.ShopMode);
			item.SetRedText(colorRed);
			SetApplyButtonRed(colorRed);
		}
	}

	private void ConfigureInventory()
	{
		if (m_inventory.Count <= 0)
		{
			CreateInventory();
		}

		if (GameFSM.gameData == null)
			return;

		int tintsCount = 0;
		// The owned-count lookup keeps the first inventory entry per key.
		m_itemsOwned.Clear();
		if (GameFSM.gameData.inventoryOfTints != null)
		{
			tintsCount = GameFSM.gameData.inventoryOfTints.Count;
			for (int i = 0; i < tintsCount; i++)
			{
				string key = GameFSM.gameData.inventoryOfTints[i].key;
				if (!m_itemsOwned.ContainsKey(key))
				{
					m_itemsOwned.Add(key, new TintReward.InventoryItem(GameFSM.gameData.inventoryOfTints[i]));
				}
			}
		}

		// Displayed counts are zeroed first and then rebuilt from owned uses.
		for (int i = 0; i < m_inventory.Count; i++)
		{
			m_inventory[i].Amount = 0;
		}

		// FreeMode outside debug leaves every displayed count at 0.
		if ((m_mode == UIMode.FreeMode) && !m_showDebugGroup)
			return;

		for (int i = 0; i < tintsCount; i++)
		{
			var ownedTint = GameFSM.gameData.inventoryOfTints[i];
			if (ownedTint.uses <= 0)
				continue;

			// Only positive uses are added; repeated entries for one key are summed on the slot.
			if (m_inventoryDict.ContainsKey(ownedTint.key))
			{
				m_inventoryDict[ownedTint.key].Amount += ownedTint.uses;
			}
		}
	}

	private int GetPriceForTint(TintType tintType)
	{
		return m_tintManager.GetCost(tintType);
	}
	#endregion

	#region UI Management
	private void ApplyCallback(bool success)
	{
		// Ignored if the window was hidden, e.g. closed while a purchase was pending.
		if (gameObject.activeInHierarchy == false) return;

		if (success)
		{
			UIInteraction(string.Format("Apply_{0}", m_mode));

			// Committing means re-snapshotting, so HasAnyChanges reports nothing and the slots
			// treat the current colors as defaults.
			m_originalData = Fighter.CreateCopy();
			SetSelected(m_selectedPart);
			GameFSM.userSaveGame.OutdateFighterThumbnail(Fighter);

			// For each tint row, the units not covered by owned stock are logged as one hard-coin
			// purchase event each, priced by bottle type; then the row's full count is taken off
			// the saved inventory.
			for(int i = 0; i < m_costItems.Count; i++)
			{
				if (m_costItems[i].IsHardCoin)
					continue;

				if (m_costItems[i].Data != null)
				{
					string key = m_costItems[i].Data.key;
					int ownedCount = m_itemsOwned.ContainsKey(key) ? m_itemsOwned[key].uses : 0;
					int amount = m_costItems[i].Amount - ownedCount;
					if (amount > 0)
					{
						for (int j = 0; j < amount; j++)
						{
							int unitPrice = GetPriceForTint(m_costItems[i].BottleType);

							EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, unitPrice, EventTracker.ResourcesEventsTypes.Purchase, m_costItems[i].Data.key);
						}
					}

					GameFSM.gameData.AddTintToInventory(m_costItems[i].Data.key, (-m_costItems[i].Amount), m_costItems[i].BottleType);
				}
			}

			for (int i = 0; i < m_realTintCost.Count; i++)
			{
				// One customize event per charged tint, all sharing the session id.
				EventTracker.Instance.GladiatorCustomize(customizationId, m_realTintCost[i].key, Fighter.id, Fighter.type.ToString());
			}

			// Wildcards reserved while pricing are only taken from the player here.
			if (m_wildcardsRequired > 0)
			{
				GFFResourcesCollection wildcards = new GFFResourcesCollection(ResourceTypes.CUSTOMIZATION_WILDCARD, m_wildcardsRequired);
				GFFResourcesManager.Instance.TrySubstract(wildcards, base.transform);
			}

			m_saveOnClose = false;
			SaveGameManager.Instance.SaveGame();
			ClearCost();
			SetPurchaseState((false));

			// In FreeMode outside debug the window closes after applying; otherwise the model is
			// refreshed for further edits.
			if ((m_mode == UIMode.FreeMode) && !m_showDebugGroup)
			{
				Close();
			}
			else
			{
				RefreshFighterView();
			}
			AchievementsManager.Instance.IncreaseValue("CUSTOMIZATION_ACHIEVEMENT", 1f);
		}
		else
		{
			RefreshFighterView();
		}
	}

	private void SetApplyButtonRed(bool state = true)
	{
		GradientV2 gradientV2 = m_applyButton.GetComponent<GradientV2>();
		if (gradientV2 != null)
		{
			gradientV2.vertex1 = (state) ? new Color32(168, 9, 13, 255) : new Color32(62, 197, 36, 255);
			gradientV2.vertex2 = (state) ? new Color32(255, 92, 52, 255) : new Color32(122, 231, 0, 255);
			// Re-enabling the gradient makes it pick up the new vertex colors; true uses the first
			// pair, false the second.
			gradientV2.enabled = false;
			gradientV2.enabled = true;
		}
	}
	#endregion

	#region Offer Management
	private void LoadOrGenerateOffer()
	{
		// Saved offers are indices into m_inventory, so they only make sense once the inventory
		// exists.
		int[] saveOffer = GameFSM.gameData.tintOffer;
		// Check for Tints inventory
		if (m_inventory.Count <= 0)
			return;

		// A new offer is generated when none is saved or the saved one has expired by server time.
		if ((saveOffer == null) || (saveOffer.Length <= 0) || (TimeManager.Instance.GetServerTime() > GameFSM.gameData.nextTintOffer))
		{
			GenerateRandomOffer();
		}
		else
		{
			m_nextOffer = GameFSM.gameData.nextTintOffer;

			for (int i = 0; i < saveOffer.Length; i++)
			{
				// Out-of-range saved indices are replaced by 0, and that change is written into
				// the saved array itself.
				if (saveOffer[i] < 0 || saveOffer[i] >= m_inventory.Count)
				{
					saveOffer[i] = 0;
				}

				m_currentSpecialOffer[i] = m_inventory[saveOffer[i]].Data;
			}
		}
	}

	private void GenerateRandomOffer()
	{
		string[] pastOffers = null;
		// Keys of the current offer are passed as keys to avoid, so the new offer tries not to
		// repeat them.
		if (m_currentSpecialOffer != null)
		{
			pastOffers = new string[m_currentSpecialOffer.Length];
			for (int i = 0; i < m_currentSpecialOffer.Length; i++)
			{
				if (m_currentSpecialOffer[i] != null)
				{
					pastOffers[i] = m_currentSpecialOffer[i].key;
				}
			}
		}

		// Three offer slots: one Basic tint, one Medium or Skin tint, and one Premium tint.
		int[] randomIndices = new int[3];
		randomIndices[0] = GetRandomTintOfType(TintType.Basic, pastOffers);
		randomIndices[1] = GetRandomTintOfType(new TintType[] { TintType.Medium, TintType.Skin }, pastOffers);
		randomIndices[2] = GetRandomTintOfType(TintType.Premium, pastOffers);

		m_currentSpecialOffer = new TintReward[3];
		for (int s = 0; s < randomIndices.Length; s++)
		{
			// A failed pick (-1) falls back to inventory index 0.
			if (randomIndices[s] < 0)
				randomIndices[s] = 0;

			m_currentSpecialOffer[s] = m_inventory[randomIndices[s]].Data;
		}

		// The offer expires OfferDurationHours after now by server time, and the indices and
		// expiry are stored in the save data.
		m_nextOffer = TimeManager.Instance.GetServerTime().AddHours(m_tintManager.OfferDurationHours);
		GameFSM.gameData.nextTintOffer = m_nextOffer;
		GameFSM.gameData.tintOffer = randomIndices;

		// The save is written now only when no edits are pending; otherwise it waits for Close,
		// which reverts the edits first.
		if (HasAnyChanges())
		{
			m_saveOnClose = true;
		}
		else
		{
			m_saveOnClose = false;
			SaveGameManager.Instance.SaveGame();
		}
	}

	private int GetRandomTintOfType(TintType tintType, string[] keysToAvoid = null)
	{
		return GetRandomTintOfType(new TintType[] { tintType }, keysToAvoid);
	}

	private int GetRandomTintOfType(TintType[] tintTypes, string[] keysToAvoid = null)
	{
		int randomIndex = -1;
		int attemps = 0;
		// Random picks are retried until one matches a wanted type and is not an avoided key, for
		// up to 1000 tries; -1 is returned if none succeeds.
		bool tryCheckTintUnique = (keysToAvoid != null);
		while (randomIndex < 0)
		{
			if (attemps >= 1000)
				break;

			attemps++;

			// Random.Range with int arguments excludes the upper bound, so rand is a valid index
			// into m_inventory.
			int rand = UnityEngine.Random.Range(0, m_inventory.Count);
			bool result = false;

			for (int i = 0; i < tintTypes.Length; i++)
			{
				if (m_inventory[rand].Data.TintType == tintTypes[i])
				{
					result = true;

					if (tryCheckTintUnique)
					{
						string targetKey = m_inventory[rand].Data.key;
						for (int j = 0; j < keysToAvoid.Length; j++)
						{
							if (keysToAvoid[j] == targetKey)
							{
								result = false;
								break;
							}
						}
					}
					break;
				}
			}

			if (result)
			{
				randomIndex = rand;
			}
		}

		return randomIndex;
	}

	private void ConfigureSpecialOffer()
	{
		// Clean all
		if (m_specialOfferItemsList.Count > 0)
		{
			// Clones from an earlier call are destroyed before new ones are made.
			for (int i = 0; i < m_specialOfferItemsList.Count; i++)
			{
				Destroy(m_specialOfferItemsList[i]);
			}

			m_specialOfferItemsList.Clear();
		}

		// We wont create special store offers in FTUE mode
		if ((m_currentSpecialOffer == null) || (m_currentSpecialOffer.Length <= 0))
		{
			m_offerTemplate.gameObject.SetActive(false);
			m_offerTemplate2.gameObject.SetActive(false);
			return;
		}
		else
		{
			// Both templates are active while they are cloned so the clones start active; they are
			// hidden again at the end.
			m_offerTemplate.gameObject.SetActive(true);
			m_offerTemplate2.gameObject.SetActive(true);
		}

		for (int i = 0; i < m_currentSpecialOffer.Length; i++)
		{
			if (m_currentSpecialOffer[i] != null)
			{
				GameObject newObject = Instantiate(m_offerTemplate, m_offerTemplate.transform.parent);
				GameObject newObject2 = Instantiate(m_offerTemplate2, m_offerTemplate2.transform.parent);

				ColorSlot newSlot = newObject.GetComponent<ColorSlot>();
				ColorSlot newSlot2 = newObject2.GetComponent<ColorSlot>();

				// Each offered tint fills two cloned slots plus the fixed offer slot at the same
				// index in each array, when that array is long enough.
				int unitPrice = GetPriceForTint(m_currentSpecialOffer[i].TintType);
				if (newSlot != null)
				{
					newSlot.Item.Initialize(m_currentSpecialOffer[i], unitPrice, true);
				}

				if (newSlot2 != null)
				{
					newSlot2.Item.Initialize(m_currentSpecialOffer[i], unitPrice, true);
				}

				if (i < m_offerInventory.Length)
				{
					m_offerInventory[i].Item.Initialize(m_currentSpecialOffer[i], unitPrice, true);
				}

				if (i < m_offerInventory2.Length)
				{
					m_offerInventory2[i].Item.Initialize(m_currentSpecialOffer[i], unitPrice, true);
				}

				m_specialOfferItemsList.Add(newObject);
				m_specialOfferItemsList.Add(newObject2);
			}
		}

		m_offerTemplate.gameObject.SetActive(false);
		m_offerTemplate2.gameObject.SetActive(false);
	}

	private void RefreshOfferTimer()
	{
		if (Time.unscaledTime > m_nextOfferTimerUpdate)
		{
			// Throttled to one update per second of unscaled time.
			m_nextOfferTimerUpdate = Time.unscaledTime + 1f;

			DateTime now = TimeManager.Instance.GetServerTime();
			if (now > m_nextOffer)
			{
				// On expiry the throttle is reset to 0 so the recursive call runs at once with the
				// new expiry and shows its countdown.
				m_nextOfferTimerUpdate = 0f;
				GenerateRandomOffer();
				ConfigureSpecialOffer();
				RefreshOfferTimer();
			}
			else
			{
				TimeSpan diffTime = (m_nextOffer - now);
				string result = string.Empty;

				// The format narrows as time runs out, e.g. 1 day 2 h 5 min shows "1d 2h 5m", 3 h
				// 10 min 4 s shows "3h 10m 4s", and 45 min 30 s shows "45m 30s".
				if (diffTime.TotalDays > 1f)
				{
					result = string.Format("{0}d {1}h {2}m", diffTime.Days, diffTime.Hours, diffTime.Minutes);
				}
				else
				{
					if (diffTime.TotalHours > 1)
					{
						result = string.Format("{0}h {1}m {2}s", diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
					}
					else
					{
						if (diffTime.TotalMinutes > 1)
						{
							result = string.Format("{0}m {1}s", diffTime.Minutes, diffTime.Seconds);
						}
						else
						{
							result = string.Format("{0}s", diffTime.Seconds);
						}
					}
				}

				for (int i = 0; i < m_offerTimerText.Length; i++)
				{
					m_offerTimerText[i].text = result;
				}
			}
		}
	}
	#endregion
	private int GetPrimaryArmourSlot()
	{
		// Maps the fighter's visual prefab name to the armor slot preselected outside ShopMode;
		// any unlisted prefab uses slot 1.
		switch (Fighter.visualPrefab)
		{
			case "Normal_Visual_0":
				return 1;
			case "Normal_Visual_1":
				return 1;
			case "Dumb_Visual_0":
				return 2;
			case "Dumb_Visual_1":
				return 1;
			case "Hulk_Visual_0":
				return 1;
			case "Hulk_Visual_1":
				return 1;
			case "Girl_Visual_0":
				return 1;
			case "GirlSkinny_Visual_0":
				return 0;
			case "Nigger_Visual_0":
				return 3;
			case "Nigger_Visual_1":
				return 1;
			case "OneHand_Female_Visual_0":
				return 1;
			case "TwoHanded_Female_Visual_0":
				return 1;
		}

		return 1;
	}

	/// <summary>
	/// Sends the interaction to the event tracker.
	/// </summary>
	/// <param name="buttonName">The name of the button being interacted.</param>
	private void UIInteraction(string buttonName)
	{
		// No event is sent when there is no tracker instance.
		if (EventTracker.Instance != null)
		{
			EventTracker.Instance.UIInteraction(buttonName, "Customization", "Button");
		}
	}

	private void OpenShopWindow()
	{
		ShopManager.Instance.OpenShopWindows(ShopOpenModes.REGULAR, "Customization");
	}
	public void TutorialSelectSlotAndWaitForColorPress()
	{
		// The tutorial forces the Armor part and locks the rest of the window, leaving only the
		// tint inventory usable and highlighting it with arrows.
		SetSelected(BodyPartType.Armor);

		m_defaultPart.isOn = true;
		m_rootGroup.interactable = false;
		m_inventoryGroup.interactable = true;

		for (int i = 0; i < m_highlightInventory.Length; i++)
		{
			m_highlightInventory[i].SetActive(true);
			var arrow = m_highlightInventory[i].GetComponent<TutorialArrow>();
			if (arrow != null)
			{
				arrow.SetupSimple();
			}
		}
	}

	private void TutorialOnTintSelected()
	{
		// Unlocks the window again after the tutorial's tint pick and highlights the apply button.
		m_rootGroup.interactable = true;
		m_inventoryGroup.interactable = true;

		for (int i = 0; i < m_highlightInventory.Length; i++)
		{
			m_highlightInventory[i].SetActive(false);
		}

		m_highlightApply.gameObject.SetActive(true);
	}

	#region Debug
	public void OnDebugAddItem()
	{
		// Adds one use of the selected tint to the saved inventory, then refreshes the displayed
		// counts and the cost.
		if (m_selectedTintToggle != null)
		{
			if (m_selectedTintToggle.isOn)
			{
				ColorSlot slot = m_selectedTintToggle.GetComponent<ColorSlot>();
				if ((slot != null) && (slot.Data != null))
				{
					GameFSM.gameData.AddTintToInventory(slot.Data.key, 1, slot.Data.TintType);
					ConfigureInventory();
					CalculateCost();
				}
			}
		}
	}

	public void OnDebugRemoveItem()
	{
		// The while loop runs at most once and only serves to allow early breaks; it removes one
		// use of the selected tint.
		while (m_selectedTintToggle != null)
		{
			if (!m_selectedTintToggle.isOn)
				break;

			ColorSlot slot = m_selectedTintToggle.GetComponent<ColorSlot>();
			if ((slot == null) || (slot.Data == null))
				break;

			GameFSM.gameData.AddTintToInventory(slot.Data.key, -1, slot.Data.TintType);
			ConfigureInventory();
			CalculateCost();
			break;
		}
	}
	#endregion

	public void ToggleResetAndRestartButtons(bool toggle)
	{
		// Enables or disables both the full reset button and the part reset button together.
		m_resetButton.interactable = toggle;
		m_resetPartButton.GetComponent<Button>().interactable = toggle;
	}
}
