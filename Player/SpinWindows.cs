using UnityEngine;

// The season event's spin: its window in the City HUD prefab (the spin's button and its ticket cost, the rounds'
// markers, the prizes won, collect, finish and retry), and the wheel in the carnival's city piece beside the spin
// building (the wheel that turns with its prizes' slices, the awning, the arrow, the character who presses the button
// and talks). Art is blank; the animations' clips are blank clips of their names.
public static partial class Scenes
{
    /// <summary>The spin's window: its parts, the round marker and the prize entry it copies, its retries' prices in hard coins.</summary>
    static void SpinWindow(CityHud _hud)
    {
        SeasonEventSpinWindow window = _hud.seasonEventSpinWindow;
        ArtDeep(window, 3);
        // The wheel and its character are the carnival's, found as the window opens.
        Unset(window, "spinMinigameFsm");
        Unset(window, "spinCharacterController");
        CostButton(window.startSpinButton);
        window.startSpinButton.buyButton.name = "buyButton";
        // The time a paid wait would show stands in its own group, hidden for a spin (no wait).
        Group(window.startSpinButton.time);
        window.retryCosts = new[] { 5, 10, 20 };
        // The copies' templates stand hidden in the lists they fill; the special rounds' marker shows for a special round.
        window.spinRoundComponent.transform.SetParent(window.roundsContent);
        window.spinRewardTemplate.transform.SetParent(window.rewardsContent);
        foreach (Component hidden in new Component[] { window.spinRoundComponent, window.spinRewardTemplate, window.specialRoundsComponent, window.retryButton,
                 window.finishButton, window.selectedRewardImage })
            hidden.gameObject.SetActive(false);
        window.tutorialHand.SetActive(false);
        Widgets(window);
        Rects(window.transform);
        window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
        window.gameObject.SetActive(true);
    }

    /// <summary>
    /// The wheel in front of the carnival's spin building (the project's city piece, Carnival/ChristmasCity): the
    /// awning's animation on it, the turning part holding the slices (a slice copied for each prize of a round, its
    /// glow, the separators between), the arrow; and the character beside it.
    /// </summary>
    static void SpinWheel()
    {
        SeasonEventSpin spin = Resources.Load<GameObject>("Carnival/ChristmasCity").GetComponentInChildren<SeasonEventSpin>(true);
        if (spin.GetComponentInChildren<SpinMinigameFsm>(true) != null)
            return;
        GameObject wheel = Mark(spin, "Wheel").gameObject;
        wheel.transform.localPosition = new Vector3(0f, 1f, -3f);
        wheel.transform.localScale = new Vector3(3f, 3f, 3f);
        Clips(wheel.AddComponent<Animation>(), "Deploy_Awning", "Spin_Halloween_1_Idle", "Spin_Halloween_1_Shake");
        wheel.AddComponent<AudioSource>();
        SpinMinigameFsm fsm = wheel.AddComponent<SpinMinigameFsm>();
        fsm.colourDecoration = Mark(wheel.transform, "colourDecoration").gameObject;
        fsm.spinTransform = Placed(Mark(wheel.transform, "spin"));
        // A swipe whose finger moves 10 pixels a frame or more turns it, for 2 to 5 seconds, slowing down to its stop.
        fsm.topVelocity = 720f;
        fsm.idleState.InactiveTime = 5f;
        fsm.idleState.inertiaMultiplier = 1f;
        fsm.idleState.minDistanceToSpinWheel = 10f;
        fsm.runningState.minTimeRunning = 2f;
        fsm.runningState.maxTimeRunning = 5f;
        fsm.slowingDown.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
        foreach (System.Reflection.FieldInfo field in typeof(SpinMinigameFsm).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(fsm, AudioClip.Create(field.Name, 1, 1, 44100, false));
        fsm.runningState.runningSound = fsm.slowingDown.slowingDownSound = AudioClip.Create("spinning", 1, 1, 44100, false);

        // The slices lie flat on the turning part, each a fill of the wheel turned to its place, its prize's icon out along it.
        Transform slices = Placed(Mark(fsm.spinTransform, "slices"));
        slices.localEulerAngles = new Vector3(90f, 0f, 0f);
        SpinController controller = slices.gameObject.AddComponent<SpinController>();
        fsm.spinController = controller;
        // Before the first round: the spin's button builds round 0.
        controller.actualRound = -1;
        controller.rewardGenerator = wheel.AddComponent<ChestRewardGenerator>();
        // A dead slice is drawn less after each retry of its round: half as often after two.
        controller.deadReductionChancesByRetry = AnimationCurve.Linear(0f, 1f, 2f, 0.5f);
        // The templates it copies are prefabs of their own: a slice, its glow, a separator.
        SpinPiece piece = controller.spinPieceTemplate = EngineLoop.CreatePrefab("SpinPiece").AddComponent<SpinPiece>();
        Art(piece);
        Unset(piece, "Glow");
        piece.prizeTypeImageContent.transform.SetParent(piece.pieceImage.transform);
        piece.prizeTypeImage.transform.SetParent(piece.prizeTypeImageContent.transform);
        piece.prizeTypeImage.transform.localPosition = new Vector3(0f, 1f, 0f);
        piece.minAngletoResize = 30f;
        controller.spinPieceGlowTemplate = EngineLoop.CreatePrefab("SpinPieceGlow").AddComponent<SpinPieceGlow>();
        Art(controller.spinPieceGlowTemplate);
        controller.separator = EngineLoop.CreatePrefab("separator");

        fsm.arrowController = Mark(wheel.transform, "arrow").gameObject.AddComponent<SpinArrowController>();
        Clips(fsm.arrowController.gameObject.AddComponent<Animation>(), "Spin_Arrow_Move", "Spin_Arrow_Move_Left");

        // The character: its animator presses the awning's button (ClickAwningButton) when told to; its tips in a dialog.
        GameObject character = Mark(spin, "SpinCharacter").gameObject;
        character.transform.localPosition = new Vector3(3f, 0f, -3f);
        character.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Carnival/Spin/SpinCharacter");
        SpinCharacterController talker = character.AddComponent<SpinCharacterController>();
        talker.dialogPivot = Mark(character.transform, "dialogPivot");
        talker.autoCloseTime = 5f;
        talker.dialogPrefab = EngineLoop.CreatePrefab("SpinDialog").AddComponent<Dialog>();
        Art(talker.dialogPrefab);
        Art(talker.dialogPrefab.backgroundParent.gameObject.AddComponent<CombatDialogContainer>());
        UI(talker.dialogPrefab);
    }

    /// <summary>A part where its parent stands (the copies of a template take its place under their own parent).</summary>
    static Transform Placed(Transform _part)
    {
        _part.localPosition = Vector3.zero;
        _part.localRotation = Quaternion.identity;
        _part.localScale = Vector3.one;
        return _part;
    }

    /// <summary>The clips an Animation holds, by name: blank, a second long.</summary>
    static void Clips(Animation _animation, params string[] _names)
    {
        foreach (string name in _names)
            _animation.AddClip(new AnimationClip { name = name, length = 1f }, name);
    }
}
