/*
 * Defines a city building that loads its visual model from Resources according to its saved level,
 * reacts to pointer input, and follows its upgrade tasks through the task manager. Awake wires the
 * pointer events and adds a NavMesh obstacle. Start subscribes to task and XP events, and
 * OnDestroy removes those subscriptions. UpgradeBuilding charges costs, shows scaffolds and
 * creates an UPGRADE task; the task callbacks then swap models, play particles and raise events.
 * Each frame, Update tints the building while a selected sculptor statue counts it as adjacent.
 * GetBonus combines statue bonuses with donation bonuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.AI;

[RequireComponent(typeof(BoxCollider))]
public partial class Building : AbstractEntity
{
    /// <summary>
    /// Raised by ToggleSelected with the building and its new selection state.
    /// </summary>
    public delegate void OnSelectBuilding(Building selectedBuilding, bool _selected);

    /// <summary>
    /// Signature of the static onBuildingTask event, raised from the task callbacks for tasks whose
    /// target is this building.
    /// </summary>
    public delegate void OnBuildingTask(Building click, Task<TaskTypes> task);

    /// <summary>
    /// Per-tier model settings. LoadOriginalPrefab and GetModelLevel walk this array in order and
    /// stop at the first entry whose level is above the requested one, so entries are expected in
    /// ascending level order.
    /// </summary>
    [Serializable]
    public class BuildingLevel
    {
        public int level;
        public string idleClipName;
        public bool automaticAnimationAction;
        public Vector3 iconRenderPosition;
        public Vector3 iconRenderRotation;
    }

    /// <summary>
    /// Assigned in the static constructor; prefix of the Resources folder that holds model prefabs.
    /// </summary>
    protected static readonly string RESOURCES_PATH;

    protected static readonly string PATH_BUILDING_ICONS;

    /// <summary>
    /// Level last passed to InstantiateModel; DoAnimationAction reads it to pick that tier's idle
    /// clip and action mode.
    /// </summary>
    private int currentLevel;
    public int level;
    public int minimumHqLevel;

    [HideInInspector]
    public Transform meshTransform;

    /// <summary>
    /// Hides UnityEngine.Object.name. GetOriginalPrefabName and Awake use base.name to read the
    /// GameObject name.
    /// </summary>
    public new string name;
    public int radiusBonusPerLevel = 1;

    public float subIconScale;

    public BuildingLevel[] levels;

    public AttackTypes attackType = AttackTypes.MELEE;

    protected bool dragging;

    /// <summary>
    /// The running instance of the self-restarting AutoAnimatonAction loop; it is replaced on every
    /// cycle.
    /// </summary>
    private IEnumerator autoActionCoroutine;

    /// <summary>
    /// Uses the segment-specific property chosen from the live settings' Ftue value when
    /// RemoteSettingsController exists, and the default property otherwise.
    /// </summary>
    public BuildingTaskProperty buildTaskProperty
    {
        get
        {
            if (RemoteSettingsController.Instance != null)
            {
                return GetBuildTaskProperty(RemoteSettingsController.Instance.LiveSettings.Ftue);
            }
            else
            {
                return buildTaskPropertyDefault;
            }
        }
    }

    public event OnSelectBuilding onSelectBuilding;

    /// <summary>
    /// Static, so every building raises the same event and listeners must check the building
    /// argument.
    /// </summary>
    public static event OnBuildingTask onBuildingTask;

    public static event Action<Building, SculptorStatue> BonusRegistered;

    public BuildingData BuildingData { protected set; get; }



    #region UNITY LIFECYCLE
    /// <summary>
    /// Registers PointerDown, PointerUp and Drag entries on a new EventTrigger, then caches the
    /// prefab name. It adds a carving box obstacle padded 2.5 units beyond the footprint on x and z
    /// (xSize 3, ySize 2 gives 5.5 x 1 x 4.5) and caches the optional Warehouse and
    /// ProductionBuilding components.
    /// </summary>
    protected virtual void Awake()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((BaseEventData data) => { OnPointerDownDelegate((PointerEventData)data); });

        EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
        trigger.triggers.Add(entry);

        EventTrigger.Entry entryUp = new EventTrigger.Entry();
        entryUp.eventID = EventTriggerType.PointerUp;
        entryUp.callback.AddListener((BaseEventData data) => { OnPointerUpDelegate((PointerEventData)data); });
        trigger.triggers.Add(entryUp);

        EventTrigger.Entry entryDrag = new EventTrigger.Entry();
        entryDrag.eventID = EventTriggerType.Drag;
        entryDrag.callback.AddListener((BaseEventData data) => { OnDragDelegate((PointerEventData)data); });
        trigger.triggers.Add(entryDrag);

        // Removing the clone suffix makes the name match the prefab folder and file names that
        // LoadOriginalPrefab and GetIconBuilding build paths from.
        cachedName = base.name.Replace("(Clone)", string.Empty);

        obstacle = gameObject.AddComponent<NavMeshObstacle>();
        obstacle.shape = NavMeshObstacleShape.Box;
        obstacle.size = new Vector3(xSize + 2.5f, 1f, ySize + 2.5f);
        // Carving cuts the footprint out of the NavMesh so agents route around the building.
        obstacle.carving = true;

        wareHouse = GetComponent<Warehouse>();
        production = GetComponent<ProductionBuilding>();
    }

    /// <summary>
    /// Spectators never subscribe, and OnDestroy applies the same spectator check before
    /// unsubscribing.
    /// </summary>
    protected virtual void Start()
    {
        if (GameFSM.Instance.isSpectator)
        {
            return;
        }

        TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleTasks;
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleTasks;
        TaskManager<TaskTypes>.Instance.OnTaskCancel += HandleOnTaskCancel;
        TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskManual;

        // Only the headquarters listens for XP, and only a level-up makes it refresh its upgrade
        // signboard.
        if (isHeadQuarter)
        {
            CityManager.Instance.OnAddXp += HandleOnAddXp;
        }
    }

    /// <summary>
    /// Each singleton is null-checked before unsubscribing, since it may already be gone when this
    /// object is destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (GameFSM.Instance != null)
        {
            if (!GameFSM.Instance.isSpectator)
            {
                if (TaskManager<TaskTypes>.Instance != null)
                {
                    TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleTasks;
                    TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleTasks;
                    TaskManager<TaskTypes>.Instance.OnTaskCancel -= HandleOnTaskCancel;
                    TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskManual;
                }

                if (isHeadQuarter && CityManager.Instance != null)
                {
                    CityManager.Instance.OnAddXp -= HandleOnAddXp;
                }
            }
        }

        // Stops the auto-action loop and any pending DelayedAnimAction.
        StopAllCoroutines();
    }

    /// <summary>
    /// Ignores XP gains that don't report a new level.
    /// </summary>
    private void HandleOnAddXp(int _xp, int _level, float _progress, bool _newLevel, Transform _source)
    {
        if (_newLevel)
        {
            ToggleUpdateSignboard(CheckIfCanUpgrade());
        }
    }

    #endregion

    #region Interactions
    /// <summary>
    /// Screen-pixel position at pointer down, used as the reference point for the drag threshold.
    /// </summary>
    private Vector3 originalPosWhenDragging;

    public void OnPointerDownDelegate(PointerEventData data)
    {
        originalPosWhenDragging = Input.mousePosition;
    }

    /// <summary>
    /// A drag farther than 70 pixels from the press point starts moving, but only when canMove is
    /// set. Shorter drags only set isDragging, which IsMouseOver reports.
    /// </summary>
    public void OnDragDelegate(PointerEventData data)
    {
        if (canMove && Vector3.Distance(originalPosWhenDragging, Input.mousePosition) > 70)
        {
            isMoving = true;
        }
        isDragging = true;
    }

    /// <summary>
    /// Releasing the pointer ends both moving and dragging, whatever the drag distance.
    /// </summary>
    public void OnPointerUpDelegate(PointerEventData data)
    {
        isMoving = false;
        isDragging = false;
    }
    #endregion

    /// <summary>
    /// Reads the selected building from whichever of the moving or select-building states is
    /// current. If it is a sculptor statue that lists this building as adjacent, the building is
    /// tinted with the orb colour at a quarter of its strength and its bonus labels are shown. The
    /// highlighted flag makes the tint and label calls run only when the state changes, not every
    /// frame. Passing black clears the tint.
    /// </summary>
    protected virtual void Update()
    {
        Building selectedBuilding = null;

        if (CityManager.Instance.Fsm.GetCurrentState() == CityManager.Instance.movingState)
        {
            selectedBuilding = CityManager.Instance.movingState.SelectedBuilding;
        }
        else if(CityManager.Instance.Fsm.GetCurrentState() == CityManager.Instance.selectBuildingState)
        {
            selectedBuilding = CityManager.Instance.selectBuildingState.SelectedBuilding;
        }

        if (selectedBuilding != null && selectedBuilding.category == BuildingCategories.SCULPTOR_STATUE)
        {
            SculptorStatue sculptorStatue = selectedBuilding as SculptorStatue;

            List<Building> adjacentBuildings = sculptorStatue.GetAdjacentBuildings();
            if (adjacentBuildings.Contains(this))
            {
                if (!highlighted)
                {
                    Color highlightColor = OrbManager.Instance.GetColor(sculptorStatue.orbColor);
                    // Multiplying a Color scales all four channels, for example (1,0.8,0,1)
                    // becomes (0.25,0.2,0,0.25). Highlight then replaces the alpha with 0.
                    highlightColor *= 0.25f;

                    highlighted = true;
                    Highlight(highlightColor);

                    CityHud.Instance.ToggleBonusLabels(sculptorStatue, this, true);
                }
            }
            else
            {
                if (highlighted)
                {
                    highlighted = false;
                    Highlight(Color.black);

                    CityHud.Instance.ToggleBonusLabels(sculptorStatue, this, false);
                }
            }
        }
        else
        {
            if (highlighted)
            {
                highlighted = false;
                Highlight(Color.black);

                CityHud.Instance.ToggleBonusLabels(null, this, false);
            }
        }
    }

    #region TaskPropertiesWrapper
    /// <summary>
    /// Only segment B has its own property. When the B property is missing, play mode falls back to
    /// the default. Outside play mode the generator is called with the field by reference, and the
    /// field is then returned.
    /// </summary>
    public BuildingTaskProperty GetBuildTaskProperty(SegmentTypes segmentType)
    {
        if (segmentType == SegmentTypes.B)
        {
            if (buildTaskPropertyTestB == null)
            {
                if (Application.isPlaying)
                {
                    return buildTaskPropertyDefault;
                }
                else
                {
                    AutoGenerateTaskPropertyTest(segmentType, ref buildTaskPropertyTestB);
                }
            }
            return buildTaskPropertyTestB;
        }
        else
        {
            return buildTaskPropertyDefault;
        }
    }

    private void AutoGenerateTaskPropertyTest(SegmentTypes segmentType, ref BuildingTaskProperty buildingTaskProperty)
    {
    }

    #endregion

    #region PublicMethods
    /// <summary>
    /// Level 0 loads the tier-1 prefab, because LoadOriginalPrefab turns a zero count into 1.
    /// </summary>
    public void CreateNewBuilding()
    {
        InstantiateModel(0);
    }

    /// <summary>
    /// The order matters: the model must exist before ToggleUpdateSignboard, because that method
    /// reads renderer bounds under meshTransform. Scaffolds are restored only when the saved data
    /// is mid-upgrade.
    /// </summary>
    public virtual void InitializeBuilding(BuildingData _buildingData)
    {
        BuildingData = _buildingData;

        transform.position = BuildingData.GetPosition();

        InstantiateModel(_buildingData.level);

        if (BuildingData.upgrading)
        {
            InstantiateUpgradingScaffolds();
        }

        ToggleUpdateSignboard(CheckIfCanUpgrade());
    }

    /// <summary>
    /// With no separate model, the root transform serves as meshTransform, so highlighting, the
    /// signboard and animation lookups act on the building object itself.
    /// </summary>
    public virtual void InitializeBuildingWithOutModel(BuildingData _buildingData)
    {
        BuildingData = _buildingData;
        transform.position = BuildingData.GetPosition();
        meshTransform = transform;

        ToggleUpdateSignboard(CheckIfCanUpgrade());
    }

    /// <summary>
    /// Repairs saved state where upgrading is set but no active UPGRADE task exists. A level-0
    /// building, which never finished construction, is deleted. Any other building keeps its level
    /// and only loses its scaffolds.
    /// </summary>
    public void IntegrityCheck()
    {
        if (BuildingData.upgrading)
        {
            Task<TaskTypes> task = TaskManager<TaskTypes>.Instance.GetFirstActiveTask(this, TaskTypes.UPGRADE);
            if (task == null)
            {
                BuildingData.upgrading = false;
                if (BuildingData.level == 0)
                {
                    CityManager.Instance.DeleteBuilding(this, true);
                }
                else
                {
                    RemoveScaffolds();
                }
            }
        }
    }

    /// <summary>
    /// The data is created at level 0 and then set to level 1 with the given id, so
    /// InitializeBuilding loads the level-1 model.
    /// </summary>
    public void ManuallyInitializeBuilding(string _manualId)
    {
        BuildingData = new BuildingData(transform.position, 0, GetOriginalPrefabName());

        BuildingData.level = 1;
        BuildingData.id = _manualId;

        InitializeBuilding(BuildingData);
    }

    /// <summary>
    /// Caches the BoxCollider on first use; RequireComponent guarantees that one exists.
    /// </summary>
    public void SetActiveTrigger(bool enable)
    {
        if (myBoxCollider == null)
        {
            myBoxCollider = GetComponent<BoxCollider>();
        }
        myBoxCollider.enabled = enable;
    }

    /// <summary>
    /// Limits this entity to three simultaneous tasks.
    /// </summary>
    public override int GetMaxActivesTasks()
    {
        return 3;
    }

    /// <summary>
    /// Before placement there is no BuildingData, so the GameObject name serves as the id.
    /// </summary>
    public override string GetId()
    {
        return BuildingData == null ? gameObject.name : BuildingData.id;
    }

    /// <summary>
    /// Falls back to the live GameObject name when the cached name is empty, for example if Awake
    /// has not run yet.
    /// </summary>
    public string GetOriginalPrefabName()
    {
        if (string.IsNullOrEmpty(cachedName))
        {
            cachedName = base.name;
        }

        return cachedName;
    }

    #endregion

    #region Select / Unselect
    public bool IsSelected()
    {
        return isSelected;
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    /// <summary>
    /// Reports the drag flag, which is set only while a drag is in progress.
    /// </summary>
    public bool IsMouseOver()
    {
        return isDragging;
    }

    #endregion

    #region TasksControl
    /// <summary>
    /// True while the task manager holds at least one active UPGRADE task for this building.
    /// </summary>
    public bool IsUpgradeActive()
    {
        return GetActiveTask(TaskTypes.UPGRADE).Count > 0;
    }

    public List<Task<TaskTypes>> GetActiveTask(TaskTypes _type)
    {
        return TaskManager<TaskTypes>.Instance.GetActiveTasks(this, _type);
    }

    #endregion

    #region LevelUp / Upgrade
    /// <summary>
    /// BuildingData is assigned by InitializeBuilding, InitializeBuildingWithOutModel,
    /// ManuallyInitializeBuilding and UpgradeBuilding at level 0.
    /// </summary>
    public bool IsPlaced()
    {
        return (BuildingData != null);
    }

    /// <summary>
    /// Listeners are notified first. Deselecting cancels moving. Selecting plays a 0.3 second
    /// punch-scale bounce on the model.
    /// </summary>
    public void ToggleSelected(bool _selected)
    {
        isSelected = _selected;

        if(onSelectBuilding != null)
            onSelectBuilding(this, _selected);

        if (!_selected)
        {
            isMoving = false;
        }
        else
        {
            if (meshTransform != null)
            {
                // Completing earlier tweens returns the scale to its rest value before the new
                // punch, so repeated selections don't stack scale.
                meshTransform.DOKill(true);
                meshTransform.DOPunchScale(new Vector3(0.2f, 0.4f, 0.2f), 0.3f, 1, 1f);
            }
        }
    }

    /// <summary>
    /// Sets the state directly, without raising onSelectBuilding or playing the bounce.
    /// </summary>
    public void ForceMoving()
    {
        isSelected = true;
        isMoving = true;
    }

    /// <summary>
    /// Unplaced buildings report level 0.
    /// </summary>
    public int GetLevel()
    {
        int lv = 0;
        if (this.BuildingData != null)
        {
            lv = this.BuildingData.level;
        }
        return lv;
    }

    /// <summary>
    /// The number of cost entries is the cap. With 5 entries, level 5 is the maximum. A missing
    /// task property also counts as maximum.
    /// </summary>
    public bool IsAtMaxLevel()
    {
        return buildTaskProperty == null || GetLevel() >= buildTaskProperty.levels.Length;
    }

    /// <summary>
    /// Indexed by the level being upgraded from: UpgradeBuilding passes GetLevel(), so entry 0
    /// holds the cost of going from level 0 to level 1.
    /// </summary>
    public GFFResourcesCollection[] GetLevelCosts(int _level)
    {
        return buildTaskProperty.levels[_level].resources;
    }

    public float GetTimeCostInSeconds(int _level)
    {
        float seconds = this.buildTaskProperty.GetTaskTime(_level, this);
        return seconds;
    }

    /// <summary>
    /// InstantiateModel also removes the scaffolds, so the finished model replaces them.
    /// </summary>
    public void IncreaseBuildingLevel()
    {
        BuildingData.level = GetLevel() + 1;

        InstantiateModel(GetLevel());
        ToggleUpdateSignboard(CheckIfCanUpgrade());

        BuildingData.upgrading = false;

        SoundManager.Instance.Play2DSound(CityManager.Instance.defaultUpgradeSound, SoundManager.SoundMangerAudiomixers.SoundsFX);
    }

    public Warehouse GetWarehouse()
    {
        return wareHouse;
    }

    public ProductionBuilding GetProduction()
    {
        return production;
    }

    public void SaveCurrentPosition()
    {
        BuildingData.SetPosition(transform.position);
    }

    public void SaveCurrentPosition(Vector3 _pos)
    {
        BuildingData.SetPosition(_pos);
    }

    public Vector3 GetSavedPosition()
    {
        return BuildingData.GetPosition();
    }

    public void Unload()
    {
        Destroy(gameObject);
    }

    public float GetObstacleRadious()
    {
        return obstacle.radius - 1f;
    }

    /// <summary>
    /// Always loads the level-0 icon: folder, prefab name, then "_0_Icon".
    /// </summary>
    public Sprite GetIconBuilding()
    {
        return Resources.Load<Sprite>(PATH_BUILDING_ICONS + GetOriginalPrefabName() + "_0_Icon");
    }

    /// <summary>
    /// Allowed count at the current headquarters level; the overload below takes an explicit level.
    /// </summary>
    public int GetMaxBuildings()
    {
        return buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel());
    }

    public int GetMaxBuildings(int _level)
    {
        return buildTaskProperty.GetMaxAllowed(_level);
    }

    #endregion

    /// <summary>
    /// Plays the first ParticleSystem found under the model, if there is one.
    /// </summary>
    private void EmitParticles()
    {
        ParticleSystem particles = meshTransform.GetComponentInChildren<ParticleSystem>();

        if (particles != null)
        {
            particles.Play();
        }
    }

    /// <summary>
    /// Clip names come from the Animation's GameObject name, as "&lt;name&gt;_Action" and
    /// "&lt;name&gt;_Idle", unless the tier overrides the idle clip. Tiers without automatic action
    /// play at once. Otherwise the delay is the action length divided by 0.25 minus the elapsed
    /// part of the current loop. For a 2 second action at normalizedTime 2.25, that is 8 - 0.25 * 8
    /// = 6 seconds.
    /// </summary>
    public void DoAnimationAction()
    {
        if (meshTransform != null)
        {
            Animation myAnimation = meshTransform.GetComponent<Animation>();
            if (myAnimation != null)
            {
                string action = string.Format("{0}_Action", myAnimation.name);

                if (myAnimation[action] != null)
                {
                    // Resets the action to normal speed, because the idle is queued at a quarter
                    // speed.
                    myAnimation[action].speed = 1f;
                }

                BuildingLevel levelInfo = GetModelLevel(currentLevel);
                string idle = null;
                if (!string.IsNullOrEmpty(levelInfo.idleClipName))
                {
                    idle = levelInfo.idleClipName;
                }
                else
                {
                    idle = string.Format("{0}_Idle", myAnimation.name);
                }

                if (levelInfo.automaticAnimationAction == false)
                {
                    StartCoroutine(DelayedAnimAction(0f, myAnimation, action, idle));
                    return;
                }
                
                AnimationClip clip = myAnimation.GetClip(action);
                // Automatic tiers without an action clip do nothing.
                if (clip == null) return;

                float timeForIdle = myAnimation[action].length / 0.25f;
                float normalizedTime = myAnimation[action].normalizedTime;

                // Keeps only the fractional part, which is the progress through the current loop.
                normalizedTime -= (int)normalizedTime;

                float actionDelay = timeForIdle - normalizedTime * timeForIdle;

                StartCoroutine(DelayedAnimAction(actionDelay, myAnimation, action, idle));
            }
        }
    }

    /// <summary>
    /// After the delay it crossfades into the action over 0.1 seconds and queues the idle at a
    /// quarter speed. The particles play even when the action clip is missing.
    /// </summary>
    private IEnumerator DelayedAnimAction(float _delay, Animation _myAnimation, string _action, string _idle)
    {
        yield return new WaitForSeconds(_delay);

        if (_myAnimation[_action] != null)
        {
            _myAnimation[_action].speed = 1f;

            _myAnimation.CrossFade(_action, 0.1f);

            _myAnimation.PlayQueued(_idle).speed = 0.25f;
        }

        EmitParticles();
    }

    /// <summary>
    /// Tints the first skinned renderer found, or else the first mesh renderer, always with alpha
    /// 0. Reading .material gives the renderer its own material instance, so other buildings are
    /// not affected.
    /// </summary>
    public void Highlight(Color _color)
    {
        SkinnedMeshRenderer skinRend = meshTransform.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinRend != null)
        {
            skinRend.material.color = new Color(_color.r, _color.g, _color.b, 0f);
        }
        else
        {
            MeshRenderer meshRenderer = meshTransform.GetComponentInChildren<MeshRenderer>();
            if (meshRenderer != null)
            {
                meshRenderer.material.color = new Color(_color.r, _color.g, _color.b, 0f);
            }
        }
    }

    public virtual void RefreshActions()
    {
    }

    /// <summary>
    /// Waits a random 8 to 20 seconds, plays the action, then starts a fresh copy of itself. It
    /// loops until StopAllCoroutines runs in InstantiateModel or OnDestroy.
    /// </summary>
    private IEnumerator AutoAnimatonAction()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(8f, 20f));
        if (meshTransform != null)
        {
            DoAnimationAction();
        }
        autoActionCoroutine = AutoAnimatonAction();
        StartCoroutine(autoActionCoroutine);
        yield break;
    }

    /// <summary>
    /// A single effect per building, created by PlayReady and destroyed by PlayFinish.
    /// </summary>
    private ParticleSystem readyParticles;

    /// <summary>
    /// The effect is created once and parented one unit above the building's origin. Buildings with
    /// xSize 4 or more use the big variant. The sound plays on every call.
    /// </summary>
    public void PlayReady()
    {
        if (readyParticles == null)
        {
            if (xSize >= 4)
            {
                readyParticles = Instantiate(CityManager.Instance.buildingReadyParticlesBig).GetComponent<ParticleSystem>();
            }
            else
            {
                readyParticles = Instantiate(CityManager.Instance.buildingReadyParticlesSmall).GetComponent<ParticleSystem>();
            }

            readyParticles.transform.SetParent(transform);
            readyParticles.transform.localPosition = Vector3.up;
        }

        SoundManager.Instance.Play2DSound(CityManager.Instance.defaultBuildingReadySound, SoundManager.SoundMangerAudiomixers.SoundsFX);
    }

    /// <summary>
    /// Replaces the ready effect with a finish burst at the building's position, using the same
    /// size threshold as PlayReady.
    /// </summary>
    public void PlayFinish()
    {
        if (readyParticles != null)
        {
            Destroy(readyParticles.gameObject);
        }

        GameObject particles;
        if (xSize >= 4)
        {
            particles = CityManager.Instance.builingFinishParticlesBig;
        }
        else
        {
            particles = CityManager.Instance.builingFinishParticlesSmall;
        }

        ParticleSystemManager.Instance.Emit(particles, transform.position, true);
    }

    /// <summary>
    /// Removes this statue's bonus data from the building's stored bonuses.
    /// </summary>
    public virtual void ClearBonus(SculptorStatue _statue)
    {
        BuildingData.statuesBonuses.RemoveBonus(_statue.GetStatueBonusData());
    }

    /// <summary>
    /// The static BonusRegistered event fires only when the storage accepts the bonus.
    /// </summary>
    public virtual bool RegisterBonus(SculptorStatue _sculptorStatue)
    {
        bool bonusRegistered = this.BuildingData.statuesBonuses.RegisterBonus(_sculptorStatue.GetStatueBonusData());
        if (bonusRegistered && Building.BonusRegistered != null)
        {
            Building.BonusRegistered(this, _sculptorStatue);
        }
        return bonusRegistered;
    }

    /// <summary>
    /// Combines statue bonuses with global donation bonuses. Additive mode adds values around a
    /// neutral 0, and multiplicative mode multiplies around a neutral 1. For example, a statue 1.2
    /// and donations 1.1 give 1.32, while additive 0.2 and 0.1 give 0.3. It returns whether any
    /// source contributed; if none did, the out value is the neutral one.
    /// </summary>
    public virtual bool GetBonus(BonusTypes _type, bool _includeDonations, bool _addivite, out float _bonusValue)
    {
        float bonusValue = 1f;
        bool bonusStorageHasValue = false;
        float bonusDonation = 1f;
        bool thereIsDonation = false;

        if (this.BuildingData.statuesBonuses.HasBonus(_type))
        {
            bonusValue = GameFSM.gameData.GetAccumulatedBonus(_type, this.BuildingData.statuesBonuses,
                _addivite, null);

            bonusStorageHasValue = true;
        }

        bonusDonation = 1f;
        thereIsDonation = false;
        if (_includeDonations)
        {
            bonusDonation = GameFSM.gameData.GetAccumulatedDonationsBonuses(_type, _addivite, null);
            // Donations count only when they differ from the neutral value of the chosen mode.
            thereIsDonation = _addivite ? (bonusDonation != 0) : (bonusDonation != 1);
        }

        if (bonusStorageHasValue && thereIsDonation)
        {
            if (_addivite)
                _bonusValue = bonusValue + bonusDonation;
            else
                _bonusValue = bonusValue * bonusDonation;
        }
        else if (bonusStorageHasValue)
            _bonusValue = bonusValue;
        else if (thereIsDonation)
            _bonusValue = bonusDonation;
        else
            _bonusValue = _addivite ? 0 : 1;

        return bonusStorageHasValue || thereIsDonation;
    }

    #region LoadVisual

    /// <summary>
    /// Counts BuildingLevel entries whose level is at or below _level, stopping at the first higher
    /// one, and uses that count as the tier number in
    /// "&lt;prefix&gt;&lt;name&gt;/&lt;name&gt;_&lt;n&gt;". With entry levels 0, 3, 6, level 4
    /// gives tier 2. A count of 0 becomes tier 1.
    /// </summary>
    public GameObject LoadOriginalPrefab(int _level)
    {
        int levelHelper = 0;

        foreach (BuildingLevel buildingLevel in levels)
        {
            if (buildingLevel.level <= _level)
            {
                levelHelper++;
            }
            else
            {
                break;
            }
        }

        if (levelHelper == 0)
        {
            levelHelper = 1;
        }

        string action = GetOriginalPrefabName();
        action = string.Format("{0}{1}/{1}_{2}", RESOURCES_PATH, action, levelHelper);

        return Resources.Load(action) as GameObject;
    }

    public Vector3 GetIconRenderPosition(int _level)
    {
        return GetModelLevel(_level).iconRenderPosition;
    }

    public Vector3 GetIconRenderRotation(int _level)
    {
        return GetModelLevel(_level).iconRenderRotation;
    }

    /// <summary>
    /// Level 0 maps to the first entry. Otherwise entries are compared with _buildingLvl minus 1,
    /// and the index advances while they are at or below it, capped at the last index. With entry
    /// levels 0, 3, 6, building level 2 compares against 1: entry 0 passes, entry 1 stops the loop,
    /// and the result is levels[1].
    /// </summary>
    private BuildingLevel GetModelLevel(int _buildingLvl)
    {
        int levelHelper = 0;

        if (_buildingLvl == 0)
        {
            return levels[0];
        }
        _buildingLvl--;
        levelHelper = 0;
        foreach (BuildingLevel buildingLevel in levels)
        {
            if (buildingLevel.level <= _buildingLvl)
            {
                if (levelHelper < levels.Length - 1)
                {
                    levelHelper++;
                    continue;
                }
            }
            break;
        }
        return levels[levelHelper];
    }

    /// <summary>
    /// If the prefab fails to load, nothing changes. Otherwise old tweens are finished and
    /// scaffolds removed, children named after the prefab or the new model are destroyed, and the
    /// new model is added at the local origin turned 180 degrees about Y. The idle plays at a
    /// quarter speed, the auto-action loop restarts if the tier enables it, and CityManager is
    /// notified.
    /// </summary>
    protected virtual void InstantiateModel(int _level)
    {
        GameObject newModel = LoadOriginalPrefab(_level);

        if (newModel == null)
        {
            return;
        }

        if (meshTransform != null)
        {
            meshTransform.DOKill(true);
        }

        RemoveScaffolds();

        string levelName = GetOriginalPrefabName();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            if (child.name.Contains(levelName) || child.name.Contains(newModel.name))
            {
                // DestroyImmediate removes the old model within this call, before the new one is
                // parented and named the same way.
                DestroyImmediate(transform.GetChild(i).gameObject);
            }
        }

        GameObject newObject = Instantiate(newModel);
        newObject.name = newObject.name.Replace("(Clone)", string.Empty);
        newObject.transform.parent = transform;
        newObject.transform.localPosition = Vector3.zero;
        newObject.transform.Rotate(Vector3.up * 180f);

        Animation myAnimation = newObject.GetComponent<Animation>();
        if (myAnimation != null)
        {
            string idle = String.Format("{0}_Idle", myAnimation.name);
            // Clamped so the raw level is a valid index into levels; this lookup uses the level
            // directly rather than GetModelLevel.
            int levelInfo = Mathf.Clamp(_level, 0, levels.Length - 1);
            if (!string.IsNullOrEmpty(this.levels[levelInfo].idleClipName))
            {
                idle = this.levels[levelInfo].idleClipName;
            }

            AnimationState animationState = myAnimation[idle];
            if (animationState != null)
            {
                animationState.speed = 0.25f;
            }
        }

        meshTransform = newObject.transform;

        // Clears any previous auto-action loop and pending delayed action before possibly starting
        // a new loop.
        StopAllCoroutines();

        if (GetModelLevel(_level).automaticAnimationAction)
        {
            autoActionCoroutine = AutoAnimatonAction();

            StartCoroutine(autoActionCoroutine);
        }

        currentLevel = _level;

        if (CityManager.Instance != null)
        {
            CityManager.Instance.OnBuildingInstantiated(this);
        }
    }

    /// <summary>
    /// Nulling the field after Destroy means repeated calls do nothing.
    /// </summary>
    private void RemoveScaffolds()
    {
        if (scaffolds != null)
        {
            Destroy(scaffolds);
            scaffolds = null;
        }
    }

    /// <summary>
    /// Activates the building first, then loads the scaffolds from scaffoldsRoute and centres them
    /// on the building.
    /// </summary>
    public void InstantiateUpgradingScaffolds()
    {
        gameObject.SetActive(true);
        scaffolds = (GameObject)Instantiate(Resources.Load(scaffoldsRoute));
        scaffolds.transform.parent = transform;
        scaffolds.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Adds the plane 0.05 units below the given object's origin, keeping local coordinates;
    /// nothing happens if the resource doesn't load.
    /// </summary>
    public void InstantiateVisualizerPlane(GameObject _instantiatedBuilding)
    {
        UnityEngine.Object visualPlane = Resources.Load(planeForVisualizer);
        if (visualPlane != null)
        {
            GameObject instantiatePlane = (GameObject)Instantiate(visualPlane);
            instantiatePlane.transform.SetParent(_instantiatedBuilding.transform, false);
            instantiatePlane.transform.localPosition = Vector3.zero + Vector3.down * .05f;
        }
    }

    /// <summary>
    /// Creates the signboard once and reuses it. It is turned 225 degrees about Y and placed at 90%
    /// of the renderer bounds' extents toward the lower corner, just above the model's origin
    /// height. A model at (10,0,10) with extents (2,1,2) puts it at (8.2,0.05,8.2). meshTransform
    /// must have a Renderer beneath it.
    /// </summary>
    public void ToggleUpdateSignboard(bool _option)
    {
        if (updateSignboard == null)
        {
            updateSignboard = GameObject.Instantiate(CityManager.Instance.updateSignboard);
            updateSignboard.transform.parent = transform;
        }

        updateSignboard.transform.eulerAngles = new Vector3(0f, 225f, 0f);

        Bounds buildingBounds = meshTransform.GetComponentInChildren<Renderer>().bounds;

        Vector3 position = meshTransform.position - (buildingBounds.extents * (0.9f));

        Vector3 buildingCenter = meshTransform.position;
        position.y = buildingCenter.y + .05f;

        updateSignboard.transform.position = position;

        updateSignboard.SetActive(_option);
    }

    #endregion

    #region Tasks

    /// <summary>
    /// Runs for every task added or completed on any entity. A task targeting the headquarters
    /// refreshes this building's signboard, and tasks targeting this building are forwarded on
    /// onBuildingTask. Completed level-up, upgrade, training or statue tasks whose source is this
    /// building play the finish effect.
    /// </summary>
    private void HandleTasks(Task<TaskTypes> _task)
    {
        AbstractEntity source = _task.GetTarget();
        if (source == null)
        {
            return;
        }

        if (source.GetId() == CityManager.Instance.GetHQId())
        {
            ToggleUpdateSignboard(CheckIfCanUpgrade());
        }

        if (source == this && onBuildingTask != null)
        {
            onBuildingTask(this, _task);
        }

        if (_task.status == Status.COMPLETED || _task.status == Status.QUICK_COMPLETED)
        {
            if (_task.type == TaskTypes.LEVELING_UP || _task.type == TaskTypes.UPGRADE || _task.type == TaskTypes.TRAINING || _task.type == TaskTypes.BUILDING_STATUE)
            {
                if (_task.GetSource() == this)
                {
                    PlayFinish();
                }
            }
        }
    }

    /// <summary>
    /// The error code from CanCreateTask is discarded; only the yes or no answer is used.
    /// </summary>
    private bool CheckIfCanUpgrade()
    {
        string errorCode;
        if (buildTaskProperty != null && buildTaskProperty.CanCreateTask(this, this.GetLevel(), out errorCode))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Manual tasks from this building, other than production, deselect the current building and
    /// show the ready effect.
    /// </summary>
    private void HandleOnTaskManual(Task<TaskTypes> _task)
    {
        var source = _task.GetSource();
        if (source == this && _task.type != TaskTypes.PRODUCTION)
        {
            CityManager.Instance.UnselectBuilding();

            PlayReady();
        }
    }

    /// <summary>
    /// When an upgrade is cancelled, a level-0 building is deleted through CityManager. The model
    /// for the current level is then reloaded, which removes the scaffolds, the upgrading flag is
    /// cleared and the cancellation is forwarded on onBuildingTask. A cancelled statue task plays
    /// the finish effect.
    /// </summary>
    private void HandleOnTaskCancel(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.UPGRADE && _task.GetTarget() == this)
        {
            int level = GetLevel();
            if (_task.type == TaskTypes.UPGRADE && level == 0)
            {
                CityManager.Instance.DeleteBuilding(this, true);
            }

            InstantiateModel(GetLevel());

            this.BuildingData.upgrading = false;

            if (onBuildingTask != null)
                onBuildingTask(this, _task);
        }
        if (_task.type == TaskTypes.BUILDING_STATUE && _task.GetTarget() == this)
        {
            PlayFinish();
        }
    }

    #endregion

    #region upgrade building

    /// <summary>
    /// Unless _rightNow is set, it charges the cost of the current level, records the spend and
    /// shows scaffolds. A _level of 0 creates fresh BuildingData at the current position. It then
    /// creates an UPGRADE task and marks the data as upgrading, and _rightNow completes the task at
    /// once. The city is saved only when _level is above 0, and a soft save with upload always
    /// follows.
    /// </summary>
    public virtual void UpgradeBuilding(int _level, bool _rightNow)
    {
        int level = GetLevel();

        if (!_rightNow)
        {
            GFFResourcesCollection[] resourcesNeeded = GetLevelCosts(level);

            GFFResourcesManager.Instance.TrySubstract(resourcesNeeded, transform);

            EventTracker.Instance.RemoveResources(resourcesNeeded, EventTracker.ResourcesEventsTypes.Build, GetOriginalPrefabName());
            InstantiateUpgradingScaffolds();
        }
        if (_level == 0)
        {
            BuildingData = new BuildingData(transform.position, _level, GetOriginalPrefabName());
        }

        Task<TaskTypes> task = TaskManager<TaskTypes>.Instance.CreateTask(this, buildTaskProperty.GetTaskTime(_level, this), TaskTypes.UPGRADE, false, buildTaskProperty, false, this);
        // Set after the task is created. BuildingData must exist here, which the level-0 branch
        // provides for new buildings.
        BuildingData.upgrading = true;

        if (_rightNow)
        {
            task.ChangeStatus(Status.QUICK_COMPLETED, true);
        }

        if (_level > 0)
        {
            CityManager.Instance.Save();
        }

        SaveGameManager.Instance.SaveGameSoftWithUpload("Upgrade Building");
    }

    /// <summary>
    /// Same flow as UpgradeBuilding, without charging, spend tracking or scaffolds.
    /// </summary>
    public virtual void UpgradeBuildingWithOutPay(int _level, bool _rightNow)
    {
        if (_level == 0)
        {
            BuildingData = new BuildingData(transform.position, _level, GetOriginalPrefabName());
        }

        Task<TaskTypes> task = TaskManager<TaskTypes>.Instance.CreateTask(this, buildTaskProperty.GetTaskTime(_level, this), TaskTypes.UPGRADE, false, buildTaskProperty, false, this);
        BuildingData.upgrading = true;

        if (_rightNow)
        {
            task.ChangeStatus(Status.QUICK_COMPLETED, true);
        }

        if (_level > 0)
        {
            CityManager.Instance.Save();
        }

        SaveGameManager.Instance.SaveGameSoftWithUpload("Upgrade Building");
    }



    #endregion

    /// <summary>
    /// Sets both path prefixes before any instance or static member uses them.
    /// </summary>
    static Building()
    {
        RESOURCES_PATH = "Buildings/Visual/";
        PATH_BUILDING_ICONS = "Buildings Icons/";
    }


}
