public partial class UnlockNewClassByInAppButton : GladiatorHeroesShopItemButton
{
    public void Init(FighterTypeUnlockSO _fighterUnlockTable, FighterTypeUnlockSO.UnlockGroupSerializableContent _unlockGroupContent)
    {
        base.Init();

        // Groups not named in the switch, such as SS_MALE, leave this false, and the button is
        // hidden the same way as for the three groups listed without setting it.
        bool activateElement = false;

        fighterUnlockTable = _fighterUnlockTable;

        unlockGroup = _unlockGroupContent;
        
        switch (unlockGroup.unlockGroup)
        {
            case FighterTypeUnlockSO.UnlockGroup.SS_FEMALE:
            case FighterTypeUnlockSO.UnlockGroup.TH_FEMALE:
            case FighterTypeUnlockSO.UnlockGroup.TH_DUMB:
            case FighterTypeUnlockSO.UnlockGroup.DW_MALE:
            case FighterTypeUnlockSO.UnlockGroup.SP_FEMALE:
                activateElement = true;
                break;
            case FighterTypeUnlockSO.UnlockGroup.TH_MALE:
            case FighterTypeUnlockSO.UnlockGroup.DW_FEMALE:
            case FighterTypeUnlockSO.UnlockGroup.SP_MALE:
                break;
            
        }

        if (activateElement)
        {
            // A group that is already unlocked needs no offer, so the button hides. Otherwise the
            // button shows only if the paired group is unlocked.
            if (IsTypeUnlock(unlockGroup.unlockGroup))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(IsOpossiteTypeUnlock());
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A type counts as unlocked once the HQ level meets its requirement. Below that, it counts as
    /// unlocked only if the table marks it as unlocked by in-app purchase. For example, a
    /// requirement of 5 at HQ level 3 returns the in-app flag, and at HQ level 5 it returns true.
    /// </summary>
    private bool IsTypeUnlock(FighterTypeUnlockSO.UnlockGroup _type)
    {
            int hqLevel = GameFSM.gameData.GetHqLevel();
            int requiredLvL = fighterUnlockTable.RequiredHqLevel(_type);
            bool isInAppType = fighterUnlockTable.IsUnlockByInApp(_type);

            if (requiredLvL > hqLevel)
            {
                return isInAppType;
            }

            return true;
    }

    private bool IsOpossiteTypeUnlock()
    {
        bool isInAppType = false;

        FighterTypeUnlockSO.UnlockGroup opositeType = unlockGroup.unlockGroup;

        // Each eligible group maps to one partner group. TH_FEMALE and TH_DUMB share TH_MALE as
        // their partner. Any group without a mapping reports false, which keeps the button hidden.
        switch (opositeType)
        {
            case FighterTypeUnlockSO.UnlockGroup.SS_FEMALE:
                isInAppType = IsTypeUnlock(FighterTypeUnlockSO.UnlockGroup.SS_MALE);
                return isInAppType;
            case FighterTypeUnlockSO.UnlockGroup.TH_FEMALE:
            case FighterTypeUnlockSO.UnlockGroup.TH_DUMB:
                isInAppType = IsTypeUnlock(FighterTypeUnlockSO.UnlockGroup.TH_MALE);
                return isInAppType;
            case FighterTypeUnlockSO.UnlockGroup.DW_MALE:
                isInAppType = IsTypeUnlock(FighterTypeUnlockSO.UnlockGroup.DW_FEMALE);
                return isInAppType;
            case FighterTypeUnlockSO.UnlockGroup.SP_FEMALE:
                isInAppType = IsTypeUnlock(FighterTypeUnlockSO.UnlockGroup.SP_MALE);
                return isInAppType;
            default:
                return false;
        }
    }
}
