/*
 * Statue reward that picks its fighter unlock group from the headquarters level instead of a fixed
 * group. In AUTO mode it takes the next group unlockable by in-app purchase; in any other mode it
 * takes a group chosen with the server's day of year as the index. CanApplyReward rejects the
 * reward outside the city state and sets the pending flag before returning the error text. In the
 * city, it reports a localized error when no group is found, unless forced. ApplyReward then opens
 * the presentation window with a random statue fighter for the HQ level.
 */
using System;
using UnityEngine;

public class AutoGroupUnlockStatueSO : StatueSO
{
    #region PROPERTIES

    /// <summary>
    /// NONE and RANDOM both take the day-of-year branch in GetUnlockGroupContent; only AUTO behaves
    /// differently.
    /// </summary>
    private enum UnlockMode
    {
        NONE,
        AUTO,
        RANDOM
    }
    [SerializeField] private UnlockMode m_unlockMode = UnlockMode.NONE;

    #endregion

    #region PUBLIC
    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        string result = null;

        if ((GameFSM.Instance.fsm.GetCurrentState() != GameFSM.Instance.cityState))
        {
            storeAsPendingIfErrorExist = true;
            result = "NEED TO BE OPENED IN CITY";
        }
        else
        {
            int level = GameFSM.gameData.GetHqLevel();

            FighterTypeUnlockSO.UnlockGroupSerializableContent unlockContent = GetUnlockGroupContent(level);
            // A missing group only counts as an error when not forced; with _force the method
            // returns null, which means no error.
            if (unlockContent == null && !_force)
            {
                result = RebornLocalization.Get("STATUE_AUTO_FIGHTER_UNLOCK_ERROR");
            }
        }

        return result;
    }

    /// <summary>
    /// Apply the reward response, opening the presentation window.
    /// </summary>
    public override void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false)
    {
        if (GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.cityState)
        {
            int level = GameFSM.gameData.GetHqLevel();
            FighterData randomStatueFighter = FighterManager.Instance.GetRandomStatueFighter(this, level);
            CityHud.Instance.OpenGladiatorPresentationWindow(randomStatueFighter, false, this, false, false, false);
        }
    }

    public override FighterTypeUnlockSO.UnlockGroupSerializableContent GetUnlockGroupContent(int hqLevel)
    {
        FighterTypeUnlockSO fighterTypeData = FighterManager.Instance.fighterTypeUnlockTable;
        FighterTypeUnlockSO.UnlockGroupSerializableContent result = null;

        if (m_unlockMode == UnlockMode.AUTO)
        {
            result = fighterTypeData.SearchNextGroupToBeUnlockeByInApp(hqLevel);
        }
        else
        {
            DateTime date = TimeManager.Instance.GetServerTime();
            // DayOfYear runs from 1 to 366 and stays fixed for a whole server day, so every call
            // on the same day passes the same index; for example, 1 February gives 32.
            int randomIndex = date.DayOfYear;
            result = fighterTypeData.RandomGroupToBeUnlockeByInApp(hqLevel, randomIndex);
        }

        return result;
    }
    #endregion
}
