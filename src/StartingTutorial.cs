/*
 * Runs the opening city tutorial as a numbered stage machine built on CityTutorial. Init places
 * the starting buildings and resources when no headquarters exists yet, then skips the tutorial if
 * the target building already has a level above zero, or starts it otherwise. UpdateStages runs
 * once per stage and sets up that stage's UI, such as arrows, dialogs, the name window or blocked
 * buttons. The handlers below move the tutorial forward through Resume or GoToStage and detach
 * their own subscriptions. The cachedBuilding field is shared between Init, the stages and the
 * handlers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Reborn.TaskManaging;
using SCG.General;
using UnityEngine;
using UnityEngine.UI;

public partial class StartingTutorial : CityTutorial
{
    /// <summary>
    /// Inspector pairing of a building prefab with the world position where BuildInitialBuildings
    /// places it.
    /// </summary>
    [Serializable]
    public class BuildingPosition
    {
        public Building building;
        public Vector3 position;
    }

    public BuildingPosition[] startingBuildings;
    public GFFResourcesCollection[] startingResources;
    public int buildingConstructionTab = 0;

    Coroutine m_coroutine;

    /// <summary>
    /// Training corpus for the Markov name generator; some entries repeat, which only weights those
    /// names more heavily.
    /// </summary>
    static readonly string[] CITY_NAMES = new string[] {
        "Roma",
        "Augusta Praetoria",
        "Veii", "Antium", "Cumae", "Metapontum", "Aquæ Sextiae", "Pompeii", "Capua", "Herculaneum",
        "AElia Capitolina", "Pisae", "Venetiae", "Ravenna", "Mediolanum", "Paestum", "Viroconium",
        "Lugdunum", "Populonium", "Agrigentum", "Bracara", "Castra", "Augusta",
        "Lutetia", "Ostia", "Constantinopolis", "Stabiae", "Tergeste", "Brundisium",
        "Caesaraugusta", "Florentia", "Salernum", "Forum Luli", "Caesarea", "Spoletium",
        "Tarentum", "Seleucia", "Beneventum", "Aurelianorum", "Maritima", "Hippo", "Falerii",
        "Aquae", "Capena", "Londinium", "Augusta", "Eburacum", "Arretium", "Carthago",
        "Colonia", "Thuburbo", "Savona", "Agrippina", "Romanorum", "Oenipontum", "Caesaromagus",
        "Noviomagus", "Tibur", "Verona", "Corfinium", "Quinque", "Cirta", "Hispalis", "Aqua",
        "Marcianopolis", "Italica", "Rhegium", "Messana", "Colonia", "Tripontium", "Pisaurum",
        "Sirmium", "Augustadorum", "Trapezus", "Vindobona", "Carrhae", "Emesa", "Crotona", "Burdigala",
        "Concordia", "Taginae", "Claudiopolis", "Diocletianopolis", "Serdica", "Praesidium", "Tarquini",
        "Juliomagus", "Massilia", "Syracusae", "Leptis", "Emerita", "Tifernum", "Forum", "Hadria",
        "Hadrianutherae", "Lambaesis", "Thamugad", "Antinoüs", "Mutina", "Pax", "Tridentum",
        "Vindolanda", "Patavium", "Aqua", "Paratonium", "Canna", "Dyrrhachium", "Lauriacum",
        "Praetorium", "Teurnia", "Asisium", "Lindum", "Perusia", "Tergestum", "Comagena", "Ticinum",
        "Camulodunum", "Antipolis", "Durovernum", "Ratae", "Luguvallum", "Neropolis", "Mamucium",
        "Verulamium", "Segontium", "Mancunium", "Carsul", "Octodurus", "Novasium", "Bulla", "Sorviodunum",
        "Tyrus", "Volubilis", "Tusculum", "Pompaelo", "Ragusa", "Calleva", "Carnuntum", "Vercell",
        "Alba"
    };
    #region StageMethods
    /// <summary>
    /// Tutorials already marked consumed do nothing after base initialisation. The headquarters
    /// check keeps the starting set from being placed twice when the game is reloaded. A building
    /// that already exists with a level above zero skips the tutorial. A building that exists at
    /// level zero starts it, and stage 0 then jumps straight to stage 10.
    /// </summary>
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        if (consumed) return;

        if (CityManager.Instance.FindBuilding(UniqueBuildingTypes.HQ) == null)
        {
            BuildInitialBuildings(GameFSM.userSaveGame.GetUserInfo());
        }
        cachedBuilding = CityManager.Instance.FindBuilding(buildingToBuild.GetOriginalPrefabName());
        if (cachedBuilding != null && cachedBuilding.GetLevel() > 0)
        {
            Skip();
        }
        else
        {
            StartTutorial(false);
        }
    }

    /// <summary>
    /// Places each configured building in array order and moves the camera to the headquarters. It
    /// then adds the starting resources through TryAdd, whose result is ignored.
    /// </summary>
    void BuildInitialBuildings(UserInfo _userInfo)
    {
        for (int i = 0; i < startingBuildings.Length; i++)
        {
            BuildingPosition buildingPosition = startingBuildings[i];
            Building building = CityManager.Instance.InstantiateBuilding(buildingPosition.building, buildingPosition.position, false);
            // Subtracts the first-level experience value of each placed building from the user
            // before AddBuilding registers it.
            GameFSM.userSaveGame.user.AddXp(-building.buildTaskProperty.levels[0].GetLevelExp(), false);
            CityManager.Instance.AddBuilding(building, true, true, 0);
            if (building.isHeadQuarter)
                CameraBehaviour.Instance.GoTo(building.transform.position, 0.6f);
        }
        GFFResourcesManager resourceManager = GFFResourcesManager.Instance;
        foreach (var resource in startingResources)
            resourceManager.TryAdd(resource.type, resource.quantity);
    }

    protected override void UpdateStages()
    {
        if (consumed) return;

        // Each stage ends either by waiting on a dialog or a handler to advance, or by calling
        // Resume or GoToStage directly.
        switch (CurrentStage)
        {
            case 0:
                // Stage 0 with a cached level-zero building means the tutorial building was
                // already placed, so the stages up to the building step are skipped.
                if (cachedBuilding != null)
                    GoToStage(10);
                else
                {
                    // The build button stays hidden until stage 4 shows it again.
                    CityHud.Instance.buildButton.gameObject.SetActive(false);
                    var cityIntro = UnityEngine.Object.Instantiate(introPrefab);
                    // The intro prefab calls back into ShowDialog when it finishes, and the
                    // tutorial advances from there.
                    cityIntro.Initialize(() => ShowDialog());
                }
                break;
            case 1:
                RaiseEvent(1);
                ShowDialog();
                break;
            case 2:
                RaiseEvent(2);
                var cn = GenerateCityRandomName();
                // The window is seeded with a generated name. Typed input passes through
                // CityNameValidator, and only the OK button stays clickable until
                // HandleOnWriteNameEnd resumes.
                var writeTextWindow = CityHud.Instance.OpenWriteTextWindow(cn, "CITY_NAME",
                    CityManager.CITY_NAME_MAX_LENGTH, CityNameValidator, CityHud.Instance.userName,
                    CityHud.Instance.userName3d);
                writeTextWindow.OnWriteNameEnd += HandleOnWriteNameEnd;
                GameFSM.tutorialHelper.BlockAllButtons(writeTextWindow.okButton);
                break;
            case 3:
                RaiseEvent(3);
                if (CityHud.Instance != null)
                {
                    // Sets the override of the first AvailableBuildingsIcon under each
                    // construction tab. The gladiators category gets 1 and every other category
                    // gets 0. Stage 11 refreshes the same icons.
                    var total = CityHud.Instance.constructionWindow.buttons.Length;
                    for (int i = 0; i < total; i++)
                    {
                        var buttonAux = CityHud.Instance.constructionWindow.buttons[i];
                        if (buttonAux != null)
                        {
                            var currentIconAux = buttonAux.GetComponentsInChildren<AvailableBuildingsIcon>(true);
                            if (currentIconAux != null && currentIconAux.Length > 0)
                            {
                                var currentIcon = currentIconAux[0];

                                switch (currentIcon.category)
                                {
                                    case BuildingCategories.GLADIATORS:
                                        currentIcon.Override(1);
                                        break;
                                    default:
                                        currentIcon.Override(0);
                                        break;
                                }
                            }
                        }
                    }
                }

                if (Social.localUser.authenticated)
                    Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100d, HandleOnReportProgress);

                ShowDialog();
                break;
            case 4:
                RaiseEvent(4);
                // Fills every resource type needed for the level-0 cost up to its maximum
                // capacity, so the player can afford the first build.
                foreach (var resourceAux in buildingToBuild.GetLevelCosts(0))
                {
                    var max = GFFResourcesManager.Instance.GetMaxCapacity(resourceAux.type);
                    GFFResourcesManager.Instance.TryAdd(resourceAux.type, max);
                }

                CityHud.Instance.buildButton.gameObject.SetActive(true);
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildButton, this, 75f);
                break;
            case 5:
                RaiseEvent(5);
                GameFSM.tutorialHelper.ShowArrowUI(
                    CityHud.Instance.constructionWindow.buttons[buildingConstructionTab], this, 75f);
                break;
            case 6:
                RaiseEvent(6);
                GameFSM.tutorialHelper.ShowArrowUI(
                    CityHud.Instance.constructionWindow.SearchBuildingInfo(buildingToBuild.GetOriginalPrefabName())
                        .buildButton, this, 75f);
                break;
            case 7:
                RaiseEvent(7);
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.placeBuildingsButtons.okButton, this, 75f);
                // Camera dragging stays locked from here until stage 11 unlocks it.
                CameraBehaviour.Instance.TutorialLockDrag(true);
                // Cancelling the placement unhooks this handler and sends the tutorial back to
                // stage 4, so the player is pointed at the build button again.
                CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent += HandleOnCancelClickEvent;
                break;
            case 8:
                RaiseEvent(8);
                SegmentABWhenBuild();
                // Finishing the construction task early, by quick completion or manual action,
                // jumps straight to stage 10.
                TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTaskSpecialGoTo;
                TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskSpecialGoTo;
                break;
            case 9:
                RaiseEvent(9);
                SegmentABWhenBuildAfterDialog();
                break;
            case 10:
                RaiseEvent(10);
                GameFSM.tutorialHelper.EndTutorialDialog();
                CityHud.Instance.buildingSelectedButtons.cancelButton.interactable = true;
                // Assumes the gladiator residence exists by now, since its transform is used
                // without a null check. Completing a task then resumes to stage 11.
                cachedBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
                CameraBehaviour.Instance.GoTo(cachedBuilding.transform.position, 0.5f);
                GameFSM.tutorialHelper.ShowArrow3D(cachedBuilding.gameObject);
                TaskManager<TaskTypes>.Instance.OnTaskComplete +=
                    HandleOnTaskSegmentDefault;
                break;
            case 11:
                RaiseEvent(11);
                CameraBehaviour.Instance.TutorialLockDrag(false);
                CityManager.Instance.UnselectBuilding();
                CityHud.Instance.buildingSelectedButtons.Close();
                EndTutorialModule(false, true);
                // Restores the normal construction icon state set in stage 3 by refreshing each
                // tab's first icon.
                if (CityHud.Instance != null)
                {
                    var total = CityHud.Instance.constructionWindow.buttons.Length;
                    for (int i = 0; i < total; i++)
                    {
                        var buttonAux = CityHud.Instance.constructionWindow.buttons[i];

                        if (buttonAux != null)
                        {
                            var currentIconAux = buttonAux.GetComponentsInChildren<AvailableBuildingsIcon>(true);
                            if (currentIconAux != null && currentIconAux.Length > 0)
                            {
                                var startingAvailableBuilding = currentIconAux[0];

                                startingAvailableBuilding.RefreshBuildings();
                            }
                        }
                    }
                }
                break;

        }
    }

    /// <summary>
    /// The remote FreeButton setting picks the path. When it is on, a dialog is shown. When it is
    /// off, every button is blocked and the player waits on the construction task.
    /// </summary>
    void SegmentABWhenBuild()
    {
        if (RemoteSettingsController.Instance.LiveSettings.FreeButton)
        {
            ShowDialog();
        }
        else
        {
            GameFSM.tutorialHelper.BlockAllButtons();
        }
    }

    void SegmentABWhenBuildAfterDialog()
    {
        // Removes the stage 8 shortcut to stage 10 before this stage attaches its own handlers.
        // Removing a delegate that is not attached does nothing.
        TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTaskSpecialGoTo;
        TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskSpecialGoTo;
        if (RemoteSettingsController.Instance.LiveSettings.FreeButton)
        {
            cachedBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
            CameraBehaviour.Instance.GoTo(cachedBuilding.transform.position, 0.5f);
            GameFSM.tutorialHelper.ShowArrow3D(cachedBuilding.gameObject);
            // Selecting the residence moves the arrow to the hard-currency buy button. Quick
            // completion or a manual task then resumes the tutorial through
            // HandleOnTaskSegmentDefault.
            cachedBuilding.onSelectBuilding += HandleOnTaskSegment;
            TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTaskSegmentDefault;
            TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskSegmentDefault;
        }
        else
        {
            Resume();
        }
    }

    #endregion

    #region UtilMethods

    /// <summary>
    /// Builds a two-word name by drawing one word from each of two generators trained on CITY_NAMES
    /// and joining them with a single space.
    /// </summary>
    string GenerateCityRandomName()
    {
        var str = string.Empty;
        do
        {
            var nameGenerator = new MarkovNameGenerator(CITY_NAMES, 3, 5);
            var nameGenerator2 = new MarkovNameGenerator(CITY_NAMES, 3, 5);
            
            str = string.Format("{0} {1}", nameGenerator.NextName, nameGenerator2.NextName);
            
        } while (false);
        
        return str;
    }
   
    /// <summary>
    /// Null, empty or space-only input, for example "   ", which becomes "" once spaces are
    /// removed, is replaced with a fresh random name. Any other input is returned unchanged,
    /// including leading or trailing spaces. Only the space character is stripped for the test.
    /// </summary>
    string CityNameValidator(string _string)
    {
        var uwutext = _string;
        if (string.IsNullOrEmpty(uwutext))
        {
            uwutext = GenerateCityRandomName();
        }
        else
        {
            var bbb = uwutext.Replace(" ", string.Empty);
            if (string.IsNullOrEmpty(bbb))
            {
                uwutext = GenerateCityRandomName();
            }
        }

        return uwutext;
    }
    #endregion

    #region Handlers
    /// <summary>
    /// Detaches from the name window before renaming, so a second end event cannot rename the city
    /// again. The tutorial then resumes from stage 2.
    /// </summary>
    void HandleOnWriteNameEnd(string _newName)
    {
        var uwuText = CityNameValidator(_newName);

        CityHud.Instance.writeNameWindow.OnWriteNameEnd -= HandleOnWriteNameEnd;
        CityManager.Instance.ChangeName(uwuText);
        Resume();
    }

    void HandleOnTaskQuickComplete(Task<TaskTypes> _task)
    {
        GameFSM.tutorialHelper.RestoreButtons();
        TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskSegmentDefault;
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskSegmentDefault;
        TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTaskQuickComplete;
        GoToStage(8);
    }

    /// <summary>
    /// Detaches from all three task events at once, so whichever event fired first cannot fire this
    /// handler again. It then clears the arrow and advances one stage.
    /// </summary>
    void HandleOnTaskSegmentDefault(Task<TaskTypes> _task)
    {
        GameFSM.tutorialHelper.RestoreButtons();
        TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskSegmentDefault;
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskSegmentDefault;
        TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTaskSegmentDefault;
        GameFSM.tutorialHelper.EndArrowAndResume(null, true);
        Resume();
    }

    /// <summary>
    /// Also used by stage 8: detaches from all three events, clears the arrow and jumps to stage 10
    /// rather than advancing by one.
    /// </summary>
    void HandleOnTaskSpecialGoTo(Task<TaskTypes> _task)
    {
        GameFSM.tutorialHelper.RestoreButtons();
        TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskSpecialGoTo;
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskSpecialGoTo;
        TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTaskSpecialGoTo;
        GameFSM.tutorialHelper.EndArrowAndResume(null, true);
        GoToStage(10);
    }

    /// <summary>
    /// One-shot handler on building selection. It disables cancel so the player must use the buy
    /// button, and detaches itself after the first call. Stage 10 makes cancel interactable again.
    /// </summary>
    void HandleOnTaskSegment(Building building, bool check)
    {
        GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.hardCoinButton.buyHardButton, this, 75f);
        CityHud.Instance.buildingSelectedButtons.cancelButton.interactable = false;
        building.onSelectBuilding -= HandleOnTaskSegment;
    }

    /// <summary>
    /// Detaches itself before jumping back, because stage 7 attaches it again when the player
    /// returns there.
    /// </summary>
    void HandleOnCancelClickEvent(GameObject _source)
    {
        CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent -= HandleOnCancelClickEvent;
        GoToStage(4);
    }

    void HandleOnOkClickEvent(GameObject _source)
    {
        CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent -= HandleOnCancelClickEvent;
        CityHud.Instance.placeBuildingsButtons.okButton.OnClickEvent -= HandleOnOkClickEvent;
        Resume();
    }

    static void HandleOnReportProgress(bool success)
    {
    }
    #endregion
}
