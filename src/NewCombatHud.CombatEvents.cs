/*
 * Drives the combat HUD from combat events. It switches battle speed between normal and double,
 * animates skill-point changes with floating labels, clears a fighter's marker and name info on
 * death, and draws skill, passive and condition feedback. Start, replay and end setup calls attach
 * and detach the kill and condition handlers on each fighter. Markers live in worldMarkersPool
 * keyed by fighter: they are built at combat start and read through GetFighterMarker. Panel
 * toggles, AR mode switching and a grid raycast for mouse placement complete the HUD controls.
 */
using System.Collections.Generic;
using UnityEngine;
using static FSM;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// All the UI for combat. Handles skabilities, effects, damages, gff, recording.
/// </summary>
public partial class NewCombatHud : MonoBehaviour
{

    #region Speed
    // para cambiar la velocidad del combate
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SpeedButtonClicked(GameObject _source)
    {
        // The state is read once and only NORMAL and X2 are handled, so a click in any other time
        // state changes nothing.
        var combatTimeController = CombatManager.Instance.CombatTimeController;
        var currentState = combatTimeController.GetCurrentState();

        if (currentState == CombatTimeController.CombatTimeControllerStates.NORMAL)
        {
            CombatManager.Instance.CombatTimeController.ChangeToState(CombatTimeController.CombatTimeControllerStates.X2);
            // The flag is set on every switch to double speed and never cleared here, so the stats
            // only record that double speed was used at some point.
            CombatManager.Instance.Stats.speedModeUsed = true;
            speedButtonToggle.ToggleOn();
        }
        else if (currentState == CombatTimeController.CombatTimeControllerStates.X2)
        {
            CombatManager.Instance.CombatTimeController.ChangeToState(CombatTimeController.CombatTimeControllerStates.NORMAL);
            speedButtonToggle.ToggleOff();
        }
    }
    #endregion

    #region SkillPoints
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandleOnPointsModified(int _new, int _old, bool _silently)
    {
        // The counter text is updated even when silent; the silent flag only skips the pulse and
        // the floating label.
        skillPointsText.text = _new.ToString();

        if (_silently)
            return;

        // Killing the tweens on the transform stops a running pulse, so a new one never starts
        // from a mid-pulse scale. Each pulse grows to 1.2 over 0.2 s and yoyos back, 0.4 s in all.
        DOTween.Kill(skillPointsParent.transform);
        skillPointsParent.transform.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo);

