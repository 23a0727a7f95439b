/*
 * Shows a fighter's current task on a combat fighter card: a status icon and text, a countdown,
 * and a hard-coin button that finishes the task at once. Initialize looks for an in-progress task
 * aimed at the fighter, or falls back to the fighter manager's task type when no task manager
 * exists, then hands off to SetTaskType and ConfigureHardCoinButton. While a task is tracked, the
 * component listens to the task manager's completion events. HandleOnTaskComplete refreshes the
 * fighter card for the matching fighter and then drops every subscription, so each Initialize
 * reacts to at most one completion.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

using GameSparks.Core;

using Reborn.TaskManaging;

public partial class FighterStatusUI : MonoBehaviour
{    
    private CombatFighterInfo m_combatFighterInfo;
    private Coroutine m_coroutineTimer;
    private FighterData m_fighterData;
    private Task<TaskTypes> m_task;
    [SerializeField] private Text m_timeText;
    public bool restingIfNoTasks;
    public Image statusIcon;
    public Text statusText;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool Initialize(FighterData _fighterData, CombatFighterInfo combatFighterInfo)
    {
        // Clears any task from an earlier call, so a reused card never shows a stale countdown or
        // prices the button from an old task.
        m_task = null;

        m_fighterData = _fighterData;        
        m_combatFighterInfo = combatFighterInfo;

        m_combatFighterInfo.hardButton.gameObject.SetActive(false);

        // Without a task manager there is no task object, so the fallback can only show a type
        // label and has no timer or events.
        if(TaskManager<TaskTypes>.Instance == null)
            return OldInitialization(_fighterData);

        var m_tasks = TaskManager<TaskTypes>.Instance.GetAllActiveTasks();        
        if (m_tasks != null)
        {
            // Takes the first task whose target is this fighter and whose status is PROGRESS, and
            // ignores finished or queued tasks.
            foreach (var _task in m_tasks){
                if (_task.Value.targetId == _fighterData.id && _task.Value.status == Status.PROGRESS)
                {
                    m_task = _task.Value;
                    break;
                }
            }
        }

        // Drops existing subscriptions before adding new ones, so calling Initialize again on the
        // same card does not register the handler twice.
        UnsubscribeAll();

        if(m_task != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTaskComplete;
        }
        else
        {
            gameObject.SetActive(false);
            return false;
        }               

        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;                
        TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskComplete;
        m_coroutineTimer = StartCoroutine(UpdateTime());

        // A NONE-typed task is shown only when restingIfNoTasks is set, so the card can present an
        // idle fighter as resting.
        if (m_task.type != TaskTypes.NONE || (m_task.type == TaskTypes.NONE && restingIfNoTasks))
        {
            SetTaskType(m_task.type);
            return true;
        }

        gameObject.SetActive(false);
        return false;
    }        

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnEnable()
    {   
        // Restarts the countdown when the card is re-enabled; event subscriptions come back only
        // through Initialize.
        if (m_coroutineTimer == null)
        {
            m_coroutineTimer = StartCoroutine(UpdateTime());
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]    
    private void OnDisable()
    {
        UnsubscribeAll();
        // Clears the handle so OnEnable starts a fresh countdown later.
        m_coroutineTimer = null;

        this.StopAllCoroutines();   
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator UpdateTime()
    {   
        if (m_task == null)
        {
            this.StopAllCoroutines();
        }

        WaitForSeconds waitTime = new WaitForSeconds(1);            
        // Waits until the end of the first frame before writing any text.
        yield return new WaitForEndOfFrame();

        // Updates the text once a second while more than one second remains. With 3 seconds left
        // it shows 3, then 2, then leaves the loop and writes the final value below.
        while (m_task.GetRemainingSeconds() > 1)
        {
            m_timeText.text = Task<ResourceTypes>.GetFormatedDate(m_task.GetRemainingSeconds());
            yield return waitTime;
        }

        m_timeText.text = Task<ResourceTypes>.GetFormatedDate(m_task.GetRemainingSeconds());
        yield return waitTime;
    }    

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool OldInitialization(FighterData fighterData)
    {
        var _task = FighterManager.Instance.GetFighterCurrentTask(fighterData);     

        // Same display rule as Initialize, driven only by the type the fighter manager reports.
        if(_task != TaskTypes.NONE || restingIfNoTasks)
        {
            SetTaskType(_task);
            return true;
        }
        else
        {
            gameObject.SetActive(false);
        }

        return false;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        // Every card receives every task event, so events for other fighters are ignored here.
        if (m_fighterData.id != _task.targetId)
            return;

        // Production and NONE tasks do not change the card's stats, so they skip the refresh and
        // only unsubscribe.
        if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.NONE)
        { 
            switch (_task.type)
            {
                case TaskTypes.HEALING:
                    m_combatFighterInfo.SetLifeFull();
                    break;
                case TaskTypes.TRAINING:
                    m_combatFighterInfo.Refresh(true);
                    m_combatFighterInfo.SetOriginalColors();
                    break;
                case TaskTypes.LEVELING_UP:
                    m_combatFighterInfo.Refresh(true);
                    m_combatFighterInfo.SetOriginalColors();
                    break;
            }

            m_combatFighterInfo.UpdateToolTip();
            m_combatFighterInfo.OnQuantityRestrictionRefresh();
            m_combatFighterInfo.OnGeneralQuantityRestrictionRefresh();

            bool isMultiplayerEvent = (CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG);
            // A dead fighter is re-checked only outside multiplayer event matches.
            if (m_fighterData.IsDead() && !isMultiplayerEvent)
            {
                m_combatFighterInfo.CheckLife(m_fighterData);                
            }
        }

        // Runs for every matching event, including the skipped types, so later events for this
        // fighter are not handled until the next Initialize.
        UnsubscribeAll();
    }        

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void UnsubscribeAll()
    {        
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;       
            TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskComplete;        
        }
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetDeadType()
    {        
        // Uses the HEALING status entry for the icon but shows the injured text instead of that
        // entry's key.
        var dead = FighterManager.FighterStatus.GetStatusClass(FighterManager.Instance.fightersStatus, TaskTypes.HEALING);
        statusIcon.sprite = dead.icon;
        statusText.text = RebornLocalization.Get("GLADIATOR_INJURED");
        RebornLocalizationExt.ArabicFix(statusText);

        BuildingData b = null;
        // Takes the first building whose key contains "Infirmary". If there is none, the time text
        // keeps its previous value.
        foreach (var building in GameFSM.gameData.buildings)
        {
            if (building.Key.Contains("Infirmary"))
            {
                b = building.Value;
                break;
            }
        }

        if (b != null)
        {
            m_timeText.text = Task<TaskTypes>.GetFormatedDate(m_combatFighterInfo.InfirmaryBuild.GetHealingTime(m_fighterData, b));
        }

        gameObject.SetActive(true);
    }
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetTaskType(TaskTypes _taskType)
    {
        
        var fighterStatus = FighterManager.FighterStatus.GetStatusClass(FighterManager.Instance.fightersStatus, _taskType);
        // When no status entry exists for the type, the icon and text stay as they were, but the
        // button may still be set up below.
        if (fighterStatus != null)
        {
            statusIcon.sprite = fighterStatus.icon;
            statusText.text = RebornLocalization.Get(fighterStatus.key);
            RebornLocalizationExt.ArabicFix(statusText);
        }

        // Only healing, training and leveling up get a finish-now button. For any other type it
        // stays hidden, as Initialize left it.
        switch(_taskType)
        {
            case TaskTypes.HEALING:
                ConfigureHardCoinButton("Infirmary");
                break;
            case TaskTypes.TRAINING:
                ConfigureHardCoinButton("Training");
                break;
            case TaskTypes.LEVELING_UP:
                ConfigureHardCoinButton("Promote Window Quick Complete");
                break;
        }

    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ConfigureHardCoinButton(string context)
    {
        m_combatFighterInfo.hardButton.gameObject.SetActive(true);

        // Compares the task's total length, not the time left, with the remote threshold. With a
        // threshold of 300, a 240-second task gets the zero-cost variant even at its start.
        if (RemoteSettingsController.Instance.LiveSettings.FreeButton && m_task != null && m_task.lengthInSeconds <= RemoteSettingsController.Instance.SecondsForFreeButtonToAppear)
        {
            m_combatFighterInfo.hardButton.Initialize(string.Empty, context, HardButtonPush, 0);
        }
        else if (m_task != null) {
            m_combatFighterInfo.hardButton.Initialize(m_task.GetRemainingSeconds(), string.Empty, context, HardButtonPush);
        }
        else
        {
            m_combatFighterInfo.hardButton.gameObject.SetActive(false);
        }
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void HardButtonPush(bool _paid)
    {        
        // Builds the analytics context from the task type, for example "COMBAT_HEALING".
        string context = "COMBAT_" + m_task.type.ToString();
        EventTracker.Instance.UIInteraction("FinishNow", context, "Fighter");

        if (_paid)
        {           
            // Records the spend using the cost the button itself holds, so it matches what the
            // button showed.
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, m_combatFighterInfo.hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.SpeedUp, m_task.type.ToString());
        }
        // Marks the task fully done and has the manager re-evaluate its tasks, then stops the
        // countdown and saves so the speed-up persists.
        m_task.SetProgress(1f);
        TaskManager<TaskTypes>.Instance._EvaluateTasks();
        this.StopAllCoroutines();
        SaveGameManager.Instance.SaveGame();
    }
}
