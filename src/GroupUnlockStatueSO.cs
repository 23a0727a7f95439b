/*
 * Statue reward bound to one fighter unlock group picked in the inspector. GetUnlockGroupContent
 * looks that group up in the fighter type unlock table, whatever the HQ level. CanApplyReward only
 * checks that the game is in the city state and sets the pending flag otherwise. ApplyReward opens
 * the gladiator presentation window with a random statue fighter for the current HQ level, and
 * does nothing outside the city.
 */
using UnityEngine;

public class GroupUnlockStatueSO : StatueSO
{
    #region PUBLIC
    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        string result = null;
        if (!(GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.cityState))
        {
            storeAsPendingIfErrorExist = true;
            result = "NEED TO BE OPENED IN CITY";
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
            FighterData randomStatueFighter = FighterManager.Instance.GetRandomStatueFighter(this,level);
            CityHud.Instance.OpenGladiatorPresentationWindow(randomStatueFighter, false, this, false, false, false);
        }
    }

    public override FighterTypeUnlockSO.UnlockGroupSerializableContent GetUnlockGroupContent(int hqLevel)
    {
        FighterTypeUnlockSO fighterTypeData = FighterManager.Instance.fighterTypeUnlockTable;
        // hqLevel is not used here; the result depends only on m_unlockGroup.
        FighterTypeUnlockSO.UnlockGroupSerializableContent result = fighterTypeData.SearchUnlockGroup(m_unlockGroup);

        return result;
    }

    public FighterTypeUnlockSO.UnlockGroup GetUnlockGroup()
    {
        return m_unlockGroup;
    }

    #endregion

    [SerializeField] private FighterTypeUnlockSO.UnlockGroup m_unlockGroup;
}