        if (_new > _old)
        {
            // For example old 3 and new 5 give a label reading "+2".
            int addedPoints = _new - _old;
            Text newText = Instantiate(skillPointsText);
            newText.transform.SetParent(skillPointsText.transform.parent, false);
            newText.text = string.Format("+{0}", addedPoints);
            newText.color = skillPointsAddedColor;

            Sequence sequence = DOTween.Sequence();
            sequence.SetAutoKill(false);
            float duration = 1;
            // Over one second the label rises 75 units and shrinks from double size to its cloned
            // scale. Its fade starts at 0.5 s and lasts 0.5 s, so it is fully transparent when the
            // sequence ends and the clone is destroyed.
            sequence.Append(newText.transform.DOLocalMoveY(newText.transform.localPosition.y + 75, duration).SetEase(Ease.OutExpo));
            sequence.Join(newText.DOFade(0, duration / 2).SetEase(Ease.InExpo).SetDelay(duration / 2));
            sequence.Join(newText.transform.DOScale(2, duration).From());
            sequence.Play();
            sequence.OnComplete(() => { Destroy(newText.gameObject); });
        }
        else if (_new < _old)
        {
            Text newText = Instantiate(skillPointsText);
            newText.transform.SetParent(skillPointsText.transform.parent, false);
            // The difference is negative here, so the sign comes from the number itself: old 5 and
            // new 2 give "-3".
            newText.text = string.Format("{0}", _new - _old);
            newText.color = skillPointsRemovedColor;

            Sequence sequence = DOTween.Sequence();
            float duration = 1;
            // Passing true completes any running colour flash first. A completed two-loop yoyo
            // ends on the starting colour, so flashes in quick succession do not leave the text
            // tinted.
            DOTween.Kill(skillPointsText, true);
            skillPointsText.DOColor(skillPointsRemovedColor, 0.2f).SetLoops(2, LoopType.Yoyo);
            // Removed points rise only 50 units and fade over the full second, with no scale
            // effect.
            sequence.Append(newText.transform.DOLocalMoveY(newText.transform.localPosition.y + 50, duration).SetEase(Ease.OutExpo));
            sequence.Join(newText.DOFade(0, duration).SetEase(Ease.OutExpo));
            sequence.Play();
            sequence.OnComplete(() => { Destroy(newText.gameObject); });
        }
    }
    #endregion

    #region kill_fighter
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandleFighterKilled(GameObject _who)
    {
        AbstractFighter fighter = _who.GetComponent<AbstractFighter>();
        var marker = GetFighterMarker(fighter);
        // The feedback group is removed whether or not the fighter still has a marker.
        RemoveUiSkillsFeedbackGroup(fighter);

        //Se oculta el marker
        if (marker != null)
        {
            marker.ToggleOff();
            marker.ToggleLifeBar(false);

            //Se limpia el resto
            RemoveMarker(fighter);
        }

        //Se borra la info del personaje
        if (fighterNameInfoPool.ContainsKey(fighter))
        {
            // The entry may hold a null reference, but the key is removed in every case so the
            // dead fighter does not stay in the pool.
            if (fighterNameInfoPool[fighter] != null)
            {
                Destroy(fighterNameInfoPool[fighter].gameObject);
            }
            fighterNameInfoPool.Remove(fighter);
        }
    }
    #endregion

    #region skillApplied
    /// <summary>
    /// ACCIONES CUANDO SE APLICA UNA SKILL
    ///     >Skill_FX
    ///     >Icono explicativo
    ///     >Lleva a las funciones que se encargan de hacer los feedbacks de texto flotante según la skill
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandleOnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _duplicated, bool _interrupted, bool _inmediate)
    {
        // Duplicated applications, and skills without UI feedback, fall through to the icon branch
        // instead of creating numeric feedback.
        if (_skill.requireSkillUiFeedback && !_duplicated)
        {
            // The readable effect must be text that float.Parse accepts as a number.
            float skillValue = float.Parse(_action.GetReadableEffect(true));

            var uiFeedback = CreateSkillUiFeedback(_skill, _action.Target, _action.Executer, skillValue, true, false);
            if (uiFeedback != null)
            {
                // Each refresh reads the effect again and always redraws it as a positive,
                // non-percentage value.
                _action.OnRefresh += (_, __) => uiFeedback.Refresh(float.Parse(_action.GetReadableEffect(true)), true, false);
            }
        }
        else
        {
            // The icon appears over the executer only when it differs from the target. For
            // example, an ally skill with area 0 cast on another ally shows the icon; the same
            // skill cast on oneself does not.
            bool oneEnemyToMany = _action.Executer != _action.Target && _skill.skillTarget == SkillTarget.ENEMY;
            bool alliesToExecuter = _action.Executer != _action.Target && _skill.skillTarget == SkillTarget.SOME_ALLY && _skill.GetArea(0) <= 0;
            bool showFeedback = oneEnemyToMany || alliesToExecuter;

            if (showFeedback)
            {
                GFFLabelManager.Instance.ShowIcon(_action.Executer.transform, _skill.spriteIcon);
            }
        }

        // The line is drawn for enemy and single-ally skills whichever branch ran above; the last
        // argument picks the ally style.
        if (_skill.skillTarget == SkillTarget.SOME_ALLY || _skill.skillTarget == SkillTarget.ENEMY)
        {
            CreateLineFeedback(_skill, _action.Target, _action.Executer, _skill.skillTarget == SkillTarget.SOME_ALLY);
        }
    }

    #region Pasivas
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandleOnPassiveSkillApplied(PassiveSkillSO _skill, PassiveActionController _action, AbstractFighter _executer, AbstractFighter _target, bool _positive, string readableEffect)
    {
        // Silent passives get no UI at all, not even a line or icon.
        if (!_skill.silently && _skill.requireSkillUiFeedback)
        {
            string effect = _action.GetReadableEffect(_positive);
            float valueOrProb = float.Parse(effect);
            // Any value below 1 counts as a percentage, including 0 and negatives. So 0.25 is
            // drawn as a percentage and 3 as a flat value.
            bool isPercentage = valueOrProb < 1;
            SkillUiFeedback uiFeedback = CreateSkillUiFeedback(_skill, _action.Target, _action.Executer, valueOrProb, _positive, isPercentage);

            // The action receives the created feedback even when it is null.
            _action.SetUIFeedback(uiFeedback);
            if (uiFeedback != null)
            {
                // When the action finishes, the feedback shows the final effect on the side the skill
                // was applied with. Refreshes always redraw it as positive.
                _action.OnActionFinishes += (action) => uiFeedback.Refresh(float.Parse(_action.GetReadableEffect(_positive)), _positive, isPercentage);
                _action.OnRefresh += (_, __) => uiFeedback.Refresh(float.Parse(_action.GetReadableEffect(true)), true, isPercentage);
            }
        }
    }
    #endregion
    #endregion

    #region conditions
    /// <summary>
    /// ACCIONES CUANDO SE APLICA UNA CONDICIÓN
    ///     >Crea el feedback de UI de la condición y lo mantiene actualizado
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Fighter_OnConditionAdded(ConditionController _condition, int _quantity)
    {
        // The condition's feedback starts from its current time, drawn as positive.
        var uiFeedback = CreateDamageConditionUiFeedback(_condition, _condition.GetTime(), true);
        if (uiFeedback != null)
        {
            // Each update redraws the remaining time read from the condition passed to the event.
            _condition.OnUpdated += (condition, __) => uiFeedback.Refresh(condition.GetTime(), true, false);
            // SendMessage calls methods named OnDestroy on the feedback's components by name; it
            // does not destroy the GameObject itself.
            _condition.OnRemoved += (_) => uiFeedback.SendMessage("OnDestroy");
        }
    }
    #endregion

    #region HandleExitCombat
    /// <summary>
    /// ESTADO VACIÓ AL SALIR DEL COMBATE
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandleOnCombatExit(CombatManager.EXIT_REASON _reason)
    {
        // The exit reason is ignored, so every exit empties the HUD state machine the same way.
        Fsm.ChangeState(emptyState);
    }
    #endregion

    //=========== Funciones extras ===========

    #region Resources
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandleOnResourcesModified(ResourceTypes resource, int oldQuantity, int newQuantity, Transform source)
    {
        // Only hard-coin changes reach the display; the old quantity and the source are not used.
        if (resource != ResourceTypes.HARD_COIN)
            return;

        UpdateHardCoins(newQuantity);
    }

    #endregion

    #region combat_start
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SetupFightersUIWhenCombatStarts()
    {
        CreateSkillCombatInfoCopies();
        CreateMarkersPoolWhenCombatStart(CombatManager.Instance.GetFighters());

        var fighters = CombatManager.Instance.GetFighters();
        foreach (var f in fighters)
        {
            // Each kill subscription is undone in SetupFightersUIWhenCombatEnds. Running this
            // setup twice without the end step would make HandleFighterKilled run twice per death.
            f.MyLifeModule.OnKill += HandleFighterKilled;
            CreateSkillsUiFeedbackGroup(f, true);
        }

        // This shows the combat panel and the skill-point counter.
        ToggleCombatPanel(true, true);

        foreach (var pair in skillsUiFeedbackGroups)
        {
            // The offset is read into a local, changed and assigned back so the new height lands
            // on the group itself. Every group in the dictionary is moved, including any made
            // before this call.
            var offset = pair.Value.offset;
            offset.y = SKILLS_UI_FEEDBACK_GROUP_Y_OFFSET_COMBAT;
            pair.Value.offset = offset;
        }

        var allFighters = CombatManager.Instance.GetFighters();
        foreach (var actor in allFighters)
        {
            // Condition feedback is hooked per fighter here and unhooked at combat end.
            actor.OnConditionAdded += Fighter_OnConditionAdded;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SetupFightersUIWhenCombatEnds()
    {
        var fighters = CombatManager.Instance.GetFighters();
        foreach (var fighter in fighters)
        {
            fighter.MyLifeModule.OnKill -= HandleFighterKilled;
        }
        // Skill info copies are stopped and hidden, not destroyed.
        for (int i = 0; i < fighterSkillInfoCopies.Count; i++)
        {
            fighterSkillInfoCopies[i].StopAll();
            fighterSkillInfoCopies[i].gameObject.SetActive(false);
        }

        var allFighters = CombatManager.Instance.GetFighters();
        foreach (var actor in allFighters)
        {
            // Null fighters are skipped here, unlike in the kill-handler loop above.
            if (actor == null)
                continue;
            actor.OnConditionAdded -= Fighter_OnConditionAdded;
        }
    }

    /// <summary>
    /// Si se está loopeando, tiene que recrear los iconos de los efectos
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SetupFightersUIWhenCombatStartsForReplay()
    {
        // Replay setup rebuilds markers, kill handlers and feedback groups only. It does not
        // create skill info copies, show the combat panel or hook condition events.
        CreateMarkersPoolWhenCombatStart(CombatManager.Instance.GetFighters());

        var fighters = CombatManager.Instance.GetFighters();
        foreach (var fighter in fighters)
        {
            fighter.MyLifeModule.OnKill += HandleFighterKilled;
            CreateSkillsUiFeedbackGroup(fighter, true);
        } 
        
        // Manejamos el posicionamiento del UI
        foreach (var pair in skillsUiFeedbackGroups)
        {
            var offset = pair.Value.offset;
            offset.y = SKILLS_UI_FEEDBACK_GROUP_Y_OFFSET_COMBAT;
            pair.Value.offset = offset;
        }
    }

    #endregion

    #region GetFighterMarker
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public FighterWorldMarker GetFighterMarker(AbstractFighter _who, bool createIfDontExist = false)
    {
        // A missing key and a stored null are both treated as no marker.
        FighterWorldMarker _result = (worldMarkersPool.ContainsKey(_who)) ? worldMarkersPool[_who] : null;
        if (_result == null)
        {
            if (createIfDontExist)
            {
                // A marker is only created on request; by default an unknown fighter returns null.
                _result = CreateOrInitializeMarker(_who, true, false);
            }
        }
        return _result;
    }
    #endregion

    #region ToggleCombatPanel
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ToggleCombatPanel(bool _toggle, bool _animation = false)
    {
        combatPanel.SetActive(_toggle);
        // The record and AR buttons are hidden whatever the toggle is, so showing the panel never
        // brings them back.
        placeFightersState.recordCombatButton.gameObject.SetActive(false);
        placeFightersState.arButton.gameObject.SetActive(false);
        skillPointsParent.gameObject.SetActive(_toggle);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DisableAll()
    {
        surrenderButton.gameObject.SetActive(false);
        ToggleCombatPanel(false);
        fightersInfoPanel.SetActive(false);
        multiplayerState.multiplayerParent.SetActive(false);
        hardCoinsBar.gameObject.SetActive(false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ToggleARMode(bool _toggle)
    {
        // Entering AR always empties the HUD state machine.
        if (_toggle)
        {
            Fsm.ChangeState(emptyState);
            return;
        }
        
        // Leaving AR reads the combat manager's own state machine. The HUD moves to fighter
        // placement only while combat is idle; otherwise its state is left as is.
        FSM.FSMState currentState = CombatManager.Instance.Fsm.GetCurrentState();
        if (currentState == CombatManager.Instance.idleState)
        {
            Fsm.ChangeState(placeFightersState);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool RaycastGrid(out Vector3 _hitPosition)
    {
        bool _result = false;
        _hitPosition = Vector3.zero;

        // The ray runs from the render-texture camera through the mouse position, up to 100 units,
        // and only hits the Floor layer.
        Ray ray = ScreenResolutionChanger.RtCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit _hit;
        if (Physics.Raycast(ray, out _hit, 100, 1 << LayerMask.NameToLayer("Floor")) )
        {
            // The hit object must also be named "Grid"; any other floor hit returns false with a
            // zero position.
            if (_hit.transform.name == "Grid")
            {
                _result = true;
                _hitPosition = _hit.point;
            }
        }

        return _result;
    }
    #endregion

    #region informativo_de_personajes
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CreateMarkersPoolWhenCombatStart(AbstractFighter[] _allFighters)
    {
        // Every fighter gets a marker created or initialized, so GetFighterMarker can find each
        // one during combat.
        for (int i = 0; i < _allFighters.Length; i++)
        {
            AbstractFighter _fighter = _allFighters[i];
            CreateOrInitializeMarker(_fighter, false, true);
        }
    }
    #endregion
}
