/*
 * Runs one statue build at the sculptor building. It starts a BUILDING_STATUE timed task, counts
 * it down, and then lets the player place the finished statue, claim it, or cancel it for an orb
 * refund. Open resumes the first active statue task through PendingTask, or, when given a statue
 * and no task exists, starts one at once through HandleOnBuild. The statue building and the drawn
 * bonus are kept in GameFSM.gameData caches, so a reloaded game can resume the build. CancelTask
 * and SecondaryAction clear those caches and save. Open adds click handlers on every call, and
 * Close removes them, so the two calls must stay paired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public partial class GFFSculptorDeployWindow : GFFWindow
{
    public SculptorStatue SculptorStatue { get { return m_sculptorStatue; } }
    /// <summary>
    /// PendingTask sets this. SetDynamicInfo reads this property, not its parameter, for the bonus
    /// value, so it must be set before that call.
    /// </summary>
    public BonusData BonusData { get; set; }
    
    public void Open(Sculptor sculptorBuilding, SculptorStatue sculptorStatue)
    {
        base.Open();
        m_sculptor = sculptorBuilding;
        
        // Outside debug builds, the develop override is cleared unless a scene named
        // DeveloperScene is loaded. In debug builds the flag keeps its serialized value.
        if (!Debug.isDebugBuild)
        {
            Scene developerScene = SceneManager.GetSceneByName("DeveloperScene");
            if (!developerScene.IsValid())
            {
                m_overLimitInDevelop = false;
            }
        }

        // While the override is on, m_LimitOfClassStatues keeps whatever value it already had
        // instead of the sculptor's colour cap.
        if (!m_overLimitInDevelop)
        {
            m_LimitOfClassStatues = sculptorBuilding.GetMaxColorStatues();
        }
        m_timeText.text = RebornLocalization.Get("WORKSHOP_KEY");

        // All four action buttons start hidden. PendingTask or the statue branch below shows only
        // the ones that apply.
        m_cancelButton.gameObject.SetActive(false);
        m_quickBuildButton.gameObject.SetActive(false);
        m_buildButton.gameObject.SetActive(false);
        m_claimButton.gameObject.SetActive(false);
        // These handlers are added on every Open and removed in Close, so each open and close pair
        // leaves no extra subscription.
        m_cancelButton.OnClickEvent += HandleOnCancelClicked;
        m_claimButton.OnClickEvent += ClaimButtonOnOnClickEvent;
        m_task = null;
        // Only the first active statue task is taken, and the break stops after one. If there is
        // none, m_task stays null.
        foreach (Task<TaskTypes> task in TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.BUILDING_STATUE))
        {
            m_task = task;
            break;
        }
        
        // An existing task takes priority over the passed statue. When the field is null,
        // PendingTask recovers the statue from the cached building data.
        if (m_task != null)
        {
            StartCoroutine(PendingTask(m_task));
        }
        else
        {
            if (sculptorStatue != null)
            {
                m_sculptorStatue = sculptorStatue;
                m_timeText.text = Task<TaskTypes>.GetFormatedDate(m_sculptorStatue.statueTaskProperty.timeInSeconds);
                m_buildingImg.sprite = m_sculptorStatue.GetStatueIcon();
                m_buildButton.gameObject.SetActive(true);
                m_textBuildButton.text = RebornLocalization.Get("BUILD_KEY");
                // Starts the build task as soon as the window opens with a statue. The null
                // argument stands for no clicked source object.
                HandleOnBuild(null);
            }
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        // Removes both build-button handlers, whichever one PendingTask left attached.
        DeSubscriptions();
        // Stops the countdown coroutine so it no longer writes to the closed window's texts.
        StopAllCoroutines();
        m_cancelButton.OnClickEvent -= HandleOnCancelClicked;
        m_claimButton.OnClickEvent -= ClaimButtonOnOnClickEvent;
        ClearClonedObjects();
        CityHud.Instance.buildingSelectedButtons.ConfigureButtons(m_sculptor);
        base.Close(_withAnimation);
    }
    
    #region Task Status Methods

    IEnumerator PendingTask(Task<TaskTypes> task)
    {
        // A zero-second wait resumes on the next frame, so the countdown text refreshes about once
        // per frame.
        WaitForSeconds wait = new WaitForSeconds(0);
        m_buildButton.gameObject.SetActive(false);
        m_quickBuildButton.gameObject.SetActive(true);

        if (m_sculptorStatue == null)
        {
            m_sculptorStatue = GetSculptorStatue();
        }

        // If no statue can be recovered, the task is cancelled and its orb cost refunded from the
        // task's own properties. CancelTask's StopAllCoroutines ends this coroutine as well.
        if (m_sculptorStatue == null)
        {
            if (m_task != null)
            {
                SculptorStatueTaskProperty statueTaskProperty = m_task.GetTaskProperties() as SculptorStatueTaskProperty;
                if (statueTaskProperty != null)
                {
                    RecoverOrbsForTaskCancel(statueTaskProperty);
                }
                CancelTask();
            }
            yield break;
        }

        SetStaticInfo();
        SetDynamicInfo();
        m_cancelButton.gameObject.SetActive(true);
        m_buildingImg.sprite = m_sculptorStatue.GetStatueIcon();
        m_quickBuildButton.Initialize(task.GetRemainingSeconds(), m_sculptorStatue.nameKey, "Building Selected Quick Complete", OnQuickComplete);
        
        // The loop exits once one second or less remains, and the window then switches to its
        // waiting-for-manual-completion state.
        while (task.GetRemainingSeconds() > 1)
        {
            m_timeText.text = Task<TaskTypes>.GetFormatedDate(task.GetRemainingSeconds());
            yield return wait;
        }
        
        BonusData = GameFSM.gameData.GetCacheBonusData();
        //in case openSeveralTimes
        if (BonusData == null)
        {
            // The preconfigure action draws the bonus into the game data's cache; it is saved at
            // once, so a reload shows the same bonus.
            m_sculptorStatue.statueTaskProperty.DoAction(TaskTypes.PRECONFIGURE_STATUE, m_sculptorStatue);
            BonusData = GameFSM.gameData.GetCacheBonusData();
            SaveGameManager.Instance.SaveGame();
        }
        
        SetDynamicInfo(BonusData);
        m_cancelButton.gameObject.SetActive(false);
        m_quickBuildButton.gameObject.SetActive(false);
        m_timeText.text = RebornLocalization.Get("WAITING_MANUAL_COMPLETE");
        m_textBuildButton.text = RebornLocalization.Get("DEPLOY_KEY");
        m_buildButton.gameObject.SetActive(true);
        m_claimButton.gameObject.SetActive(true);
        // From here on the build button places the finished statue instead of starting a task.
        // DeSubscriptions removes this handler on Close.
        m_buildButton.OnClickEvent -= HandleOnBuild;
        m_buildButton.OnClickEvent += BuildButtonOnOnClickEventPlacement;
    }
    
    #endregion

    #region Window Info Methods
    /// <summary>
    /// Clones the template text once for each compatible building under the same parent, then hides
    /// the template so only the clones show. The clones are tracked in m_buildingNameTexts so
    /// ClearClonedObjects can destroy them.
    /// </summary>
    void SetStaticInfo()
    {
        m_statueTitle.text = RebornLocalization.Get(m_sculptorStatue.nameKey);
        m_statueDescription.text = RebornLocalization.Get(m_sculptorStatue.descriptionKey);
        m_specialPropertyDescription.transform.parent.gameObject.SetActive(true);
        m_specialPropertyDescription.gameObject.SetActive(true);
        // The compatible-buildings header is shown only when the statue lists at least one
        // building.
        m_compatibleBuildingTitle.gameObject.SetActive(m_sculptorStatue.compatibleBuildings.Length > 0);
        
        Building[] buildings = m_sculptorStatue.compatibleBuildings;
        for (int i = 0; i < buildings.Length; i++)
        {
            Building building = buildings[i];
            Text description = Instantiate(m_specialPropertyDescription);
            // Passing false keeps the template's local layout rather than its world position.
            description.transform.SetParent(m_specialPropertyDescription.transform.parent, false);
            description.text = $"- {RebornLocalization.Get(building.nameKey)}";
            description.ArabicFix();
            m_buildingNameTexts.Add(description);
        }
        m_specialPropertyDescription.gameObject.SetActive(false);
    }
    
    
    /// <summary>
    /// With bonus data, shows the value actually drawn. Without it, shows the statue's possible
    /// range and its possible stats.
    /// </summary>
    void SetDynamicInfo(BonusData bonusData = null)
    {
        if (bonusData != null)
        {
            // The bonus fraction is turned into a whole percentage, for example 0.15 times 100
            // gives 15, passed as "15".
            string str = RebornLocalization.Get("_BONUS", $"{Mathf.RoundToInt(m_sculptorStatue.GetBonusValue(BonusData) * 100)}");
            m_statueBonus.text = str;
            m_statueBonus.color = CityHud.Instance.bonusTextColor;
            if (bonusData.randomProperty != null)
            {
                m_specialPropertyIcon.gameObject.SetActive(true);
                if (m_sculptorStatue.bonusType == BonusTypes.FIGHTER_STATS)
                {
                    // Loads the stat asset from Resources at "Fighter Stats/<randomProperty>". If
                    // the asset is missing, the text and icon stay unchanged.
                    FighterStatSO statSO = Resources.Load<FighterStatSO>(string.Format("Fighter Stats/{0}", bonusData.randomProperty));
                    if (statSO != null)
                    {
                        m_specialPropertyText.text = RebornLocalization.Get(statSO.statType.ToString());
                        m_specialPropertyIcon.sprite = statSO.sprite;
                    }
                }
            }
            else
            {
                // The short description key is derived from the long one, for example "X_LONG"
                // becomes "X_SHORT".
                m_specialPropertyText.text = RebornLocalization.Get(m_sculptorStatue.descriptionKey.Replace("LONG", "SHORT"));
            }
        }
        else
        {
            // For example, minEffect 0.05 and maxEffect 0.2 display as "5%" and "20%".
            float min = m_sculptorStatue.minEffect * 100;
            float max = m_sculptorStatue.maxEffect * 100;
            
            m_statueBonus.text = RebornLocalization.Get("STATUE_BONUS", $"{min}%", $"{max}%");
            m_statueBonus.color = CityHud.Instance.bonusTextColor;

            // Only fighter-stats task properties list possible stats. They are joined with ", ",
            // so two stats give "A, B".
            var bonus = m_sculptorStatue.statueTaskProperty as SculptorStatueFighterStatsTaskProperty;
            if (bonus != null)
            {
                StringBuilder newStr = new StringBuilder();
                for (int i = 0; i < bonus.possibleCombatStats.Length; i++)
                {
                    FighterStatSO combatStats = bonus.possibleCombatStats[i];
                    if (i != 0)
                    {
                        newStr.Append(", ");
                    }
                    newStr.Append(RebornLocalization.Get(combatStats.statType.ToString()));
                }
                m_specialPropertyIcon.gameObject.SetActive(true);
                // The icon is shown for any fighter-stats task property, but the text is set only
                // when the bonus type is FIGHTER_STATS.
                if (m_sculptorStatue.bonusType == BonusTypes.FIGHTER_STATS)
                {
                    m_specialPropertyText.text = newStr.ToString();
                }
            }
            else
            {
                m_specialPropertyText.text = RebornLocalization.Get(m_sculptorStatue.descriptionKey.Replace("LONG", "SHORT"));
            }
        }
    }
    #endregion

    #region Support Methods
    
    /// <summary>
    /// Matches the cached building's originalPrefab against the names of available buildings.
    /// Returns null when there is no cache, no match, or the match is not a SculptorStatue.
    /// </summary>
    SculptorStatue GetSculptorStatue()
    {
        BuildingData c =  GameFSM.gameData.GetCacheStatueBuilding();
            
        if (c != null)
        {
            var newBuildings = CityManager.Instance.availableBuildings;
            foreach (Building building in newBuildings)
            {
                if (building.name == c.originalPrefab)
                {
                    return building as SculptorStatue;
                }
            }
        }
        
        return null;
    }
    
    void ClearClonedObjects()
    {
        foreach (Text text in m_buildingNameTexts)
        {
            // Destroying each cloned GameObject removes it from the layout; the list is
            // cleared so clones from one open are not destroyed twice.
            Object.Destroy(text.gameObject);
        }
        m_buildingNameTexts.Clear();
    }
    
    void OnQuickComplete(bool quickComplete)
    {
        m_cancelButton.gameObject.SetActive(false);
        m_quickBuildButton.gameObject.SetActive(false);
        // Forces the task to full progress and has the manager evaluate tasks right away. The bool
        // argument is not read.
        m_task.SetProgress(1);
        TaskManager<TaskTypes>.Instance._EvaluateTasks();
    }
    
    /// <summary>
    /// Checks run in order: the big-orb per-colour limit, then the total statue count against the
    /// sculptor's cap, then the count of same-colour statues. The first check that fails shows its
    /// error and returns without placing. CreateBuildingData runs before the checks, even when a
    /// check fails.
    /// </summary>
    void BuildButtonOnOnClickEventPlacement(GameObject _source)
    {
        m_sculptorStatue.CreateBuildingData();
        
        if (m_sculptorStatue.orbSize == OrbManager.OrbSize.BIG)
        {
            m_sculptures = CityManager.Instance.GetAllSculpturesOfType(m_sculptorStatue.orbColor, m_sculptorStatue.orbSize);
            int globalLimit = m_sculptorStatue.statueTaskProperty.maxOfSameType;

            // For example, with maxOfSameType 2 and two big statues of this colour already in the
            // city, placement is refused.
            if (m_sculptures.Count >= globalLimit)
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("SCULPTOR_STATUE_COLOR_BIG_LIMIT"), true);
                return;
            }
        }

        m_sculptures = CityManager.Instance.GetAllSculpturesOfType(m_sculptorStatue.orbColor);
        
        var classLimit = m_LimitOfClassStatues;
        // classcount holds the sculptor's total statue cap, and it is compared below with every
        // statue in the city.
        var classcount = m_sculptor.GetMaxStatues();
        
        m_statueBuildings = null;
        m_statueBuildings = CityManager.Instance.GetEntitiesOfType<SculptorStatue>();
        var globaltotalstatues = m_statueBuildings.Count;
        
        // For example, a cap of 5 with 5 statues already placed blocks placement, whatever their
        // colours.
        if (globaltotalstatues >= classcount)
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("SCULPTOR_STATUE_GLOBAL_LIMIT"), true);
            return;
        }

        if (m_sculptures.Count >= classLimit)
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("SCULPTOR_STATUE_COLOR_LIMIT"), true);
            return;
        }
        
        PlaceStatue();
    }
    
    /// <summary>
    /// Starts temporary placement and registers SecondaryAction with the placement buttons so it
    /// can finish the task, then closes the windows.
    /// </summary>
    void PlaceStatue()
    {
        CityManager.Instance.PlaceTempBuilding(m_sculptorStatue);
        CityHud.Instance.placeBuildingsButtons.SetupSecondaryAction(SecondaryAction);
        CloseAll(null);
    }
    
    void DeSubscriptions()
    {
        m_buildButton.OnClickEvent -= HandleOnBuild;
        m_buildButton.OnClickEvent -= BuildButtonOnOnClickEventPlacement;
    }
    
    /// <summary>
    /// Creates the task, hides the statue instance, and caches the statue building so
    /// GetSculptorStatue can find it after a reload. It then saves the city and starts the
    /// countdown.
    /// </summary>
    private void HandleOnBuild(GameObject source)
    {
        m_task = TaskManager<TaskTypes>.Instance.CreateTask(m_sculptor, m_sculptorStatue.statueTaskProperty.timeInSeconds, TaskTypes.BUILDING_STATUE, false, m_sculptorStatue.statueTaskProperty, false, m_sculptor);
        m_sculptorStatue.ConfigureBuildingDataHideInstance();
        GameFSM.gameData.AddCacheStatueBuilding(m_sculptorStatue);
        CityManager.Instance.Save();
        StartCoroutine(PendingTask(m_task));
    }
    #endregion
    
    #region Cancel Buttons Methods

    /// <summary>
    /// Shows a confirmation with the orb cost, and ClaimStatueWindowClosed receives the answer.
    /// </summary>
    private void HandleOnCancelClicked(GameObject _source)
    {
        CityHud.Instance.claimStatueWindow.SetClaimOrbs(m_sculptorStatue.statueTaskProperty.orbCost);
        CityHud.Instance.claimStatueWindow.Open(ClaimStatueWindowClosed, "ARE_YOU_SURE", "RECLAIM_SCULPTOR_STATUE_DESCRIPTION", true);
    }

    private void ClaimStatueWindowClosed(bool statueClaimed)
    {
        if (statueClaimed == true)
        {
            // The refund happens before CancelTask clears the caches. Close then removes the
            // handlers.
            RecoverOrbsForTaskCancel(m_sculptorStatue.statueTaskProperty);
            CancelTask();
            Close(true);
        }
    }

    private void CancelTask()
    {
        // Stopping the coroutines first keeps the countdown from overwriting the reset text.
        // m_task must be non-null by the time ChangeStatus runs.
        StopAllCoroutines();
        m_cancelButton.gameObject.SetActive(false);
        m_quickBuildButton.gameObject.SetActive(false);
        m_buildButton.gameObject.SetActive(false);
        m_claimButton.gameObject.SetActive(false);
        m_timeText.text = RebornLocalization.Get("WORKSHOP_KEY");
        m_task.ChangeStatus(Status.CANCELLED, true);
        GameFSM.gameData.RemoveCacheBonusData();
        GameFSM.gameData.RemoveCacheStatueBuilding();
        SaveGameManager.Instance.SaveGame();
    }
    #endregion
    
    #region Claim Button Methods

    /// <summary>
    /// On confirmation, the statue is claimed through ClaimStatueWorkshop and the task is
    /// cancelled, which also clears the caches, instead of placing the statue.
    /// </summary>
    private void ClaimButtonOnOnClickEvent(GameObject _source)
    {
        CityHud.Instance.claimStatueWindow.SetClaimOrbs(m_sculptorStatue);
        CityHud.Instance.claimStatueWindow.Open(delegate (bool yes)
                {
                    if (yes)
                    {
                        m_sculptorStatue.ClaimStatueWorkshop();
                        CancelTask();
                        CloseAll(null);
                    }
                },
                "RECLAIM_SCULPTOR_STATUE_TITLE",
                "RECLAIM_SCULPTOR_STATUE_DESCRIPTION",
                true);
    }
    #endregion
    
    #region Secondary Actions
    /// <summary>
    /// Clears both caches, marks the task completed and saves, so a later Open finds no active
    /// statue task and no cached bonus.
    /// </summary>
    void SecondaryAction()
    {
        GameFSM.gameData.RemoveCacheBonusData();
        GameFSM.gameData.RemoveCacheStatueBuilding();
        m_task.ChangeStatus(Status.COMPLETED, true);
        SaveGameManager.Instance.SaveGame();
    }
    #endregion
    #region Aux Methods
    void RecoverOrbsForTaskCancel(SculptorStatueTaskProperty statueTaskProperty)
    {
        if (statueTaskProperty != null)  // We don't want an exception if task has been created but properties are not set
        {
            // Returns the full orb cost of the task to the orb manager.
            OrbManager.Instance.Add(statueTaskProperty.orbCost, null);
        }
    }
    #endregion
}
