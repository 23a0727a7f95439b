/*
 * Shows one fighter card, either a gladiator class unlock group or a hero, and puts it in a
 * locked, unlocked or coming-soon state by toggling child objects, tint colors and materials.
 * Callers pick one of the two Initialize overloads. The gladiator path asks the unlock table about
 * the HQ level requirement, coming-soon status and in-app unlocks. The hero path compares the
 * player's amount of the hero's first cost resource against its quantity to decide which purchase
 * button to show. Click handlers open CityHud windows, and hero purchases report back through
 * OnHeroUnlock, which can chain into a hard-currency window handled by OnHardCoinWindowClick.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class GladiatorUnlockedUI : MonoBehaviour
{
    /// <summary>
    /// Set only by the gladiator Initialize overload; both click handlers pass this value to the
    /// windows they open, so it must be assigned before those buttons are clicked.
    /// </summary>
    public FighterTypeUnlockSO.UnlockGroupSerializableContent UnlockGroup { get; private set; }

    #region monobehaviour_callbacks
    //-----------------------------------------------------------------------------
    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached per
        // enable cycle, so repeated enable and disable does not stack duplicate callbacks.
        if (buttonInfoGladiator != null)
        {
            buttonInfoGladiator.OnClickEvent += OpenPreviewGladiatorWindow;
        }
        if (unlockButton != null)
        {
            unlockButton.OnClickEvent += OpenUnlockClassWindow;
        }
    }

    //-----------------------------------------------------------------------------
    public void OnDisable()
    {
        if (buttonInfoGladiator != null)
        {
            buttonInfoGladiator.OnClickEvent -= OpenPreviewGladiatorWindow;
        }
        if (unlockButton != null)
        {
            unlockButton.OnClickEvent -= OpenUnlockClassWindow;
        }
    }
    #endregion //monobehaviour_callbacks

    #region public_methods
    //-----------------------------------------------------------------------------
    public void Initialize(FighterTypeUnlockSO _fighterUnlockTable, FighterTypeUnlockSO.UnlockGroupSerializableContent _unlockGroupContent)
    {
        // Stored first because IsTypeUnlock and CanUnlockByInapp read the field rather than the
        // parameter, and the click handlers reuse both values later.
        fighterUnlockTable = _fighterUnlockTable;
        UnlockGroup = _unlockGroupContent;

        // Hero-only widgets are hidden because this overload shows a gladiator class, not a hero.
        if (heroResources != null)
        {
            heroResources.SetActive(false);
        }
        if (unlockHeroButton != null)
        {
            unlockHeroButton.gameObject.SetActive(false);
        }
        if (getItHeroButton != null)
        {
            getItHeroButton.gameObject.SetActive(false);
        }

        if (fighterImage != null)
        {
            // Full-body cards ask the table for a separate full-body sprite; compact cards use the
            // group's own sprite.
            if (isFullBody)
            {
                fighterImage.sprite = _fighterUnlockTable.GetSpriteFullBody(UnlockGroup);
            }
            else
            {
                fighterImage.sprite = UnlockGroup.sprite;
            }
        }

        // Computed before the branch but only used for the HQ requirement text in the locked case.
        int requiredHqLevel = fighterUnlockTable.RequiredHqLevel(UnlockGroup.unlockGroup);
        // Coming-soon is checked before level or purchase state, so it overrides both.
        if (fighterUnlockTable.IsComingSoon(UnlockGroup.unlockGroup))
        {
            GladiatorTypeComingSoon();
        }
        else
        {
            isComingSoon = false;
            if (IsTypeUnlock(UnlockGroup.unlockGroup))
            {
                UnlockGladiatorType();
            }
            else
            {
                // LockGladiatorType turns unlockButton on, but the canUnlock check below then sets
                // its final visibility.
                LockGladiatorType();

                if (hqLevel != null && showHqLevel)
                {
                    hqLevel.text = RebornLocalization.Get("HQ_LEVEL_REQUIRED_SMALL", requiredHqLevel.ToString());
                    hqLevel.ArabicFix();
                }

                bool canUnlock = false;
                // Checks the prerequisite group named by unlockGroupForUnlockByInApp, not this
                // group. For example, if that prerequisite needs HQ 5 and the player has HQ 6, the
                // purchase button shows even though this group's own level is not reached.
                canUnlock = CanUnlockByInapp(UnlockGroup.unlockGroup);

                if (unlockButton != null)
                {
                    unlockButton.gameObject.SetActive(canUnlock);
                }

                // A purchasable class is drawn without the disabled material so it looks
                // available; otherwise disabledMaterial is applied when one is assigned.
                if (canUnlock)
                {
                    this.fighterImage.material = null;
                }
                else if (disabledMaterial != null)
                {
                    this.fighterImage.material = disabledMaterial;
                }
            }
        }
    }

    /// <summary>
    /// Hero overload. The sprite is only replaced in full-body mode; compact cards keep whatever
    /// sprite the image already had.
    /// </summary>
    public void Initialize(HeroFigtherSO _hero)
    {
        hero = _hero;
        if (fighterImage != null)
        {
            if (isFullBody)
            {
                fighterImage.sprite = hero.GetFullBodySprite();
            }
        }

        if (hero.isUnlocked())
        {
            UnlockHero();
        }
        else
        {
            LockHero();

            if (hqLevel != null && showHqLevel)
            {
                hqLevel.gameObject.SetActive(false);
            }

            if (unlockHeroButton != null)
            {
                // Both buttons share the same cost and the OnHeroUnlock callback and differ only
                // in their label key; the check below decides which one is visible.
                unlockHeroButton.Initialize(hero.costToUnlockByResources, 0f, OnHeroUnlock, "UNLOCK_HERO", null);
                getItHeroButton.Initialize(hero.costToUnlockByResources, 0f, OnHeroUnlock, "GET_HERO_NOW", null);
            }

            // Only the first cost entry decides. For example, with a cost of 50, a player holding
            // 60 sees the unlock button, while one holding 40 sees the get-it button.
            if (GFFResourcesManager.Instance.GetResource(hero.costToUnlockByResources[0].type, true) >= hero.costToUnlockByResources[0].quantity)
            {
                this.unlockHeroButton.gameObject.SetActive(true);
                this.getItHeroButton.gameObject.SetActive(false);
            }
            else
            {
                this.unlockHeroButton.gameObject.SetActive(false);
                this.getItHeroButton.gameObject.SetActive(true);
            }
            this.fighterImage.material = disabledMaterial;
        }
    }
    #endregion //public_methods

    #region private_methods
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Devuelve true si el usuario cumple con los requisitos para desbloquear la clase luchador
    /// </summary>
    /// <param name="_type"> tipo de clase de gladiador de la que queremos saber si esta desbloqueada</param>
    private bool IsTypeUnlock(FighterTypeUnlockSO.UnlockGroup _type)
    {
        // NONE never counts as unlocked. This also makes CanUnlockByInapp return false for a group
        // whose prerequisite group is NONE.
        if (_type == FighterTypeUnlockSO.UnlockGroup.NONE)
        {
            return false;
        }

        int playerHqLevel = GameFSM.gameData.GetHqLevel();

        //Si el nivel del CC del personaje es mayor o igual que el que necesita esta unlock group
        int requiredHqLevel = fighterUnlockTable.RequiredHqLevel(_type);
        bool isPlayerUnlockedForInApp = fighterUnlockTable.IsUnlockByInApp(_type);
        // Reaching the level is enough on its own. For example, with a requirement of 4, HQ 4
        // returns true, while HQ 3 falls back to whether the group was bought in-app.
        if (playerHqLevel >= requiredHqLevel)
        {
            return true;
        }
        return isPlayerUnlockedForInApp;
    }

    /// <summary>
    /// Devuelve true si el grupo de desbloqueo por inapp asociado al grupo de gladiadores está desbloqueado
    /// </summary>
    /// <param name="_unlockGroup"> grupo de desbloqueo de gladiadores. El id de tienda está en fighterTypeUnlockSO</param>
    public bool CanUnlockByInapp(FighterTypeUnlockSO.UnlockGroup _unlockGroup)
    {
        bool hasInApp;

        FighterTypeUnlockSO.UnlockGroupSerializableContent dataInApp = fighterUnlockTable.SearchUnlockGroup(_unlockGroup);
        // Recursion ends after one step, because IsTypeUnlock does not call back into this method.
        hasInApp = IsTypeUnlock(dataInApp.unlockGroupForUnlockByInApp);

        return hasInApp;
    }

    //-----------------------------------------------------------------------------
    private void LockGladiatorType()
    {
        this.lockedImage.gameObject.SetActive(true);
        // Full-body cards show the locked state by tinting the fighter and hiding the background
        // panel; compact cards show the locked background instead.
        if (isFullBody)
        {
            this.fighterImage.color = disabledFullBodyColor;
            lockedBgImage.gameObject.SetActive(false);
        }
        else
        {
            this.lockedBgImage.gameObject.SetActive(true);
        }
        if (hqLevel != null && showHqLevel)
        {
            this.hqLevel.gameObject.SetActive(true);
        }
        if (unlockButton != null)
        {
            this.unlockButton.gameObject.SetActive(true);
        }
        if (unlockHeroButton != null)
        {
            this.unlockHeroButton.gameObject.SetActive(false);
        }
        if (this.comingSoonText != null)
        {
            this.comingSoonText.gameObject.SetActive(false);
        }
    }

    //-----------------------------------------------------------------------------
    private void UnlockGladiatorType()
    {
        // Both branches hide the locked background; the full-body branch also resets the tint to
        // white, undoing disabledFullBodyColor.
        if (isFullBody)
        {
            this.fighterImage.color = Color.white;
            lockedBgImage.gameObject.SetActive(false);
        }
        else
        {
            lockedBgImage.gameObject.SetActive(false);
        }
        this.lockedImage.gameObject.SetActive(false);
        if (comingSoonText != null)
        {
            this.comingSoonText.gameObject.SetActive(false);
        }
        this.fighterImage.material = null;
        if (this.hqLevel != null)
        {
            this.hqLevel.gameObject.SetActive(false);
        }
        if (unlockButton != null)
        {
            this.unlockButton.gameObject.SetActive(false);
        }
        if (unlockHeroButton != null)
        {
            this.unlockHeroButton.gameObject.SetActive(false);
        }
    }
    //-----------------------------------------------------------------------------
    private void LockHero()
    {
        // The locked background is shown first but hidden again further down for full-body cards,
        // so only compact cards keep it.
        if (lockedBgImage != null)
        {
            lockedBgImage.gameObject.SetActive(true);
        }
        if (this.unlockButton != null)
        {
            this.unlockButton.gameObject.SetActive(false);
        }

        if (heroResourceTooltip != null)
        {
            heroResourceTooltip.Initialize(hero);
        }
        // The resource display, like the button choice in Initialize, uses only the first cost
        // entry.
        ResourceTypes type = hero.costToUnlockByResources[0].type;
        this.heroResourceImage.sprite = GFFResourcesManager.Instance.GetResourceIcon(type).sprite;
        int haveResources = GFFResourcesManager.Instance.GetResource(type, true);
        // Shows owned over required, for example "30/50".
        this.heroResourceText.text = string.Format("{0}/{1}", haveResources.ToString(), hero.costToUnlockByResources[0].quantity.ToString());

        this.lockedImage.gameObject.SetActive(true);
        if (isFullBody)
        {
            this.fighterImage.color = disabledFullBodyColor;
            lockedBgImage.gameObject.SetActive(false);
        }
        // This panel is hidden by the gladiator Initialize, so it only appears on locked hero
        // cards.
        heroResources.SetActive(true);
        if (this.unlockHeroButton != null)
        {
            this.unlockHeroButton.gameObject.SetActive(true);
        }
    }
    //-----------------------------------------------------------------------------
    private void UnlockHero()
    {
        this.heroResources.SetActive(false);
        if (this.comingSoonText != null)
        {
            this.comingSoonText.gameObject.SetActive(false);
        }
        this.lockedImage.gameObject.SetActive(false);
        if (isFullBody)
        {
            this.fighterImage.color = Color.white;
            lockedBgImage.gameObject.SetActive(false);
        }
        else
        {
            lockedBgImage.gameObject.SetActive(false);
        }
        if (this.hqLevel != null)
        {
            this.hqLevel.gameObject.SetActive(false);
        }
        if (unlockButton != null)
        {
            this.unlockButton.gameObject.SetActive(false);
        }
        if (unlockHeroButton != null)
        {
            this.unlockHeroButton.gameObject.SetActive(false);
        }
        if (getItHeroButton != null)
        {
            this.getItHeroButton.gameObject.SetActive(false);
        }
        this.fighterImage.material = null;
    }
    //-----------------------------------------------------------------------------
    private void GladiatorTypeComingSoon()
    {
        // Read by OpenPreviewGladiatorWindow to ignore preview clicks on this card.
        isComingSoon = true;
        if (isFullBody)
        {
            this.fighterImage.color = disabledFullBodyColor;
            lockedBgImage.gameObject.SetActive(false);
        }
        else
        {
            this.lockedBgImage.gameObject.SetActive(true);
            if (disabledMaterial != null)
            {
                this.fighterImage.material = disabledMaterial;
            }
        }
        this.lockedImage.gameObject.SetActive(true);
        // The HQ requirement text is hidden because no level unlocks a coming-soon group.
        if (hqLevel != null && showHqLevel)
        {
            this.hqLevel.gameObject.SetActive(false);
        }
        if (this.unlockButton != null)
        {
            this.unlockButton.gameObject.SetActive(false);
        }
        if (this.comingSoonText != null)
        {
            this.comingSoonText.gameObject.SetActive(true);
        }
    }

    #endregion //private_methods

    #region callbacks
    //-----------------------------------------------------------------------------
    public void Close()
    {
        // Releases the displayed sprite asset through Resources.UnloadAsset; showing the card
        // again needs the sprite reassigned, as Initialize does.
        if (this.fighterImage != null)
            Resources.UnloadAsset(this.fighterImage.sprite);
    }

    //open/close animation of the gladiator clicked
    //-----------------------------------------------------------------------------
    private void OpenPreviewGladiatorWindow(GameObject _source)
    {
        // In the developer scene a click unlocks the group directly and re-runs Initialize to
        // refresh the card, instead of opening a window.
        if (isInDeveloperScene)
        {
            FighterManager.Instance.UnlockGladiatorTypeByInApp(UnlockGroup.unlockGroup);
            Initialize(fighterUnlockTable, UnlockGroup);
            return;
        }
        // Coming-soon cards swallow preview clicks.
        if (isComingSoon)
            return;
        CityHud.Instance.previewGladiatorWindow.Open(fighterUnlockTable, UnlockGroup); 
    }
    //-----------------------------------------------------------------------------
    private void OpenUnlockClassWindow(GameObject _source)
    {
        // Same developer shortcut as the preview handler, but without the coming-soon guard, so
        // even a coming-soon group is unlocked here.
        if (isInDeveloperScene)
        {
            FighterManager.Instance.UnlockGladiatorTypeByInApp(UnlockGroup.unlockGroup);
            Initialize(fighterUnlockTable, UnlockGroup);
        }
        else
        {
            CityHud.Instance.unlockNewClassWindow.Open(fighterUnlockTable, UnlockGroup);
        }
    }

    private void OnHeroUnlock(bool _succed)
    {
        // On success the hero is unlocked, then its full cost is subtracted and reported to the
        // event tracker under the hero's name.
        if (_succed)
        {
            hero.Unlock();
            GFFResourcesManager.Instance.TrySubstract(hero.costToUnlockByResources);
            EventTracker.Instance.RemoveResources(hero.costToUnlockByResources, EventTracker.ResourcesEventsTypes.Hero, hero.GetName());
        }
        else
        {
            // On failure the shortfall between the cost and the player's holdings is computed and
            // offered for purchase with hard currency; that window's answer arrives in
            // OnHardCoinWindowClick.
            GFFResourcesCollection[] hardResourceCost = hero.costToUnlockByResources;
            ResourcesCollection<ResourceTypes>[] resources = GFFResourcesManager.Instance.GetResourcesDiff(hardResourceCost);
            GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_SIMPLE_MESSAGE", OnHardCoinWindowClick, null, resources);
        }
    }

    private void OnHardCoinWindowClick(bool _succeded)
    {
        // After a hard-currency purchase the same unlock and deduction run, and the hard coin
        // spent is also tracked, using the total read from the buy window's button.
        if (_succeded)
        {
            hero.Unlock();
            GFFResourcesManager.Instance.TrySubstract(hero.costToUnlockByResources);
            EventTracker.Instance.RemoveResources(hero.costToUnlockByResources, EventTracker.ResourcesEventsTypes.Hero, hero.GetName());
            int totalHardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, totalHardCost, EventTracker.ResourcesEventsTypes.Hero, hero.GetName());
        }
    }
    #endregion //callbacks
}
