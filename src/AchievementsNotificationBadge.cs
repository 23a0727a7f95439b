/*
 * Keeps a notification badge in sync with the number of basic-difficulty achievements that have a
 * reward waiting to be claimed. Start subscribes to scene, unlock and claim events and seeds the
 * count. The handlers then recount through GetPendingAchievements, which rewrites the shared
 * m_readyToClaimAchievements field and hides the badge when the count is zero, before the caller
 * updates the label. The flag is shown on unlock, and on city scene load when rewards are pending.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class AchievementsNotificationBadge : MonoBehaviour
{
    public void Start()
    {
        GameFSM.SceneInitialized += OnSceneInitialize;

        AchievementsManager.Instance.AchievementUnlockedEvent += OnNewAchievementUnlocked;
        CityHud.Instance.achievementWindow.OnClamePrize += OnAchievementsClaim;

        // The initial count comes from the manager's own check rather than GetPendingAchievements,
        // so the badge is correct before any event fires.
        m_readyToClaimAchievements = AchievementsManager.Instance.ChekforPendingToClaimAchievements();

        if (m_readyToClaimAchievements > 0)
        {
            m_bagde.SetActive(true);
            m_badgeText.text = m_readyToClaimAchievements.ToString();
            m_flag.ShowIfClosed();
        }
        else
            m_bagde.SetActive(false);
    }

    void OnDestroy()
    {
        // SceneInitialized is reached through the type, so it needs no null check; the singletons
        // are checked because either may already be gone during teardown.
        GameFSM.SceneInitialized -= OnSceneInitialize;

        if (AchievementsManager.Instance != null)
            AchievementsManager.Instance.AchievementUnlockedEvent -= OnNewAchievementUnlocked;

        if (CityHud.Instance != null)
            CityHud.Instance.achievementWindow.OnClamePrize -= OnAchievementsClaim;
    }

    public void OnSceneInitialize(UserInfo info)
    {
        if (GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.City && m_readyToClaimAchievements > 0)
            m_flag.ShowIfClosed();
    }

    public void OnNewAchievementUnlocked(AchievementMission achievement)
    {
        m_flag.ShowIfClosed();

        // The badge is activated before the recount because GetPendingAchievements hides it again
        // if nothing is pending, so the later call wins.
        m_bagde.SetActive(true);
        GetPendingAchievements();

        m_badgeText.text = m_readyToClaimAchievements.ToString();
    }

    public void OnAchievementsClaim()
    {
        GetPendingAchievements();

        if (m_readyToClaimAchievements <= 0)
        {
            m_readyToClaimAchievements = 0;
            m_bagde.SetActive(false);
        }
        else
        {
            m_bagde.SetActive(true);
            m_badgeText.text = m_readyToClaimAchievements.ToString();
        }
    }
    public void GetPendingAchievements()
    {
        List<AchievementMission> basicAchievements = AchievementsManager.Instance.GetListByCategory(AchievementMission.GLOBAL_DIFFICULTY.BASIC);
        // The count is rebuilt from zero on each call; an achievement counts once when
        // GetLastPendingReward returns anything other than -1, e.g. three such entries give 3.
        m_readyToClaimAchievements = 0;
        for (int i = 0; i < basicAchievements.Count; ++i)
        {
            if (basicAchievements[i].GetLastPendingReward() != -1)
                    ++m_readyToClaimAchievements;
        }

        if(m_readyToClaimAchievements == 0)
            m_bagde.SetActive(false);
    }
}
