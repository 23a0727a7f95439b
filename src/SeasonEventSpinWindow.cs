/*
 * Runs the window for a carnival spin minigame. Opening it hides the city HUD, moves the camera,
 * initializes the spin FSM and the character, and lays out the upcoming round widgets. It
 * subscribes to static events from the spin FSM, its idle state and the round components in
 * OnEnable, and drops them in OnDisable. Those events enable and disable buttons, show the retry
 * offer and add reward entries. The start button spends tickets and advances the FSM, and each
 * collected reward flies to the list in a DOTween sequence whose completion advances the FSM
 * again. Collecting, declining a retry and closing all end in FinishMinigame, which resets the
 * FSM, destroys spawned widgets and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public partial class SeasonEventSpinWindow : GFFWindow
{
    #region override methods

    protected override void OnEnable()
    {
        base.OnEnable();

        // These handlers are attached to static events, so every subscription here has a matching
        // removal in OnDisable. Without it, a disabled or destroyed window would keep receiving
        // FSM and tween callbacks.
        SpinRoundComponent.OnTweenFinished += SpinRoundComponent_OnTweenFinished;
        collectButton.OnClickEvent += CollectRewards;
        finishButton.OnClickEvent += ResetMinigame;
        closeButton.OnClickEvent += ExitMiniGame;

        SpinMinigameFsm.OnRewardCollected += AddRewardToList;
        SpinMinigameFsm.OnDeadCollected += SpinMinigameFsm_OnDeadCollected;
        SpinMinigameFsm.OnSpinStartRunning += SpinMinigameFsm_OnSpinStartRunning;
        SpinMinigameFsm.OnNewRoundGenerated += SetNextRound;

        SpinMinigameFsm.SpinMinigameFsmIdleState.OnInactiveTimeReached += SpinMinigameFsm_SpinMinigameFsmIdleState_OnInactiveTimeReached;

        SpinMinigameFsm.OnMiniGameFinished += SpinMinigameFsm_OnMiniGameFinished;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        SpinMinigameFsm.OnRewardCollected -= AddRewardToList;
        SpinMinigameFsm.OnSpinStartRunning -= SpinMinigameFsm_OnSpinStartRunning;
        SpinMinigameFsm.OnDeadCollected -= SpinMinigameFsm_OnDeadCollected;
        SpinMinigameFsm.OnNewRoundGenerated -= SetNextRound;

        SpinMinigameFsm.SpinMinigameFsmIdleState.OnInactiveTimeReached -= SpinMinigameFsm_SpinMinigameFsmIdleState_OnInactiveTimeReached;

        SpinMinigameFsm.OnMiniGameFinished -= SpinMinigameFsm_OnMiniGameFinished;
        SpinRoundComponent.OnTweenFinished -= SpinRoundComponent_OnTweenFinished;

        finishButton.OnClickEvent -= ResetMinigame;
        closeButton.OnClickEvent -= ExitMiniGame;
        collectButton.OnClickEvent -= CollectRewards;
    }

    public override void Open()
    {
        CityHud.Instance.TogglePiggyBankButton(false);
        CityHud.Instance.HideCityHud();
        CityHud.Instance.HideFloatingBack();
        CityHud.Instance.HideFloatingFront();

        // spinCost must be read before ConfigureStartSpinButton, which builds the button price
        // from it. StartSpinTry later subtracts this same value.
        spinCost = LiveEventManager.Instance.GetCarnivalSpinCost();
        ResourceTypes normalTicketResourceType = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.Ticket);
        ResourceTypes normalKeyResourceType = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.NormalKey);
        ResourceTypes specialKeyResourceType = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.SpecialKey);
        CityHud.Instance.EnableSpecificResources(normalKeyResourceType, specialKeyResourceType, normalTicketResourceType);

        Camera.main.GetComponent<RTSCamera>().enabled = false;
        Camera.main.GetComponent<CameraBehaviour>().MoveToSpinPosition();

        // Both lists are recreated on each open. CleanRoundComponents, CleanRewardsComponnets and
        // ExitMiniGame treat a null or empty list as nothing to do.
        roundsComponentList = new List<SpinRoundComponent>();

        rewardsComponentList = new List<SpinRewardsComponent>();

        collectButton.interactable = false;
        closeButton.gameObject.SetActive(true);
        closeButton.interactable = true;

        ConfigureStartSpinButton();

        // Tracking
        EventTracker.Instance.RouletteEvent(LiveEventManager.Instance.GetCanivalTheme().ToString(), GFFResourcesManager.Instance.GetResource(normalTicketResourceType, true));

        base.Open();

        // The FSM and character are found in the scene after base.Open. Init and the round layout
        // run only when they are found.
        spinMinigameFsm = (SpinMinigameFsm)FindObjectOfType(typeof(SpinMinigameFsm));
        spinCharacterController = (SpinCharacterController)FindObjectOfType(typeof(SpinCharacterController));
        // The city FSM enters its minigame state here, and Close returns it to idleState.
        CityManager.Instance.Fsm.ChangeState(CityManager.Instance.minigameState);

        if (spinMinigameFsm != null)
        {
            // Configure minigame
            spinMinigameFsm.Init();
            ConfigureRoundsComponent();
        }

        if (spinCharacterController != null)
        {
            spinCharacterController.Init();
        }
    }

    /// <summary>
    /// Undoes what Open set up: HUD visibility, camera position and RTS control, city FSM state,
    /// the piggy bank button and the HUD resources filter.
    /// </summary>
    public override void Close(bool _withAnimation = true)
    {
        tutorialHand.SetActive(false);

        CityHud.Instance.HideFloatingBack(true);
        CityHud.Instance.HideCityHud(true);
        CityHud.Instance.HideFloatingFront(true);
        spinCharacterController.ClearDialog();

        Camera.main.GetComponent<CameraBehaviour>().ResetPosition();

        CityManager.Instance.Fsm.ChangeState(CityManager.Instance.idleState);
        Camera.main.GetComponent<RTSCamera>().enabled = true;
        CityHud.Instance.TogglePiggyBankButton(true);
        CityHud.Instance.RestoreResources();

        base.Close(_withAnimation);
    }

    #endregion

    #region events methods

    /// <summary>
    /// Raised by the FSM idle state after inactivity. The hand is hidden again when a spin starts
    /// or the window closes.
    /// </summary>
    private void SpinMinigameFsm_SpinMinigameFsmIdleState_OnInactiveTimeReached()
    {
        tutorialHand.SetActive(true);
    }

    /// <summary>
    /// On a dead result the player gets a paid retry priced by GetRetryCost. The close button is
    /// hidden, so the way forward is the retry or the finish button.
    /// </summary>
    private void SpinMinigameFsm_OnDeadCollected()
    {
        retryButton.gameObject.SetActive(true);
        int cost = GetRetryCost();
        retryButton.Initialize(string.Empty, string.Empty, TryAgain, cost);

        closeButton.gameObject.SetActive(false);

        finishButton.gameObject.SetActive(true);
    }

    private int GetRetryCost()
    {
        // The retry count is clamped to the last entry, so later retries keep the top price. With
        // retryCosts {10, 20, 40}, 0 retries costs 10 and 5 retries gives Min(2, 5) = 2, costing
        // 40.
        int index = Mathf.Min(retryCosts.Length - 1, spinMinigameFsm.spinController.actualRetrys);
        return retryCosts[index];
    }

    private void SpinMinigameFsm_OnSpinStartRunning()
    {
        collectButton.interactable = false;
        closeButton.interactable = false;
        tutorialHand.SetActive(false);
    }

    private void SpinMinigameFsm_OnMiniGameFinished()
    {
        collectButton.interactable = true;
        closeButton.interactable = true;
    }

    private void AddRewardToList(SpinPiece _piece)
    {
        // Each reward gets a new entry placed first under rewardsContent, so the newest shows on
        // top. It is also kept in rewardsComponentList for cleanup and for ExitMiniGame's check.
        SpinRewardsComponent spinRewardsComponent = Instantiate(spinRewardTemplate);
        spinRewardsComponent.transform.SetParent(rewardsContent);
        spinRewardsComponent.transform.SetAsFirstSibling();
        spinRewardsComponent.transform.localScale = Vector3.one;
        spinRewardsComponent.ConfigureRewardComponent(_piece.rewardCollection);
        rewardsComponentList.Add(spinRewardsComponent);

        _piece.Glow.PlayGlowEffect();
        // The piece's own prize image is hidden and a copy is flown toward the reward list by
        // ActivateSelectedImageReward.
        _piece.prizeTypeImage.gameObject.SetActive(false);

        ActivateSelectedImageReward(_piece.prizeTypeImage);
    }

    #endregion

    /// <summary>
    /// Rebuilds the row of round widgets from the current round up to the first special round.
    /// Rounds before actualRound are skipped. A special round fills the dedicated special widget
    /// and stops the loop, so later rounds get no widget until the next rebuild. Example: with 6
    /// rounds, a special round at index 4 and actualRound 2, widgets are made for indices 2 and 3,
    /// and the special widget shows "5".
    /// </summary>
    public void ConfigureRoundsComponent()
    {
        List<SpinRound> rounds = spinMinigameFsm.spinController.SpinConfigurator.rounds;

        //clean prevoius round components
        CleanRoundComponents();

        foreach (SpinRound _round in rounds)
        {
            SpinRoundComponent roundComponent;
            if (rounds.IndexOf(_round) < spinMinigameFsm.spinController.actualRound)
                continue;

            if (_round.isSpecialRound)
            {
                //Asign spcial round UI
                specialRoundsComponent.gameObject.SetActive(true);
                specialRoundsComponent.roundIndex = rounds.IndexOf(_round);
                // The displayed number is 1-based, while roundIndex stays 0-based.
                specialRoundNumber.text = (rounds.IndexOf(_round) + 1).ToString();
                specialSuperRoundNumber.text = specialRoundNumber.text;
                specialRoundsComponent.indicator.gameObject.SetActive(false);
                break;
            }

            roundComponent = Instantiate(spinRoundComponent);
            roundComponent.gameObject.SetActive(true);
            roundComponent.transform.SetParent(roundsContent);
            roundComponent.transform.localScale = Vector3.one;
            roundComponent.roundIndex = rounds.IndexOf(_round);
            roundComponent.ConfigureComponent(spinMinigameFsm.spinController.actualRound);
            roundsComponentList.Add(roundComponent);
        }
    }

    private void CollectRewards(GameObject _source)
    {
        // Does nothing until the FSM holds at least one collected reward.
        if (spinMinigameFsm.rewardsCollected.Count > 0)
        {
            EventTracker.Instance.EndRoulette(spinMinigameFsm.spinController.actualRound, "Success", spinMinigameFsm.spinController.actualRetrys);

            // The registry is read before FinishMinigame, which calls EndMinigame and LosePrizes
            // on the FSM.
            RewardsRegistry rewardRegistry = spinMinigameFsm.GetRewardRegistryCollected();

            string path = LiveEventManager.Instance.currentEvent.GetCarnival().GetSmallChestPath();
            CityHud.Instance.merchantRewardsWindow.Open(rewardRegistry, path);

            FinishMinigame();
            SaveGameManager.Instance.SaveGameAndUpload("CollectRewards_Minigame");
        }
    }

    /// <summary>
    /// Destroys the spawned round widgets and empties the list; it does nothing when the list is
    /// null or empty.
    /// </summary>
    public void CleanRoundComponents()
    {
        if (roundsComponentList != null && roundsComponentList.Count > 0)
        {
            foreach (SpinRoundComponent component in roundsComponentList)
            {
                Destroy(component.gameObject);
            }
            roundsComponentList.Clear();
        }
    }

    /// <summary>
    /// Same cleanup as CleanRoundComponents, applied to the spawned reward entries.
    /// </summary>
    public void CleanRewardsComponnets()
    {
        if (rewardsComponentList != null && rewardsComponentList.Count > 0)
        {
            foreach (SpinRewardsComponent component in rewardsComponentList)
            {
                Destroy(component.gameObject);
            }
            rewardsComponentList.Clear();
        }
    }

    /// <summary>
    /// Handles OnNewRoundGenerated and does nothing once the controller reports the final round. It
    /// inspects the round just passed (round - 1, or 0 when round is 0).
    /// </summary>
    public void SetNextRound(int round)
    {
        if (spinMinigameFsm.spinController.IsFinalRound())
            return;

        // Get the special round from the list of rounds.
        SpinRound specialRound = null;
        if (round > 0)
        {
            specialRound = spinMinigameFsm.spinController.SpinConfigurator.rounds[round - 1];
        }
        else
        {
            specialRound = spinMinigameFsm.spinController.SpinConfigurator.rounds[0];
        }

        // Passing a special round plays confetti and rebuilds the widget row for the next segment.
        // Otherwise the existing widgets are only re-pointed at the new round. Example: round 5
        // with rounds[4] special triggers the rebuild.
        if (specialRound.isSpecialRound)
        {
            specialRoundFinishedParticle.Play();
            SoundManager.Instance.Play2DSound(confettiSound, SoundManager.SoundMangerAudiomixers.Gameplay_Soundfx);
            // Display the confetti animation and update visuals.
            ConfigureRoundsComponent();
        }
        else
        {
            // Update the round component.
            foreach (SpinRoundComponent roundComponent in roundsComponentList)
            {
                roundComponent.ConfigureComponent(round);
            }
        }
    }

    /// <summary>
    /// Callback from the start button. When _success is true, it advances the FSM, subtracts
    /// spinCost tickets and locks the buttons until the spin's events re-enable them. When false,
    /// it shows the not-enough-tickets error.
    /// </summary>
    private void StartSpinTry(bool _success)
    {
        if (_success)
        {
            EventTracker.Instance.UIInteraction("TryPlay", "Spin_" + LiveEventManager.Instance.GetCanivalTheme(), "Yes");
            spinMinigameFsm.GoToNextRound();
            GFFResourcesManager.Instance.TrySubstract(new GFFResourcesCollection(LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.Ticket), spinCost), null);
            spinCharacterController.ClearDialog();

            collectButton.interactable = false;
            startSpinButton.gameObject.SetActive(false);
            closeButton.interactable = false;
        }
        else
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("SEASON_SPIN_NOT_RESOURCES_ERROR_TICKET"), true);
            EventTracker.Instance.UIInteraction("TryPlay", "Spin_" + LiveEventManager.Instance.GetCanivalTheme().ToString(), "No");
        }
    }

    /// <summary>
    /// Callback from the retry button. The cost is read before AddRetry, so the tracked hard-coin
    /// removal matches the price the button showed. The increment then moves the next retry to the
    /// following tier.
    /// </summary>
    private void TryAgain(bool _success)
    {
        if (_success)
        {
            EventTracker.Instance.UIInteraction("TryAgain", "Spin_" + LiveEventManager.Instance.GetCanivalTheme().ToString(), "ContinuePlaying");
            int cost = GetRetryCost();
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, cost, EventTracker.ResourcesEventsTypes.City, "Spin Minigame Retry");

            retryButton.gameObject.SetActive(false);
            finishButton.gameObject.SetActive(false);

            // The minigame restarts and the close and collect buttons become usable again.
            spinMinigameFsm.StartMinigame();
            spinMinigameFsm.spinController.AddRetry();

            closeButton.gameObject.SetActive(true);
            closeButton.interactable = true;
            collectButton.interactable = true;
            SaveGameManager.Instance.SaveGameAndUpload("Continue_Minigame");
        }
    }

    /// <summary>
    /// The finish button asks for confirmation first. A yes is handled by ResertMiniGameResponse,
    /// which logs a failed roulette and finishes.
    /// </summary>
    private void ResetMinigame(GameObject _source)
    {
        miniGameYesNoWindow.Open(ResertMiniGameResponse, "SEASON_SPIN_NOT_CONTINUE_TITLE", "SEASON_SPIN_NOT_CONTINUE_DESCRIPTION");
    }

    public void ResertMiniGameResponse(bool _success)
    {
        if (_success)
        {
            EventTracker.Instance.EndRoulette(spinMinigameFsm.spinController.actualRound, "Fail", spinMinigameFsm.spinController.actualRetrys);

            closeButton.interactable = true;
            FinishMinigame();
        }
    }

    private void ExitMiniGame(GameObject _source)
    {
        // When any reward entries were spawned, the collected registry is shown in the chest
        // window before finishing. This path does not log the end of the roulette or save.
        if (rewardsComponentList != null && rewardsComponentList.Count > 0)
        {
            RewardsRegistry registry = spinMinigameFsm.GetRewardRegistryCollected();
            string path = LiveEventManager.Instance.currentEvent.GetCarnival().GetSmallChestPath();
            CityHud.Instance.merchantRewardsWindow.Open(registry, path);
        }

        FinishMinigame();
    }

    /// <summary>
    /// Shared ending for collect, declined retry and exit. It resets the buttons to the start
    /// layout, ends the FSM and drops its prizes, destroys the spawned widgets, returns the spin
    /// controller to its start, and closes the window.
    /// </summary>
    private void FinishMinigame()
    {
        spinCharacterController.ClearDialog();
        spinCharacterController.ActiveCharacter(false);
        retryButton.gameObject.SetActive(false);
        finishButton.gameObject.SetActive(false);
        startSpinButton.gameObject.SetActive(true);

        spinMinigameFsm.EndMinigame();
        spinMinigameFsm.LosePrizes();
        CleanRoundComponents();
        CleanRewardsComponnets();

        spinMinigameFsm.colourDecoration.SetActive(true);
        spinMinigameFsm.spinController.GoBackSpin();
        Close();
    }

    /// <summary>
    /// Prices the start button in tickets at spinCost. The cost text turns red when the ticket
    /// balance is below spinCost and white otherwise; this check runs only when the button is
    /// configured.
    /// </summary>
    private void ConfigureStartSpinButton()
    {
        GFFResourcesCollection[] coll = { new GFFResourcesCollection(LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.Ticket), spinCost) };
        startSpinButton.Initialize(coll, 0f, StartSpinTry, "SPIN_WHEEL", null);
        startSpinButton.resourceIconPairs[0].gameObject.SetActive(true);
        startSpinButton.gameObject.SetActive(true);
        if (GFFResourcesManager.Instance.GetResource(LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.Ticket), true) < spinCost)
        {
            spinCostTextX.color = Color.red;
        }
        else
        {
            spinCostTextX.color = Color.white;
        }
    }

    private void SpinRoundComponent_OnTweenFinished()
    {
        // A finished round tween re-enables closing and collecting unless the FSM is in its
        // slowingDown state, where the spin has not yet settled.
        if (spinMinigameFsm.fsm.GetCurrentState() != spinMinigameFsm.slowingDown)
        {
            closeButton.interactable = true;
            collectButton.interactable = true;
        }
    }

    private void ActivateSelectedImageReward(Image _image)
    {
        RectTransform rectTrans = GetComponent<RectTransform>();

        // The piece's world position becomes viewport coordinates (0 to 1), which are then turned
        // into an offset from this window's rect center. Example: with a width of 1000 and
        // viewPos.x of 0.75, x = 750 - 500 = 250.
        Vector2 viewPos = (Vector2)Camera.main.WorldToViewportPoint(_image.transform.position);
        Vector2 finalPos = new Vector2(((viewPos.x * rectTrans.rect.width) - rectTrans.rect.width * 0.5f), ((viewPos.y * rectTrans.rect.height) - rectTrans.rect.height * 0.5f));
        selectedRewardImage.overrideSprite = _image.overrideSprite;
        selectedRewardImage.color = _image.color;
        selectedRewardImage.gameObject.SetActive(true);
        selectedRewardImage.rectTransform.anchoredPosition = finalPos;

        // Started by name, so the string must match the coroutine method name below.
        StartCoroutine("MoveRewardImageCoroutine");
    }

    /// <summary>
    /// Plays a sound, then runs a 1 second sequence: scale to 1.5 over 0.25s, back to 1 over 0.25s,
    /// then move over 0.5s. The coroutine yields only once; the tween runs on its own.
    /// </summary>
    IEnumerator MoveRewardImageCoroutine()
    {
        SoundManager.Instance.Play2DSound(rewardAnimationClip, SoundManager.SoundMangerAudiomixers.Gameplay_Soundfx);

        var sequence = DOTween.Sequence();

        Tweener scaleIn = selectedRewardImage.transform.DOScale(1.5f, 0.25f);
        sequence.Append(scaleIn);

        Tweener scaleOut = selectedRewardImage.transform.DOScale(1f, 0.25f);
        sequence.Append(scaleOut);

        // The target is the reward template's position, not the position of the newly added entry.
        Tweener moveToRewards = selectedRewardImage.gameObject.transform.DOMove(spinRewardTemplate.transform.position, 0.5f)
        .SetEase(Ease.InQuint);
        sequence.Append(moveToRewards);

        // GoToNextRound runs only after the animation ends, so the next round waits for the reward
        // to finish flying.
        sequence.OnComplete(() =>
        {
            selectedRewardImage.gameObject.SetActive(false);
            spinMinigameFsm.GoToNextRound();
        });
        sequence.Play();

        yield return null;
    }
}
