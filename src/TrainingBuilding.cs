/*
 * Runs a city building that trains or levels up fighters of its own type. It checks whether a
 * fighter may start, charges resources or opens a hard-currency purchase window, then creates
 * TRAINING or LEVELING_UP tasks whose source is the building and shows the fighter working at an
 * anchor. asyncId and currentAttchedFighter are shared state: InstantiateGladiatorForTrain sets
 * asyncId and loads a model, AttachFighter binds it, and DettachFighter clears both when an owned
 * task completes or is cancelled, after which GetGladiatorAnimation looks for another running task
 * to display. When statue bonuses change, RefreshActions rescales running tasks using durations
 * scaled by statue, donation and perk bonuses.
 */
using UnityEngine;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class TrainingBuilding : ActionBuilding
{
    public TrainingLevelUpTraskProperty trainingLevelUpTaskProperty
    {
        get
        {

            // When a RemoteSettingsController instance exists, TaskPropertiesHelper picks between
            // the default and test-B property using the live Ftue setting; otherwise the default
            // is used. The "as" cast yields null if the chosen object is not a
            // TrainingLevelUpTraskProperty.
            if (RemoteSettingsController.Instance != null)
            {
                TrainingLevelUpTraskProperty trainingLevelUpTaskPropertyAB = TaskPropertiesHelper.GetActionBuildingTaskProperty(RemoteSettingsController.Instance.LiveSettings.Ftue, trainingLevelUpTaskPropertyDefault, trainingLevelUpTaskPropertyTestB) as TrainingLevelUpTraskProperty;
                return trainingLevelUpTaskPropertyAB;
            }
            return trainingLevelUpTaskPropertyDefault;

        }
    }

    public int GetMaxGladiatorLevel()
    {
        // GetLevel is 1-based while the per-level arrays are 0-based, so building level 3 reads
        // index 2.
        return GetMaxGladiatorLevel(GetLevel() - 1);
    }

    public int GetMaxGladiatorLevel(int _level)
    {
        // Out-of-range levels give 0. For example, level 0 maps to index -1 and returns 0, so
        // CanDoAction treats any fighter with a meta level above 0 as too high.
        if (_level >= maxGladiatorLevelLevels.Length || _level < 0)
        {
            return 0;
        }

        return maxGladiatorLevelLevels[_level];
    }
    public override int GetMaxGladiatorsHealing()
    {
        // The maxGladiators entry for the current level is the number of simultaneous tasks this
        // building allows. CanDoAction and StartAction both compare active task counts against it.
        return GetMaxGladiatorsHealing(GetLevel() - 1);
    }

    public override int GetMaxGladiatorsHealing(int _level)
    {
        // Returning 0 leaves no free slots, so StartAction's check of an active count against 0
        // always returns early.
        if (_level >= maxGladiators.Length || _level < 0)
        {
            return 0;
        }

        return maxGladiators[_level];
    }

    public virtual void OnEnable()
    {
        // The handler is added here and removed in OnDisable, so a disabled building does not
        // react to scene initialization.
        GameFSM.SceneInitialized += TasksInitialized;
    }

    public override void OnDisable()
	{
		base.OnDisable();
        GameFSM.SceneInitialized -= TasksInitialized;
	}
	
	private void TasksInitialized (UserInfo _user)
    {
        // Once the scene is initialized, the visual fighter is rebuilt from any tasks that are
        // already running.
        GetGladiatorAnimation();
    }

	public void GetGladiatorAnimation()
    {
        List<Task<TaskTypes>> tasksTraining = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.TRAINING);

        // This local variable hides the field of the same name. The field read by CanDoAction is
        // not changed here.
        CityFighter currentGladiator = null;
        for(int i = 0; i < tasksTraining.Count; ++i)
        {
            CityFighter gladiator = (CityFighter)tasksTraining[i].GetTarget();
            if (gladiator != null && gladiator.Data.type == type)
            {
                currentGladiator = gladiator;
            }
        }
       
        // Leveling-up tasks are scanned after training tasks, and each match overwrites the
        // previous one. A matching leveling-up fighter is therefore shown in preference to a
        // training one.
        List<Task<TaskTypes>> tasksLevelingUp = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.LEVELING_UP);

        for (int i = 0; i < tasksLevelingUp.Count; ++i)
        {
            CityFighter gladiator = (CityFighter)tasksLevelingUp[i].GetTarget();
            if (gladiator != null && gladiator.Data.type == type)
            {
                currentGladiator = gladiator;
            }
        }

        // An empty asyncId means no model is loading or attached, so a second instance is not
        // requested while one exists.
        if (currentGladiator != null && string.IsNullOrEmpty(asyncId))
        {           
            InstantiateGladiatorForTrain(currentGladiator);
        }
    }

    public void AttachFighter(GameObject _fighter)
    {

        currentAttchedFighter = _fighter;

        // The model is parented to fighterAnchor with zero local position and identity rotation,
        // so it follows the anchor's placement and the rotation applied in InstantiateModel.
        currentAttchedFighter.transform.parent = fighterAnchor;
        currentAttchedFighter.transform.localPosition = Vector3.zero;
        currentAttchedFighter.transform.localRotation = Quaternion.identity;
        // Subscribing to OnHit makes each hit in the training animation trigger HandleOnHit.
        // DettachFighter removes this subscription before destroying the object.
        currentAttchedFighter.GetComponent<AnimationNotifier>().OnHit += HandleOnHit;
        currentAttchedFighter.GetComponent<FighterCityController>().StartTraining();
    }

    public void DettachFighter()
    {
        // The pending async request is removed before anything else, and asyncId is cleared. This
        // lets GetGladiatorAnimation load a model again afterwards.
        FighterManager.Instance.RemoveAsyncRequest(asyncId);
        asyncId = string.Empty;

        if (currentAttchedFighter)
        {
            // This decrement matches the increment made when InstantiateGladiatorForTrain chose
            // the full 3D model branch.
            CityManager.Instance.gladiatorsAlive--;
            currentAttchedFighter.transform.parent = null;
            currentAttchedFighter.GetComponent<AnimationNotifier>().OnHit -= HandleOnHit;
            currentAttchedFighter.GetComponent<FighterCityController>().StopTraining();
            Destroy(currentAttchedFighter);
        }
        else if (thumbnailInstance != null)
        {
            // Without a 3D model, the fighter was shown as a HUD thumbnail in the capped branch of
            // InstantiateGladiatorForTrain, so only the thumbnail is hidden.
            thumbnailInstance.gameObject.SetActive(false);
            thumbnailInstance = null;
        }
    }

    void HandleOnHit()
    {
        DoAnimationAction();
        // Random.Range with int arguments excludes the upper bound, so the clip index stays within
        // the array. The pitch varies between 0.9 and 1.1 so repeated hits do not sound identical.
        SoundManager.Instance.Play3DSound(hitAudioClip[UnityEngine.Random.Range(0, hitAudioClip.Length)], particlesAnchor.position, UnityEngine.Random.Range(0.9f, 1.1f), SoundManager.SoundMangerAudiomixers.InGameSFX);
        ParticleSystemManager.Instance.Emit(hitParticles, particlesAnchor.position, true);
    }

    private string GetAsyncId(FighterData _fighter)
    {
        // The fighter id with a suffix keys the async request; for an id "42" the key is
        // "42_TRAINING". DettachFighter removes the request under this same key.
        return _fighter.id + "_TRAINING";
    }

    protected override void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.TRAINING || _task.type == TaskTypes.LEVELING_UP)
        {
            // Only tasks created by this building are handled, because every building of this
            // class receives these events.
            if (_task.GetSource() == this)
            {
                CityFighter gladiator = _task.GetTarget() as CityFighter;
                if (gladiator != null)
                {
                    // Base completion runs only when the target is a CityFighter, but the visual
                    // is always detached. The next running task, if any, is then displayed.
                    base.HandleOnTaskComplete(_task);
                }

                DettachFighter();
                GetGladiatorAnimation();
            }
        }
    }

    protected override void HandleOnTaskCancel(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.TRAINING || _task.type == TaskTypes.LEVELING_UP)
        {
            if (_task.GetSource() == this)
			{
                // Unlike completion, the base cancel handler runs without checking the target
                // type.
                base.HandleOnTaskCancel(_task);
                DettachFighter();
                GetGladiatorAnimation();
			}
        }    
    }
	
    public override ActionError CanDoAction(CityFighter _gladiator, string _context, bool _showErrors = true)
    {
        ActionError ae = new ActionError();

        // promote is true only in the promote window when the fighter can level up or be promoted.
        bool promote = _context == "PROMOTE_WINDOW" && (_gladiator.Data.CanLevelUp() || _gladiator.Data.CanPromote());
        bool sameFighter = currentGladiator != null && currentGladiator.GetId() == _gladiator.GetId();
        int totalActiveActions = GetActiveActionsInThisBuilding(TaskTypes.TRAINING) + GetActiveActionsInThisBuilding(TaskTypes.LEVELING_UP);
        // Despite its name, trainingIsFull is true when a slot is free or the fighter is already
        // being handled here. Training and leveling-up tasks share the capacity.
        bool trainingIsFull = (sameFighter || totalActiveActions < GetMaxGladiatorsHealing());
        int metaLevel = _gladiator.Data.GetMetaLevel(true);
        bool isMaxMetaLevelUnlocked = GetMaxGladiatorLevel() >= metaLevel;
        // gladiatorCanTrain is true when the fighter is at its last level in the promote context.
        // It blocks the action and maps to GLADIATOR_MAX_LEVEL.
        bool gladiatorCanTrain = FighterManager.Instance.IsLastLevel(_gladiator.Data) && promote;
        bool fighterActionState = _gladiator.IsIdle();
        bool gladiatorIsSameType = _gladiator.Data.type == type;
        // The action is allowed only if every check passes: room, level unlocked, not at the last
        // level when promoting, idle, and of the building's type.
        ae.canDoAction = !(!trainingIsFull || !isMaxMetaLevelUnlocked || gladiatorCanTrain || !fighterActionState || !gladiatorIsSameType);
        // Error keys are chosen in priority order: wrong type, building level too low, max level,
        // busy, no room. Only the first failing check is reported.
        if (!gladiatorIsSameType)
        {
            ae.errorKey = "GLADIATOR_TYPE_TRAINING";
        }
        else if (!isMaxMetaLevelUnlocked)
        {
            ae.errorKey = "UPGRADE_TRAINING_TO_TRAIN";
        }
        else if (gladiatorCanTrain)
        {
            ae.errorKey = "GLADIATOR_MAX_LEVEL";
        }
        else if (!fighterActionState)
        {
            ae.errorKey = "GLADIATOR_BUSY";
        }
        else if (!trainingIsFull)
        {                      
            List<TrainingBuilding> buildings = CityManager.Instance.GetEntitiesOfType<TrainingBuilding>();
            int totalBuildings = buildings.Count;

            // The count of training buildings in the city is compared with this building's active
            // actions. For example, with two buildings and one active task, 2 > 1 gives the
            // upgrade message; with one building and one task, the player is told to wait.
            if(totalBuildings <= totalActiveActions)
            {
                ae.errorKey = "WAIT_TO_TRAIN";
            }
            else
            {
                ae.errorKey = "UPGRADE_TRAINING_TO_TRAIN_MORE_GLADIATORS";
                ae.errorMsg = RebornLocalization.Get(ae.errorKey, RebornLocalization.Get(nameKey));
            }
        }

        // When no formatted message was built above, the message is looked up from the error key
        // alone.
        if (string.IsNullOrEmpty(ae.errorMsg))
        {
            ae.errorMsg = RebornLocalization.Get(ae.errorKey);
        }

        // This key's message takes the localized building name as an argument, so it replaces the
        // plain lookup.
        if (ae.errorKey == "UPGRADE_TRAINING_TO_TRAIN")
        {
            ae.errorMsg = RebornLocalization.Get(ae.errorKey, RebornLocalization.Get(nameKey));
        }
    
        if (_showErrors)
        {
            ErrorMessageManager.Instance.ShowError(ae.errorMsg);
        }
        return ae;
    }

    public override void DoAction(CityFighter _gladiator, string _context, Slider _taskBar = null)
    {
        bool canPromote = _context == "PROMOTE_WINDOW" && (_gladiator.Data.CanLevelUp() || _gladiator.Data.CanPromote());

        ActionError ae = CanDoAction(_gladiator, _context);
        // A promotion may start even when CanDoAction refused, as long as the building's maximum
        // fighter level is at least the fighter's level.
        if (ae.canDoAction || (canPromote && GetMaxGladiatorLevel() >= _gladiator.GetLevel(false)))
        {
            GFFResourcesCollection cost = null;
            if (canPromote)
            {
                // Promotion charges the next meta level's cost (offset 0), while training charges
                // the cost for the current training count.
                cost = GetLevelingUpCost(_gladiator, 0);
            }
            else
            {
                cost = GetTrainingCost(_gladiator);
            }
            float time = 0;
            if (canPromote)
            {
                time = GetLevelingUpTime(_gladiator, 0);
            }
            else
            {
                time = GetTrainingTime(_gladiator);
            }

            ResourcesCollection<ResourceTypes> resourcesDiff = GFFResourcesManager.Instance.GetResourcesDiff(cost);
            int hardCost = 0;

            // AllPositives on the difference means the player holds enough of every resource, so
            // the action starts at once without hard coins.
            if (ResourcesCollection<ResourceTypes>.AllPositives(resourcesDiff))
            {
                StartAction(_gladiator, time, cost, _taskBar, false, 0, _context);
            }
            else
            {               
                string nameMsg = string.Empty;
                // Hero names are localization keys; other fighters' names are shown as they are.
                if (_gladiator.Data.type != FighterTypes.HERO)
                {
                    nameMsg = _gladiator.Data.name;
                }
                else
                {
                    nameMsg = RebornLocalization.Get(_gladiator.Data.name);
                }

                string buyWindowMsg = RebornLocalization.Get("BUY_RESOURCES_MESSAGE_TRAINING", nameMsg);
                // The action starts only if the purchase window reports payment. It is then
                // flagged as paid with hard coins and passed the window's total hard cost.
                GFFBuyHardWindow.Instance.Open(buyWindowMsg, (bool paid) =>
                {
                    if (paid)
                    {
                        StartAction(_gladiator, time, cost, _taskBar, true, GFFBuyHardWindow.Instance.hardButton.TotalHardCost, _context);
                    }
                }, null, resourcesDiff);
                // The cost is read right after the window opens so the OPEN event below can record
                // it; the affordable path leaves it at 0.
                hardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
            }

            if (canPromote)
            {
                EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, EventTracker.DDNAEventNames.gladiatorLevelUp, EventTracker.ProcessStatus.OPEN, time, this, hardCost, null, new GFFResourcesCollection[] { cost }, null);
            }
            else
            {
                EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, EventTracker.DDNAEventNames.gladiatorTrain, EventTracker.ProcessStatus.OPEN, time, this, hardCost, null, new GFFResourcesCollection[] { cost }, null);
            }
           
        }
        else
        {        
            ErrorMessageManager.Instance.ShowError(ae.errorMsg);
        }
    }
    void InstantiateGladiatorForTrain(CityFighter _fighter)
    {
        // Below the quality cap on fighters in the city, a full 3D model is loaded and counted in
        // gladiatorsAlive; at or above the cap, a HUD thumbnail is used instead.
        if (CityManager.Instance.gladiatorsAlive < QualitySettingsConfigurator.Instance.MaxNumberOfFightersInCity)
        {
            CityManager.Instance.gladiatorsAlive++;

            asyncId = GetAsyncId(_fighter.Data);
            FighterManager.Instance.InstantiateAsyncFighter(asyncId, _fighter.Data, true, true, delegate (GameObject x, FighterData y)
            {
                Animator animator = x.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.Play("IdleCombat");
                }

                // Any model already attached is destroyed first, so only one fighter model sits at
                // the anchor.
                if (currentAttchedFighter != null) Destroy(currentAttchedFighter);
                AttachFighter(x);
            },
            null,
            new FIGHTER_PREFABS[] {
                FIGHTER_PREFABS.VISUAL,
                FIGHTER_PREFABS.CITY
                });
        }
        else
        {
            asyncId = GetAsyncId(_fighter.Data);
            FighterManager.Instance.InstantiateAsyncFighter(asyncId, _fighter.Data, true, true, delegate (GameObject go, FighterData data)
            {
                // The thumbnail is created from the loaded model and kept so DettachFighter can
                // hide it.
                thumbnailInstance =
                    CityHud.Instance.CreateGladiatorThumbnail(this, _fighter.Data.id + "_FULL", _fighter.Data.name, go, "FIGHTER_WINDOW_3D");

            },
            null,
            new FIGHTER_PREFABS[] {
                FIGHTER_PREFABS.VISUAL,
                FIGHTER_PREFABS.CITY
                });
        }
    }

    public override void StartAction(CityFighter _gladiator, float _time, GFFResourcesCollection _cost, Slider _taskBar, bool _paidWithHardCoins, int _hardCoins, string _context, bool consumable = false)
    {
        // The cast yields null if taskProperty is not a TrainingTaskProperty. The result is used
        // for TRAINING tasks below.
        trainingTaskProperty = taskProperty as TrainingTaskProperty;

        // Resources are subtracted only after the capacity check, so if the building is already full
        // nothing is taken and no task starts. Only TRAINING tasks are counted here, while
        // CanDoAction counts TRAINING and LEVELING_UP together.
        if (GetActiveActionsInThisBuilding(TaskTypes.TRAINING) >= GetMaxGladiatorsHealing())
        {
            return;
        }

        GFFResourcesManager.Instance.TrySubstract(_cost, transform);

        // Setting the field lets CanDoAction treat this fighter as already here when it asks
        // again.
        currentGladiator = _gladiator;

        bool canPromote = _context == "PROMOTE_WINDOW" && (_gladiator.Data.CanLevelUp() || _gladiator.Data.CanPromote());

        if (canPromote)
        {
            // When promoting, a fighter that is healing has that task cancelled, and one that is
            // training has it paused, so the leveling-up task can take over.
            TaskTypes typeAction = _gladiator.GetCurrentAction();
            if (typeAction != TaskTypes.NONE)
            {
                if(typeAction == TaskTypes.HEALING)
                {
                    _gladiator.GetCurrentTask().ChangeStatus(Status.CANCELLED, true);
                }   
                else if(typeAction == TaskTypes.TRAINING)
                {
                   _gladiator.GetCurrentTask().ChangeStatus(Status.PAUSED, true);
                }
            }
        }

        if (canPromote)
        {
            // The building is passed as the task source, which the complete and cancel handlers
            // and GetGladiatorAnimation match against.
            currentActionTask = TaskManager<TaskTypes>.Instance.CreateTask(currentGladiator, _time, TaskTypes.LEVELING_UP, false, trainingLevelUpTaskProperty, false, this);
            EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.Gladiator, EventTracker.ResourcesEventsSubTypes.LevelUp);
            EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, EventTracker.DDNAEventNames.gladiatorLevelUp, EventTracker.ProcessStatus.START, _time, this, _hardCoins, null, new GFFResourcesCollection[] { _cost }, null);
        }
        else
        {
            currentActionTask = TaskManager<TaskTypes>.Instance.CreateTask(currentGladiator, _time, TaskTypes.TRAINING, false, trainingTaskProperty, false, this);
            EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.Gladiator, EventTracker.ResourcesEventsSubTypes.Training);
            EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, EventTracker.DDNAEventNames.gladiatorTrain, EventTracker.ProcessStatus.START, _time, this, _hardCoins, null, new GFFResourcesCollection[] { _cost }, null);
        }

        if (_taskBar != null)
        {
            // An optional progress bar is bound to the new task so it can follow its progress.
            _taskBar.GetComponent<GFFProgressBar>().InitBar(this, currentActionTask);
        }

        InstantiateGladiatorForTrain(_gladiator);

        if (_paidWithHardCoins)
        {
            // The hard coin spend is logged from the purchase window's current total as a separate
            // resource removal.
            int hardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
            if (canPromote)
            {
                EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hardCost, EventTracker.ResourcesEventsTypes.Gladiator, EventTracker.ResourcesEventsSubTypes.LevelUp);
            }
            else
            {
                EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hardCost, EventTracker.ResourcesEventsTypes.Gladiator, EventTracker.ResourcesEventsSubTypes.Training);
            }
        }
    }

    public float GetTrainingTime(CityFighter _fighter)
    {
        int metaLevel = _fighter.Data.GetMetaLevel(false);
        int trainingLevel = _fighter.Data.training;
        // Requirements are indexed by the fighter's meta level and timeFactor by building level
        // minus one. The training count selects the time within that requirement.
        float time = ((TrainingTaskProperty)taskProperty).requirements[metaLevel].GetTaskTime(trainingLevel, timeFactor[GetLevel() - 1]);

        float timeBonusReduction = GetTimeBonusReduction(BonusTypes.HEALING_TRAINING_TIME);

        // The reduction is a multiplier; for example, a 100-second base with a reduction of 0.8
        // gives 80 seconds.
        return time * timeBonusReduction;
    }

    public GFFResourcesCollection GetTrainingCost(CityFighter _gladiator)
    {
        int metaLevel = _gladiator.Data.GetMetaLevel(false);
        TrainingTaskProperty.TaskBaseRequirements[] req = ((TrainingTaskProperty)taskProperty).requirements;
        // The cost uses the same meta-level index as GetTrainingTime and depends on how many times
        // the fighter has trained.
        return req[metaLevel].GetTaskCost(_gladiator.Data.training);
    }

    public GFFResourcesCollection GetLevelingUpCost(CityFighter _gladiator, int _levelOffset = 0)
    {
        if (_gladiator.Data.type != FighterTypes.HERO)
        {
            // For a non-hero at meta level 2 with offset 0, requirement index 3 is read, and only
            // its first cost entry is returned.
            int metaLevel = _gladiator.Data.GetMetaLevel(false) + 1 + _levelOffset; //plus one because we want the next meta level
           
            return trainingLevelUpTaskProperty.requirements[metaLevel].cost[0];
        }
        else
        {
            // Heroes take their cost from the hero unlock packages at the current meta level, and
            // only the first entry is returned.
            return FighterManager.Instance.heroesUnlocks.GetCurrentPackageCost(_gladiator.Data.GetMetaLevel(false))[0];
        }

    }
    
    public float GetLevelingUpTime(CityFighter _gladiator, int _levelOffset = 0)
    {
        int metaLevel = _gladiator.Data.GetMetaLevel(false) + 1 + _levelOffset; //plus one because we want the next meta level
       
        // The same next-meta-level index is used for heroes and non-heroes alike, and the same
        // bonus reduction as training applies.
        float time = trainingLevelUpTaskProperty.requirements[metaLevel].time;
        float timeBonusReduction = GetTimeBonusReduction(BonusTypes.HEALING_TRAINING_TIME);

        return time * timeBonusReduction;
    }

    //Override methods

    protected override void InstantiateModel(int _level)
    {
        base.InstantiateModel(_level);

        // The anchor is turned around the building by the mesh's Y angle only once. Without the
        // flag, each re-instantiated model, such as after an upgrade, would add the rotation
        // again.
        if (!alreadyRotated)
        {
            fighterAnchor.RotateAround(transform.position, Vector3.up, meshTransform.eulerAngles.y);
            alreadyRotated = true;
        }
    }

    public override void ClearBonus(SculptorStatue _statue)
    {
        base.ClearBonus(_statue);
        // Removing a statue bonus changes task durations, so running tasks are rescaled.
        RefreshActions();
    }

    public override bool RegisterBonus(SculptorStatue _sculptorStatue)
    {
        bool result = base.RegisterBonus(_sculptorStatue);
        if (result)
        {
            // Running tasks are rescaled only when the base class accepted the statue.
            RefreshActions();
            return true;
        }

        return result;
    }

    public override void RefreshActions()
    {
        base.RefreshActions();

        List<Task<TaskTypes>> tasksTraining = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.TRAINING);
        for (int i = 0; i < tasksTraining.Count; i++)
        {
            Task<TaskTypes> task = tasksTraining[i];
            // Progress is read before the length changes and set back afterwards, so a running
            // task keeps its progress value under the new duration.
            float originalProgress = task.GetProgress();
            if (task.GetTarget() != null)
            {
                float timeLimit = GetTrainingTime(task.GetTarget() as CityFighter);
                task.ChangeLength(timeLimit);
                task.SetProgress(originalProgress);
            }
        }

        List<Task<TaskTypes>> tasksLevelingUp = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.LEVELING_UP);
        for (int i = 0; i < tasksLevelingUp.Count; i++)
        {
            Task<TaskTypes> task = tasksLevelingUp[i];
            float originalProgress = task.GetProgress();
            if (task.GetTarget() != null)
            {
                float timeLimit = GetLevelingUpTime(task.GetTarget() as CityFighter);
                task.ChangeLength(timeLimit);
                task.SetProgress(originalProgress);
            }
        }
    }

    public override bool GetBonus(BonusTypes _type, bool _includeDonations, bool _addivite, out float _bonusValue)
    {
        // The neutral value is 0 for additive bonuses and 1 for multiplicative ones, and it stays
        // the result when nothing is found.
        _bonusValue = _addivite ? 0f : 1f;

        float bonus = 1f;

        bool buildingBonusFound = false;

        if (BuildingData.statuesBonuses.HasBonus(_type))
        {
            bonus = GameFSM.gameData.GetAccumulatedBonus(_type, BuildingData.statuesBonuses, _addivite);
            buildingBonusFound = true;
        }

     
        float donation = 1.0f;
        bool donationFound = false;

        if (_includeDonations)
        {
            donation = GameFSM.gameData.GetAccumulatedDonationsBonuses(_type, _addivite);
            if (_addivite)
            {
                // A donation counts as found only when it differs from the neutral value for the
                // chosen mode.
                donationFound = donation != 0f;
            }
            else
            {
                donationFound = donation != 1f;
            }
        }

        if (buildingBonusFound && donationFound)
        {
            if (_addivite)
            {
                _bonusValue = bonus + donation;
            }
            else
            {
                // Both sources combine by sum or product; for example, multiplicative statue 0.9
                // and donation 0.8 give 0.72.
                _bonusValue = bonus * donation;
            }
            
        }
        else if (buildingBonusFound)
        {
            _bonusValue = bonus;
        }
        else if (donationFound)
        {
            _bonusValue = donation;
        }

        bool perkIsActive = PerksManager.instance.ThisPerkIsActive(PerkType.TRAINING_TIME);
        if (perkIsActive)
        {
            float bonusValue = _bonusValue;
            PerksManager.instance.PerkAction(PerkType.TRAINING_TIME, delegate (Perk perk, Perk.Data perkData)
            {
                // Each active training-time perk multiplies the value by (1 - its bonus) and
                // clamps it to 0..1; for example, 0.72 with a perk of 0.1 gives 0.648. The perk
                // applies even when no statue or donation bonus was found.
                bonusValue *= (1.0f - perkData.bonusValue);
                bonusValue = Mathf.Clamp01(bonusValue);
            },
            ()=>{}
            );
            _bonusValue = bonusValue;
            
            
        }

        // The return value reports only statue or donation bonuses; perks do not affect it.
        return (buildingBonusFound || donationFound);

    }

    protected override float GetTimeBonusReduction(BonusTypes _bonusType)
    {
        float timeBonusReduction = 1;
        // Multiplicative mode with donations is used. The out value is returned whether or not a
        // bonus was found, so without bonuses it is 1, or that value scaled by a perk.
        if (GetBonus(_bonusType, true, false, out float bonusValue))
        {
            timeBonusReduction = bonusValue;
        }
        else
        {
            timeBonusReduction = bonusValue;
        }
        return timeBonusReduction;
    }
    
}
