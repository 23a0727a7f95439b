/*
 * Fills an offer window that unlocks a gladiator class: Open shows a class portrait and name taken
 * from the offer's first guaranteed statue, tags the analytics id with that class, fills the
 * description and savings labels, and passes the offer's reward lists to the content panel.
 * ConfigureClass loads the portrait sprite from Resources when it is needed. Close calls
 * RestartContent, which hides the window, closes the child panels and unloads those sprites, and
 * then frees any other unused assets.
 */
using UnityEngine;

public partial class GameOfferWindowUnlockClassOfferLayout : GameOfferWindowLayoutBase
{
    public override void Open(GameOffer _offer, string _titleKey, bool _openFromStore)
    {
        // The base Open runs first; offerContent, currentOffer and offerIdToAnalitycs are read
        // only after it returns.
        base.Open(_offer, _titleKey, _openFromStore);

        // Only the first guaranteed statue sets the class. With no statues, the sword-and-shield
        // female image is shown and className is left as it was.
        if (offerContent.guaranteeStatues.Count > 0)
        {
            GroupUnlockStatueSO statue = Resources.Load<GroupUnlockStatueSO>(offerContent.guaranteeStatues[0].itemOrPath);
            ConfigureClass(statue.GetUnlockGroup());
            EventTracker.Instance.GladiatorClassShowInOffer(statue.GetUnlockGroup().ToString());
            // Appends the unlock group to the analytics id, so an id "X" with TH_DUMB becomes
            // "X_TH_DUMB".
            offerIdToAnalitycs = string.Format("{0}_{1}",offerIdToAnalitycs, statue.GetUnlockGroup().ToString());
        }
        else
        {
            ssFemaleImage.SetActive(true);
            dumbImage.SetActive(false);
            hulkaImage.SetActive(false);
            dualMaleImage.SetActive(false);
        }

        // The [VALUE] placeholder is always replaced with "1".
        classDesc.text = RebornLocalization.GetAndReplace("UNLOCKCLASS_OFFER_DESC", "[VALUE]", "1");

        highlighteditems.Initialize(offerContent);

        content.gameObject.SetActive(true);
        highlightedBooster.gameObject.SetActive(false);

        // Copies the offer's reward lists into a chest reward description so the shared content
        // panel can display them.
        ChestReward.ChestRewardInfo rewardInfo = new ChestReward.ChestRewardInfo();

        rewardInfo.guaranteeForgeStone = offerContent.guaranteeForgeStone;
        rewardInfo.guaranteeResources = offerContent.guaranteeResources;
        rewardInfo.fixedItems = offerContent.fixedItems;
        rewardInfo.guaranteeStatues = offerContent.guaranteeStatues;
        rewardInfo.hardCoinsContent = offerContent.hardCoinsContent;
        rewardInfo.guaranteeConsumables = offerContent.guaranteeConsumables;
        rewardInfo.guaranteeBoosters = offerContent.guaranteeBoosters;
        rewardInfo.guaranteeCustomizationWildCard = offerContent.guaranteeCustomizationWildCard;

        content.Initialize(rewardInfo, itemsShown);
        savingPercentageText.text = RebornLocalization.GetAndReplace("STARTER_PACK_SAVE_PERCENTAJE", "[VALUE]", currentOffer.content.percentageOfSavings.ToString());
        // Runs after the text is set, so the fix is applied to the final localized string.
        savingPercentageText.ArabicFix();
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(true);
        // Unloads the portrait sprites before UnloadUnusedAssets frees whatever else is no longer
        // referenced.
        RestartContent();
        Resources.UnloadUnusedAssets();
    }

    public void RestartContent()
    {
        gameObject.SetActive(false);

        highlighteditems.Close();
        content.Close();

        highlightedBooster.Close();

        RestartClassImages();
    }

    public void ConfigureClass(FighterTypeUnlockSO.UnlockGroup unlock)
    {
        // Hides all four portraits first, so only the matching one stays visible. A group without
        // a case leaves all four hidden.
        ssFemaleImage.SetActive(false);
        dumbImage.SetActive(false);
        hulkaImage.SetActive(false);
        dualMaleImage.SetActive(false);
        className.text = RebornLocalization.Get(unlock.ToString());

        switch (unlock)
        {
            case FighterTypeUnlockSO.UnlockGroup.TH_DUMB:
                dumbImage.SetActive(true);
                dumb.sprite = Resources.Load<Sprite>("HireGladiatorsFullBody/HireGladiator_Dumb_Male_FullBody");
                break;
            case FighterTypeUnlockSO.UnlockGroup.DW_MALE:
                dualMaleImage.SetActive(true);
                dualMale.sprite = Resources.Load<Sprite>("HireGladiatorsFullBody/HireGladiator_Dual_Male_FullBody");
                break;
            case FighterTypeUnlockSO.UnlockGroup.SS_FEMALE:
                ssFemaleImage.SetActive(true);
                ssFemale.sprite = Resources.Load<Sprite>("HireGladiatorsFullBody/HireGladiator_Sword_And_Shield_Female_FullBody");
                break;
            case FighterTypeUnlockSO.UnlockGroup.TH_FEMALE:
                hulkaImage.SetActive(true);
                hulka.sprite = Resources.Load<Sprite>("HireGladiatorsFullBody/HireGladiator_Hulk_Female_FullBody");
                break;
        }
    }

    /// <summary>
    /// Unloads each portrait sprite that is set, undoing the Resources.Load calls made in
    /// ConfigureClass.
    /// </summary>
    private void RestartClassImages()
    {
        if (hulka.sprite != null)
        {
            Resources.UnloadAsset(hulka.sprite);
        }
        if (dumb.sprite != null)
        {
            Resources.UnloadAsset(dumb.sprite);
        }
        if (dualMale.sprite != null)
        {
            Resources.UnloadAsset(dualMale.sprite);
        }
        if (ssFemale.sprite != null)
        {
            Resources.UnloadAsset(ssFemale.sprite);
        }
    }
}
