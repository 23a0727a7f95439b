/*
 * A Unity window that shows one fighter's details by switching between five views run as states of
 * an FSM: fighter overview, promotion, item info, more info and evolution. Each Open method first
 * calls the base Open, then changes state with a Hashtable of parameters ("Fighter",
 * "ShowBackButton" and view-specific keys). Each state takes the fighter from those parameters,
 * falls back to CurrentFighter, sets the title and back button, and subscribes its handlers in
 * Enter and removes them in Exit. The window also loads a fighter model asynchronously and renders
 * it into a texture through ObjectRenderer. Close removes the models, exits the current state and
 * shuts the overlays and the renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterWindow : GFFWindow {
    public FighterWindow() {
    }

    public FSM Fsm { get; private set; }

    public CityFighter CurrentFighter { get; private set; }

    public GameObject FighterGO { get; private set; }

    public GameObject ItemGO { get; private set; }

    protected override void Awake() {
        base.Awake();

        // The back button always returns to the fighter overview, whichever view is showing.
        backBtn.OnClickEvent += OnBackTouch;

        // All states must be added here, before any Open method calls ChangeState on them.
        Fsm = FSM.CreateFSM(this);
        Fsm.AddFSMState( fighterView, promoteView, itemView, moreInfoView, evolutionState);
    }

    /// <summary>
    /// Reopening does not change state: the state entered last is only refreshed through its
    /// ReOpen, so it keeps the data from the Open call that entered it.
    /// </summary>
    public override void Open() {
        base.Open();

        (Fsm.GetCurrentState() as FighterDetailState).ReOpen();
    }

    #region OPEN_METHODS

    /// <summary>
    /// Entry points pass ShowBackButton false, while in-window navigation passes true.
    /// </summary>
    public void OpenWithOwnedFighter(CityFighter _fighter) {
        base.Open();

        Fsm.ChangeState(fighterView, new Hashtable() { { "Fighter", _fighter }, { "ShowBackButton", false } } );
    }

    public void OpenWithHiringFighter(CityFighter _fighter, GFFResourcesCollection[] _hiringCosts) {
        base.Open();

        Fsm.ChangeState( moreInfoView, new Hashtable() { { "Fighter", _fighter }, { "ShowBackButton", false }, { "HiringCosts", _hiringCosts } } );
    }

    public void OpenEvolution(CityFighter _fighter) {
        base.Open();

        Fsm.ChangeState(evolutionState, new Hashtable() { { "Fighter", _fighter }, { "ShowBackButton", false } } );
    }

    /// <summary>
    /// _fromWhere, _trainingBuilding and _levelUpAnimation are passed on untouched to the promote
    /// view, and a level-up animation also changes how PromoteViewState picks the title.
    /// </summary>
    public void OpenPromoteFighter(CityFighter _fighter, bool _levelUpAnimation, TrainingBuilding _trainingBuilding, bool _backButton, string _fromWhere) {
        base.Open();

        Fsm.ChangeState( promoteView, new Hashtable() { { "Fighter", _fighter }, { "ShowBackButton", _backButton }, { "LevelUpAnimation", _levelUpAnimation }, { "TrainingBuilding", _trainingBuilding }, { "FromWhere", _fromWhere} } );
    }

    /// <summary>
    /// The "NewFighter" flag gives the NEW_FIGHTER title and stops a background click from closing
    /// the window.
    /// </summary>
    public void OpenPromoteFighterWithNewFighter(CityFighter _fighter) {
        base.Open();

        Fsm.ChangeState( promoteView, new Hashtable() { { "Fighter", _fighter }, { "ShowBackButton", false }, { "NewFighter", true } } );
    }
               
    /// <summary>
    /// Renaming opens a separate text window and makes no state change.
    /// </summary>
    public void OpenFighterWriteNameView(FighterData _fighter, params Text[] _textsToModify) {
        base.Open();

        WriteTextWindow writeNameWindow = CityHud.Instance.OpenWriteTextWindow(_fighter.name, "NAME_FIGHTER_TITLE", FighterManager.FIGHTER_NAME_MAX_LENGH, null, _textsToModify);
        // The handler is declared as null first so the lambda can refer to itself and unsubscribe,
        // which makes it run only for the first name confirmed in this window.
        WriteTextWindow.WriteNameEndHandler writenameEnds = null;
        writenameEnds = _newName => {
            _fighter.SetFighterName(_newName);
            writeNameWindow.OnWriteNameEnd -= writenameEnds;
        };

        writeNameWindow.OnWriteNameEnd += writenameEnds;
    }

    public void OpenItemView(EquipableItemData _itemData) {
        base.Open();

        Fsm.ChangeState( itemView, new Hashtable() { { "Item", _itemData }, { "ShowBackButton", false } } );
    }

    #endregion

    public void SetWindowTitle(string _txt) {
        titleTxt.text = _txt;
        titleTxt.ArabicFix();
    }

    public void ToggleBackButton(bool _show) {
        backBtn.gameObject.SetActive( _show );
    }

    // Destroyed while open (its scene left with it shown), the current view unhooks its static handlers as Close has it do.
    void OnDestroy() {
        if ( Fsm != null && Fsm.GetCurrentState() != null )
            Fsm.GetCurrentState().Exit(null);
    }

    /// <summary>
    /// Order matters: models are destroyed first, then the state exits with a null next state,
    /// which FighterViewState treats as leaving for anything but the item view.
    /// </summary>
    public override void Close(bool _withAnimation = true) {
        base.Close( _withAnimation );

        RemoveFighter();
        RemoveItem();

        if ( Fsm.GetCurrentState() != null )
            Fsm.GetCurrentState().Exit(null);

        fighterView.fighterView.itemsOverlay.Close(false);
        fighterView.fighterView.consumableOverlay.Close();

        if (ObjectRenderer.Instance != null)
            ObjectRenderer.Instance.Close(true);
    }

    public void InstantiateAndRenderFighter(FighterData _fighter, RectTransform _renderDesitnation, Action<GameObject, Texture> _callback) {
        // Clears whatever the shared renderer was showing before the new model arrives.
        ObjectRenderer.Instance.DestroyInstantiatedObject();
        
        InstantiateFighter( _fighter, (fighterGO, justInstantiated) => {
            ObjectRenderer.Instance.ShowPlane = true;

            // The texture is sized to the destination rect in screen pixels as seen by the HUD
            // camera.
            Vector2 renderSize = ObjectRenderer.GetRectTransformSizeInPixels( CityHud.Instance.hudCamera, _renderDesitnation );

            // With a model that was not freshly loaded, only the camera and a new render texture
            // are rebuilt around the existing FighterGO.
            if ( !justInstantiated ) {
                ObjectRenderer.Instance.SetCameraAttributes( 15f, 10f, 30f, false );

                ObjectRenderer.Instance.CreateRenderTexture( (int) renderSize.x, (int) renderSize.y, true );

                _callback( FighterGO, ObjectRenderer.Instance.GetRenderTexture() );
                return;
            }

            // A freshly loaded model gets orbit control, a running animator and a renderer set up
            // with FIGHTER_THUMBNAIL_CONFIG_ID, and then turns to look at the render camera.
            OrbitalObject orbitalComponent = FighterGO.AddComponent<OrbitalObject>();
            orbitalComponent.ToggleRotateArroundCenterOfMass();
            
            Animator fighterAnimator = FighterGO.GetComponent<Animator>();
            fighterAnimator.enabled = true;

            Texture fighterRT = ObjectRenderer.Instance.OpenInstantiated( FighterGO, FIGHTER_THUMBNAIL_CONFIG_ID, (int) renderSize.x, (int) renderSize.y, 15f, 10f, 30f, true, false );
            FighterGO.GetComponent<FighterCityController>().ToogleLookAt( ObjectRenderer.Instance.Cam.transform );

            _callback( FighterGO, fighterRT );
        } );
    }

    /// <summary>
    /// Any item model is removed before a fighter loads, so the two are not shown together.
    /// </summary>
    public void InstantiateFighter(FighterData _fighter, Action<GameObject, bool> _callback) {
        RemoveItem();
        
        // The request id is the fighter id plus "_DETAIL", e.g. "abc" gives "abc_DETAIL", and is
        // kept so RemoveFighter can cancel a load still pending.
        fighterAsyncId = _fighter.id + "_DETAIL";

        // Heroes load with the 3D flag off and every other type with it on.
        bool fightingOn3D = true;
        if ( _fighter.type == FighterTypes.HERO )
            fightingOn3D = false;

        FighterManager.Instance.InstantiateAsyncFighter( fighterAsyncId, _fighter, fightingOn3D, false, (go, y) => {

            // When the load completes, the previous model is destroyed, so at most one fighter
            // model stays attached to the window.
            if ( FighterGO != null )
                Destroy( FighterGO );

            FighterGO = go;
            FighterGO.name = _fighter.id;

            _callback( FighterGO, true );
            // Cleared once loaded, since no request is pending any more.
            fighterAsyncId = string.Empty;
        }, null, new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY } );
    }

    public void RemoveFighter() {
        // Cancels any load in flight first, so a late result cannot set FighterGO after the window
        // closes.
        FighterManager.Instance.RemoveAsyncRequest( fighterAsyncId );
        fighterAsyncId = string.Empty;

        if ( FighterGO != null )
            Destroy( FighterGO );

        FighterGO = null;
    }

    public void RemoveItem() {
        if ( ItemGO != null )
            Destroy( ItemGO );
    }

    public void SetCurrentFighter(CityFighter _fighter) {
        if ( CurrentFighter != _fighter )
            CurrentFighter = _fighter;
    }

    /// <summary>
    /// Completes every active task of the fighter that waits in WAITING_MANUAL_COMPLETE.
    /// </summary>
    private void CheckForEndedTasks(CityFighter _fighter) {
        List<Task<TaskTypes>> pendingTasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(_fighter, Status.WAITING_MANUAL_COMPLETE);
        foreach (Task<TaskTypes> task in pendingTasks) {
            task.ChangeStatus(Status.COMPLETED, false);
        }
    }

    /// <summary>
    /// Does nothing when the object has no RebornButton.
    /// </summary>
    public void ToggleButton(GameObject _button, bool _toggle) {
        var _butt = _button.GetComponent<RebornButton>();
        if (_butt != null)
            _butt.interactable = _toggle;
    }

    private void OnBackTouch(GameObject _source) {
        // No "Fighter" key is passed, so the overview falls back to CurrentFighter.
        Fsm.ChangeState( fighterView, new Hashtable() { { "ShowBackButton", false } } );
    }

    #region FSM_STATES

    public abstract partial class FighterDetailState : FSM.FSMState {
        /// <summary>
        /// Base of all five states: Init caches the owner window as parent, Enter records a view
        /// event, and ReOpen does nothing unless overridden.
        /// </summary>
        protected FighterDetailState() {
        }

        public override void Init() {
            base.Init();

            // Every subclass calls base.Init before using parent for its view's Setup.
            parent = owner as FighterWindow;
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter( _parameters );

            // GetType gives the concrete nested state, so the event names the view entered, e.g.
            // "FighterWindow+FighterViewState".
            EventTracker.Instance.UIInteraction( "View", GetType().ToString(), "Window" );
        }

        public virtual void ReOpen() {
        }
    }

    [Serializable]
    public partial class FighterViewState : FighterDetailState {
        public FighterViewState() {
        }

        public delegate void InitializedHandler();
        /// <summary>
        /// Raised at the end of each Enter, after the view is open and its handlers are subscribed.
        /// </summary>
        public event InitializedHandler OnInitialize;

        public override void Init() {
            base.Init();

            // The view is set up once and hidden until Enter opens it.
            fighterView.Setup( parent );

            fighterView.gameObject.SetActive( false );
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter( _parameters );

            // A missing "Fighter" key reads as null from the Hashtable, which selects the
            // CurrentFighter fallback.
            fighter = _parameters["Fighter"] as CityFighter;
            if (fighter == null)
                fighter = parent.CurrentFighter;

            if (fighter.Data.type == FighterTypes.HERO)
                parent.SetWindowTitle(RebornLocalization.Get("HERO_DETAILS"));
            else
                parent.SetWindowTitle(RebornLocalization.Get("GLADIATOR_DETAIL"));

            // Without the key, the back button keeps whatever visibility it had before.
            if (_parameters.ContainsKey("ShowBackButton")) {
                parent.ToggleBackButton((bool)_parameters["ShowBackButton"]);
            }

            fighterView.Open( fighter );

            // Each of these four subscriptions is removed in Exit; the two item events are static,
            // so only Exit detaches them.
            fighterView.moreStatsBtn.OnClickEvent += OnMoreStatsTouch;
            fighterView.evolutionBtn.OnClickEvent += OnEvolutionTouch;
            FighterDetailItemSelect.onItemInfo += OnItemDetailTouch;

            FighterDetailConsumableSelect.onItemInfo += OnConsumableDetailTouch;

            if (OnInitialize != null) {
                OnInitialize();
            }
        }

        public override void ReOpen() {
            // Prefers the fighter the view currently shows over the one passed at Enter, since the
            // two can differ.
            CityFighter fighter = fighterView.CurrentFighter != null ? fighterView.CurrentFighter : this.fighter;
            fighterView.Open( fighter );
        }

        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);

            // True for every next state except the item view, including null from Close and
            // OnDestroy.
            bool evolutionWindow = _nextState == null || _nextState != parent.itemView;
            fighterView.Close( evolutionWindow );

            fighterView.moreStatsBtn.OnClickEvent -= OnMoreStatsTouch;
            fighterView.evolutionBtn.OnClickEvent -= OnEvolutionTouch;
            FighterDetailItemSelect.onItemInfo -= OnItemDetailTouch;

            FighterDetailConsumableSelect.onItemInfo -= OnConsumableDetailTouch;
        }

        #region INPUT_EVENTS
        private void OnMoreStatsTouch(GameObject _source) {
            // Sends no "Fighter" key, so the more-info state uses CurrentFighter.
            fsm.ChangeState( parent.moreInfoView, new Hashtable() { { "ShowBackButton", true }, { "HiringCost", null } } );
        }

        private void OnEvolutionTouch(GameObject _source) {
            fsm.ChangeState( parent.evolutionState, new Hashtable() { { "ShowBackButton", true } } );
        }

        /// <summary>
        /// Equipable and consumable items both go to the same item state, which branches on the
        /// item's runtime type.
        /// </summary>
        private void OnItemDetailTouch(EquipableItemData _item) {
            fsm.ChangeState( parent.itemView, new Hashtable() { { "Item", _item }, { "ShowBackButton", true } } );
        }

        private void OnConsumableDetailTouch(ConsumableItemData _item) {
            fsm.ChangeState( parent.itemView, new Hashtable() { { "Item", _item }, { "ShowBackButton", true } } );
        }
        #endregion
    }

    [Serializable]
    public partial class PromoteViewState : FighterDetailState {
        public PromoteViewState() {
        }

        public override void Init() {
            base.Init();

            promoteView.Setup( parent );

            promoteView.gameObject.SetActive( false );
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            // Read without a check, so every entry into this state must supply the key; both
            // promote Open methods do.
            parent.ToggleBackButton((bool)_parameters["ShowBackButton"]);

            // The remaining keys are optional and default to false or null when absent.
            bool levelUpAnimation = false;
            if (_parameters.ContainsKey("LevelUpAnimation")) {
                levelUpAnimation = (bool)_parameters["LevelUpAnimation"];
            }

            TrainingBuilding trainingBuilding = null;
            if (_parameters.ContainsKey("TrainingBuilding")) {
                trainingBuilding = _parameters["TrainingBuilding"] as TrainingBuilding;
            }

            bool isNewFighter = false;
            if (_parameters.ContainsKey("NewFighter")) {
                isNewFighter = (bool)_parameters["NewFighter"];
            }

            string fromWhere = null;
            if (_parameters.ContainsKey("FromWhere")) {
                fromWhere = (string)_parameters["FromWhere"];
            }

            // A background click closes the window only without a level-up animation, with no
            // pending skills to select and when the fighter is not new; any one of these keeps the
            // window open.
            parent.closeIfBackgroundIsClicked = !levelUpAnimation && GameFSM.gameData.pendingSkillsToSelect.Count <= 0 && !isNewFighter;
            
            // A fighter that is passed becomes CurrentFighter, so promoteView.Open below gets the
            // same fighter either way.
            CityFighter fighter = _parameters["Fighter"] as CityFighter;
            if (fighter == null)
                fighter = parent.CurrentFighter;
            else
                parent.CurrentFighter = fighter;

            // During a level-up animation, promotion is checked at one level below the current
            // relative level (relative level 5 is checked as 4).
            if (levelUpAnimation)
                isPromotion = FighterManager.Instance.CanPromote(fighter.GetRank(false), fighter.Data.GetRelativeLevel(false) - 1);
            else
                isPromotion = FighterManager.Instance.CanPromote(fighter.Data);

            //Update Window Title
            if (isNewFighter) {
                parent.SetWindowTitle(RebornLocalization.Get("NEW_FIGHTER"));
            } else if (isPromotion) {
                parent.SetWindowTitle(RebornLocalization.Get("_PROMOTE"));
            } else {
                parent.SetWindowTitle(RebornLocalization.Get("LEVEL_UP"));
            }

            promoteView.Open(parent.CurrentFighter, levelUpAnimation, trainingBuilding, isNewFighter, fromWhere);

            // ReOpen runs right after Open so a first entry and a reopen end in the same refresh.
            ReOpen();
        }

        public override void ReOpen() {
            promoteView.ReOpen();
        }

        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);

            promoteView.Close();
        }
    }

    [Serializable]
    public class ItemViewState : FighterDetailState {
        public ItemViewState() {
        }

        public override void Init() {
            base.Init();
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);

            // Hides the 3D render while the item window is shown.
            ObjectRenderer.Instance.Close(true);

            // Items of any other type open nothing.
            if (_parameters["Item"] is EquipableItemData)
                CityHud.Instance.itemDetailInfoWindow.Open(_parameters["Item"] as EquipableItemData);
            else if (_parameters["Item"] is ConsumableItemData)
                CityHud.Instance.itemDetailInfoWindow.Open(_parameters["Item"] as ConsumableItemData);

            // True only when the key exists and is true, so items opened directly through
            // OpenItemView close the whole window.
            returnToFighter = _parameters.ContainsKey("ShowBackButton") && (bool)_parameters["ShowBackButton"];

            // Closing the item window returns to the fighter view when entered from it, else closes
            // this window; Exit removes this handler so repeat visits do not stack subscriptions.
            CityHud.Instance.itemDetailInfoWindow.OnCloseItemWindow += OnItemWindowClosed;
        }

        /// <summary>
        /// Set again on each Enter, so it reflects the latest entry only.
        /// </summary>
        private bool returnToFighter;

        private void OnItemWindowClosed(GameObject _source) {
            if (returnToFighter)
                parent.OnBackTouch(_source);
            else
                parent.Close();
        }

        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);

            CityHud.Instance.itemDetailInfoWindow.OnCloseItemWindow -= OnItemWindowClosed;
        }
    }

    [Serializable]
    public partial class MoreInfoViewState : FighterDetailState {
        public MoreInfoViewState() {
        }

        public override void Init() {
            base.Init();

            moreInfoView.Setup( parent );

            moreInfoView.gameObject.SetActive( false );
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter( _parameters );

            parent.SetWindowTitle( RebornLocalization.Get( "MORE_INFO" ) );
            // Both callers that enter this state, the hiring entry point and the stats button,
            // pass this key.
            parent.ToggleBackButton( (bool) _parameters["ShowBackButton"] );

            CityFighter fighter = _parameters["Fighter"] as CityFighter;
            if ( fighter == null )
                fighter = parent.CurrentFighter;

            // Only the hiring entry point supplies "HiringCosts"; from the stats button the key is
            // missing, reads as null, and the cast passes null to the view.
            moreInfoView.Open( fighter, (GFFResourcesCollection[]) _parameters["HiringCosts"] );

            ReOpen();
        }

        public override void ReOpen() {
            moreInfoView.ReOpen();
        }

        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);

            moreInfoView.Close();
        }
    }

    [Serializable]
    public partial class FighterEvolutionState : FighterDetailState {
        public FighterEvolutionState() { }

        public override void Init() {
            base.Init();

            // This event is tied to Init, not to each Enter.
            EventTracker.Instance.UIInteraction("Button", "Evoution_Win", "True");

            evolutionView.Setup(parent);

            evolutionView.gameObject.SetActive(false);
        }

        public override void Enter(Hashtable _parameters) {
            base.Enter(_parameters);
            parent.SetWindowTitle(RebornLocalization.Get("_EVOLUTION"));
            // Both callers, OpenEvolution and the overview's evolution button, supply this key.
            parent.ToggleBackButton((bool)_parameters["ShowBackButton"]);
            CityFighter fighter = _parameters["Fighter"] as CityFighter;
            if (fighter == null)
                fighter = parent.CurrentFighter;

            // The evolution view receives the fighter's data rather than the CityFighter itself.
            evolutionView.Open(fighter.Data);
            ReOpen();
        }

        public override void ReOpen() {
            evolutionView.ReOpen();
        }

        public override void Exit(FSM.FSMState _nextState) {
            base.Exit(_nextState);
            evolutionView.Close();
        }
    }

    #endregion

    #region CONSTS

    /// <summary>
    /// Sets the renderer configuration id that InstantiateAndRenderFighter passes to ObjectRenderer
    /// for freshly loaded models.
    /// </summary>
    static FighterWindow() {
        FIGHTER_THUMBNAIL_CONFIG_ID = "FIGHTER_WINDOW_3D";
    }

    #endregion
}
