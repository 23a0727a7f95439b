/*
 * Drives one achievement row in the UI, bound to an AchievementMission by Initialize. The row
 * switches between incomplete (progress slider and text), complete (claim button and shine) and
 * totallyComplete (swaps goComplete and goIncomplete). While a reward is pending, the row stays
 * complete. Pressing the button claims that reward, refreshes the row, raises OnChangeStatus and
 * then OnClamePrize, and saves the game. Initialize must run first, because the private methods
 * read myMission without a null check.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFAchievementInfo : MonoBehaviour
{
    public delegate void ChangeStatus();
    public event ChangeStatus OnChangeStatus;

    public delegate void ClaimPrize();
    public event ClaimPrize OnClamePrize;

    public void Initialize(AchievementMission _mision)
    {
        myMission = _mision;

        SetStars();
        UpdateTexts();

        // Subscribes only while the current difficulty is unfinished. OnDisable removes the
        // handler again.
        if (_mision.IsCompleted(_mision.GetCurrentDifficulty()))
            MisionComplete(_mision);
        else
            _mision.MissionUnlockedEvent += MisionComplete;
        Refresh();
        // Removing before adding keeps a single handler when Initialize runs twice on the same
        // row.
        btnReclaim.OnClickEvent -= OnReclaim;
        btnReclaim.OnClickEvent += OnReclaim;
    }

    public void OnDisable()
    {
        if (myMission!=null)
            myMission.MissionUnlockedEvent -= MisionComplete;
    }

    private void MisionComplete(AchievementMission _mission)
    {
        SetStars();
        setState(States.complete);
    }

    private void OnReclaim(GameObject _source)
    {
        // -1 means no reward is waiting to be claimed.
        int index = myMission.GetLastPendingReward();
        if (index != -1)
        {
            myMission.ApplyReward(index, revenue.transform);            
        }

        Refresh();

        // OnChangeStatus listeners, such as the window's reordering, run before prize listeners.
        if (OnChangeStatus != null) OnChangeStatus();
        if(OnClamePrize!=null) OnClamePrize();

        SaveGameManager.Instance.SaveGame();
    }

    private void Refresh()
    {
        int lastPendantReward = myMission.GetLastPendingReward();

        // A pending reward shows its quantity and keeps the row complete. Otherwise, IsCompleted()
        // with no argument decides between totallyComplete and incomplete.
        if (lastPendantReward != -1)
        {
            revenue.text = myMission.GetRewardAt(lastPendantReward).quantity.ToString();
            MisionComplete(myMission);
        }
        else
        {
            if (myMission.IsCompleted())
                setState(States.totallyComplete);
            else
                setState(States.incomplete);
        }

        SetStars();
    }

    private void SetStars()
    {
        // Stars checked = 1 + pending reward index, or 1 + current difficulty. For example,
        // pending index 2 checks stars 0 to 2. Stars are only switched on here, never off.
        int star_number = 1;

        if (myMission.GetLastPendingReward() > -1)
            star_number += myMission.GetLastPendingReward();
        else
        {
            star_number += myMission.GetCurrentDifficulty();
        }

        for (int t = 0; t < star_number; t++)
        {
            if (myMission.IsCompleted(t))
                stars[t].gameObject.SetActive(true);
        }
    }

    private void setState(States _state)
    {
        states = _state;

        // Any state other than complete and incomplete falls to the last branch.
        if (_state == States.complete)
        {
            sliderHowMany.value = 1;
            sliderHowMany.gameObject.SetActive(false);
            howMany.gameObject.SetActive(false);
            btnReclaim.gameObject.SetActive(true);
            shine.gameObject.SetActive(true);
        }
        else if (_state == States.incomplete)
        {
            sliderHowMany.gameObject.SetActive(true);
            howMany.gameObject.SetActive(true);
            shine.gameObject.SetActive(false);
            btnReclaim.gameObject.SetActive(false);

            UpdateTexts();
        }
        else
        {
            goComplete.gameObject.SetActive(true);
            goIncomplete.gameObject.SetActive(false);
        }
    }

    private void UpdateTexts()
    {
        int currentDifficulty = myMission.GetCurrentDifficulty();

        float targetQuantity = myMission.GetTargetQuantity(currentDifficulty);

        desc.text = myMission.GetCustomLocalizatedDescription;
        RebornLocalizationExt.ArabicFix(desc);

        // Shows, for example, "3/10" for 3 of a target of 10.
        howMany.text = myMission.GetCurrentQuantity().ToString() + "/" + targetQuantity;        
        sliderHowMany.value = myMission.GetProgress();

        revenue.text = myMission.GetRewardAt(currentDifficulty).quantity.ToString();
    }
}
