using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The chest a won match's random rewards come in: the camera's pose and look over it, the place it drops on, the
    /// chest itself (touched to open), and the HUD's window with its rewards and claim button.
    /// </summary>
    static void ArenaChest(Transform _scene, CombatManager _combat, CombatDebugCamera _camera, NewCombatHud _hud)
    {
        Vector3 chest = new Vector3(0f, 0f, -3f);
        CombatDebugCamera.ShowingChestState view = _camera.showingChestState;
        view.animationTime = 1f;
        view.chestCameraPositionAnchorTag = Anchor(_scene, "ChestCameraPosition", chest + new Vector3(0f, 4f, -5f));
        view.chestCameraLookAtAnchorTag = Anchor(_scene, "ChestCameraLookAt", chest);
        _combat.chestState.chestPositionAnchorTag = Anchor(_scene, "ChestPosition", chest);
        _combat.chestState.chestPrefab = ChestCopy("CombatChest", true, false);
        // The window makes its rewards' list from the chests' rewards window as it wakes.
        Unset(_hud.chestRewardsWindow, "chestRewardsWindowInstance");
        Unset(_hud.chestRewardsWindow, "chestRewardsWindowPrefab");
        _hud.chestRewardsWindow.chestRewardsWindowPrefab = ChestRewardsWindowPrefab();
    }

    /// <summary>
    /// A copy of the chests' prefab (kept in an inactive prefab, made once): one that opens as it is touched (else its
    /// script opens it), one on the map (openable at once; else once it has dropped).
    /// </summary>
    static ChestController ChestCopy(string _name, bool _opensAsTouched, bool _onTheMap)
    {
        if (Resources.Load("Chests/" + _name) == null)
        {
            ChestController chests = Resources.Load<ChestController>("Chests/Chest");
            chests.GetComponentInChildren<Animator>(true).runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Chests/ChestAnimator");
            GameObject holder = EngineLoop.CreatePrefab(_name);
            holder.SetActive(false);
            ChestController copy = Object.Instantiate(chests, holder.transform);
            copy.name = chests.name;
            copy.openAutomatically = _opensAsTouched;
            copy.worldMapMode = _onTheMap;
            Resources.Add("Chests/" + _name, copy.gameObject);
        }
        return Resources.Load<ChestController>("Chests/" + _name);
    }

    /// <summary>A place of the scene that the game finds by its tag, the same as its name.</summary>
    static string Anchor(Transform _scene, string _tag, Vector3 _position)
    {
        GameObject anchor = Root(_scene, _tag);
        anchor.tag = _tag;
        anchor.transform.position = _position;
        return _tag;
    }

    /// <summary>
    /// The HUD's parts that belong to one state stand in the panel that state shows (the replay's start button, the
    /// multiplayer fight's next buttons); the auto and speed buttons show their state, a text for on and for off.
    /// </summary>
    static void ArenaStateParts(NewCombatHud _hud)
    {
        _hud.replayIdleState.startReplay.transform.SetParent(_hud.replayIdleState.replayPanel.transform);
        _hud.multiplayerState.nextButton.transform.SetParent(_hud.multiplayerState.multiplayerParent.transform);
        _hud.multiplayerState.nextButtonLimitReached.transform.SetParent(_hud.multiplayerState.multiplayerParent.transform);
        ToggleLabels(_hud.combatState.combatToggleForAutoButton, _hud.autoButton, "_AUTO");
        ToggleLabels(_hud.speedButtonToggle, _hud.speedButton, "_SPEED");
    }

    static void ToggleLabels(CombatToggle _toggle, RebornButton _button, string _key)
    {
        _toggle.transform.SetParent(_button.transform);
        Label(_toggle.toggleOn, _key + "_ON");
        Label(_toggle.toggleOff, _key + "_OFF");
    }
}
