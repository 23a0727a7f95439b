/*
 * Drives one active skill's slot in the combat UI. It shows the skill icon and final cost, greys
 * its images out when the player's skill points fall short of that cost or the fighter is stunned
 * or dead, and lets the player select or deselect it by clicking. Initialize subscribes to the
 * fighter's kill and condition events, CombatManager's point, skill, mode and exit events, the
 * button click and a shared static selection event, and OnDisable removes those subscriptions.
 * Toggled is the usable state, set by RefreshSkillPoints, while selected is the player's choice;
 * whenever any other slot raises the static event, this slot clears its own selection silently.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillCombatInfo : MonoBehaviour
{
    public GameObject backgroundSelected;
    public Tween[] colorTweensWhenKilled;
    public bool conditionActive;
    public bool disabled;
    public Material disabledMaterial;
    public Image[] imagesToChangeToBlackAndWhite;
    public bool initialized;
    public GameObject keyBoardIcon;
    public Material originalMaterial;
    public RebornButton rebornButton;
    public bool selected;
    public AudioClip skillAvailableSound;
    public Image skillIcon;
    public Text skillPoints;
    public DamageCondition stunDamageCondition;
    public bool toggled;

    #region PROPERTIES

    public ActiveSkillSO Skill { get; private set; }
    public AbstractFighter Fighter { get; private set; }
    public List<FighterTypes> FighterTypes { get; private set; }

    #endregion

    #region METHODS

    private void Awake() 
    {
        FighterTypes = new List<FighterTypes>();

        // The first image's material is stored as the colour material that SetColor restores, so
        // the array must hold at least one image.
        originalMaterial = imagesToChangeToBlackAndWhite[0].material;

        keyBoardIcon.SetActive(false);

        // Holds one tween per image, at the same index, so StopAll can kill the flash started in
        // FighterKilled.
        colorTweensWhenKilled = new Tween[imagesToChangeToBlackAndWhite.Length];
    }

    private void OnDisable()
    {
        // When CombatManager is already gone, unsubscribing from it and from the static event is
        // skipped, but the button handler below is still removed.
        if (CombatManager.Instance != null)
        {
            if (Fighter != null)
            {
                Fighter.MyLifeModule.OnKill -= HandleOnKill;

                Fighter.OnConditionAdded -= HandleOnConditionAdded;
                Fighter.OnConditionRemoved -= HandleOnConditionRemoved;
            }

            CombatManager.Instance.skillPointsManagerPlayer.OnPointsModified -= HandleOnPointsModified;
            CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
            CombatManager.Instance.SkillsManager.OnSkillCancelled -= HandleOnSkillCancelled;
            CombatManager.Instance.OnAutoModeModified -= CombatManager_Instance_OnAutoModeModified;
            CombatManager.Instance.OnLastDeathState -= CombatManager_Instance_OnLastDeathState;
            CombatManager.Instance.OnExit -= CombatManager_Instance_OnExit;
            OnSkillStatusChanged -= HandleOnSkillStatusChanged;
        }

        rebornButton.OnClickEvent -= HandleOnClickEvent;
    }

	private void OnDestroy()
	{
		
	}

	public void Initialize(ActiveSkillSO _skill, AbstractFighter _fighter = null)
    {
        Skill = _skill;

        // This holds the fighter's level for the skill when the fighter has data, or 0 otherwise,
        // and it is what the tooltip receives.
        int cost = 0;

        if (_fighter != null)
        {
            Fighter = _fighter;

            RegisterType(Fighter.type);

            Fighter.MyLifeModule.OnKill += HandleOnKill;

            Fighter.OnConditionAdded += HandleOnConditionAdded;
            Fighter.OnConditionRemoved += HandleOnConditionRemoved;

            int cost1 = CombatManager.Instance.SkillsManager.GetSkillFinalCost(Fighter, _skill);
            skillPoints.text = cost1.ToString();

            skillIcon.sprite = Skill.spriteIcon;

            if (Fighter.HasData())
            {
                cost = Fighter.Data.GetSkillLevel(_skill.ID());
            }

            int currentSkillPoints = CombatManager.Instance.skillPointsManagerPlayer.SkillPoints;
            // Sets the starting usable state from the current points; because initialized is still
            // false here, Toggle plays no sound during setup.
            RefreshSkillPoints(currentSkillPoints);
        }
        else
        {
            skillIcon.sprite = Skill.spriteIcon;

            // A slot with no fighter hides its cost, and RefreshSkillPoints returns early for it,
            // so point changes never toggle it.
            skillPoints.gameObject.SetActive(false);
        }

        CombatManager.Instance.OnLastDeathState += CombatManager_Instance_OnLastDeathState;
        CombatManager.Instance.OnExit += CombatManager_Instance_OnExit;
        CombatManager.Instance.skillPointsManagerPlayer.OnPointsModified += HandleOnPointsModified;
        CombatManager.Instance.SkillsManager.OnSkillApplied += HandleOnSkillApplied;
        CombatManager.Instance.SkillsManager.OnSkillCancelled += HandleOnSkillCancelled;
        CombatManager.Instance.OnAutoModeModified += CombatManager_Instance_OnAutoModeModified;
        rebornButton.OnClickEvent += HandleOnClickEvent;
        OnSkillStatusChanged += HandleOnSkillStatusChanged;

        // Requires a SkillTooltipButton on the same GameObject.
        GetComponent<SkillTooltipButton>().Initialize(_skill, cost);

        initialized = true;
    }

    /// <summary>
    /// This overload sets neither Skill nor Fighter and subscribes to nothing; it only hides the
    /// cost's parent object and marks the slot initialized.
    /// </summary>
    public void Initialize(AbstractFighter _fighter)
    {
        skillPoints.transform.parent.gameObject.SetActive(false);

        initialized = true;
    }

    public void RegisterType(FighterTypes _type)
    {
        if (FighterTypes.Contains(_type) == false)
        {
            FighterTypes.Add(_type);
        }
    }

    private void HandleOnPointsModified(int _newQuantity, int _oldQuantity, bool _silently)
    {
        RefreshSkillPoints(_newQuantity);
    }

    private void HandleOnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _duplicated, bool _interrupted, bool _inmediate)
    {
        // Reacts only when the player executes this same skill; the cost is read again afterwards
        // because the final cost comes from SkillsManager and may change after use.
        if (_skill == Skill && _action.Executer.IsPlayer)
        {
            SetAsUnselected();
            UpdateSkillCosts(Skill);
        }
    }

    private void UpdateSkillCosts(SkillScriptableObject _skill)
    {
        int cost = CombatManager.Instance.SkillsManager.GetSkillFinalCost(Fighter, Skill);
        skillPoints.text = cost.ToString();
    }

    private void HandleOnSkillCancelled(SkillScriptableObject _skill, ActionController _action)
    {
        if (_skill == Skill && _action.Executer.IsPlayer)
            SetAsUnselected();
    }

    private void HandleOnClickEvent(GameObject _source)
    {
        // A usable slot flips its selection. Otherwise one error is shown, checked in this order:
        // stun, dead fighter, then lack of points. A stunned fighter with enough points is
        // untoggled by the stun handler, so it gets the stun message.
        if (toggled)
        {
            if (selected)
                SetAsUnselected();
            else
                SetAsSelected();
        }
        else if (conditionActive)
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("CANT_USE_SKILL_STUNED_ERROR"));
        }
        else if (Fighter != null && Fighter.IsDead())
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FIGHTER_DEAD_SKILL_ERROR"));
        }
        else
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NOT_ENOUGH_SKILL_POINTS_ERROR"));
        }
    }

    private void HandleOnKill(GameObject _who)
    {
        FighterKilled(true);
    }

    private void HandleOnSkillStatusChanged(SkillCombatInfo _skillInfo, SkillScriptableObject _activeSkill, bool _selected)
    {
        // The change can be a selection or a deselection. Passing silently stops this slot from
        // raising the event again, which would set the other slots off in turn.
        if(_skillInfo != this)
            SetAsUnselected(true);
    }

    private void HandleOnConditionAdded(ConditionController _condition, int _quantity)
    {
        if (_condition.damageModifierValuePair.damageCondition == stunDamageCondition)
        {
            conditionActive = true;

            // Becoming unusable comes first. Toggle(true) is then refused while conditionActive is
            // set, so later point changes cannot re-enable the slot during the stun.
            Toggle(false);

            if (selected)
                SetAsUnselected();
        }
    }

    private void HandleOnConditionRemoved(ConditionController _condition, int _quantity)
    {
        // The flag clears only when the quantity reaches 0. The current points are then passed as
        // both the new and old values, which rechecks usability against the cost.
        if (_condition.damageModifierValuePair.damageCondition == stunDamageCondition && _quantity == 0)
        {
            conditionActive = false;

            HandleOnPointsModified(CombatManager.Instance.skillPointsManagerPlayer.SkillPoints, CombatManager.Instance.skillPointsManagerPlayer.SkillPoints, false);
        }
    }

    private void CombatManager_Instance_OnAutoModeModified(bool _enabled)
    {
        if (_enabled && selected)
            SetAsUnselected();
    }

    private void CombatManager_Instance_OnLastDeathState(bool _gameOver, bool _surrender, bool _thereAreMoreRounds)
    {
        if (selected)
            SetAsUnselected();
    }

    private void CombatManager_Instance_OnExit(CombatManager.EXIT_REASON _reason)
    {
        // Setting the static event to null drops its subscribers for every slot, not just this
        // one.
        OnSkillStatusChanged = null;
    }
    
    private void Toggle(bool _toggle)
    {
        // Repeating the current state does nothing, so the sound plays only on a real change to
        // usable.
        if (toggled == _toggle)
            return;

        // Turning usable is refused while disabled or stunned; turning unusable is always allowed.
        if (_toggle && (disabled || conditionActive))
            return;

        toggled = _toggle;

        SetColor();

        if (_toggle && initialized)
            SoundManager.Instance.Play2DSound(skillAvailableSound, SoundManager.SoundMangerAudiomixers.UI);
    }

    private void SetColor()
    {
        Image[] array = imagesToChangeToBlackAndWhite;

		for (int i = 0; i < array.Length; i++)
		{
			Image image = array[i];
			// Unusable slots use disabledMaterial on every listed image; usable ones get back the
			// material read in Awake.
			if (!toggled)
				image.material = disabledMaterial;
			else
				image.material = originalMaterial;
		}
    }

    private void SetAsSelected()
    {
        selected = true;

        if (OnSkillStatusChanged != null)
            OnSkillStatusChanged(this, Skill, true);

        backgroundSelected.gameObject.SetActive(true);
    }

    private void SetAsUnselected(bool _silently = false)
    {
        selected = false;

        // The event is raised before the background is hidden; silent calls come from the static
        // event's own handler.
        if (OnSkillStatusChanged != null && _silently == false)
            OnSkillStatusChanged(this, Skill, false);

        backgroundSelected.gameObject.SetActive(false);
    }

    public bool CanExecute(AbstractFighter _fighter)
    {
        // Compares by reference with the bound fighter, so a generic slot matches only a null
        // fighter.
        return _fighter == Fighter;
    }

    public static event SkillClickedHandler OnSkillStatusChanged;
    public delegate void SkillClickedHandler(SkillCombatInfo _skillInfo, SkillScriptableObject _activeSkill, bool _selected);

    private void FighterKilled(bool _disable)
    {
        // Selection is cleared and disabled is set right away, so Toggle(true) is refused before
        // the flash ends.
        SetAsUnselected();

        disabled = _disable;

        int i = 0;

        while(i < imagesToChangeToBlackAndWhite.Length)
        {
            Image image = imagesToChangeToBlackAndWhite[i];

            // Each image tweens to red over 0.15 seconds and back once (two yoyo loops, 0.3
            // seconds in all), so it ends on its starting colour; the slot becomes unusable only
            // after that.
            colorTweensWhenKilled[i] = image.DOColor(Color.red, 0.15f).SetLoops(2, LoopType.Yoyo).OnComplete(() => { if (_disable) Toggle(false); });

            i = i + 1;
        }
    }

    public void StopAll()
    {
        int i = 0;
        while(i < colorTweensWhenKilled.Length)
        {
            Tween tweenColor = colorTweensWhenKilled[i];

            // Slots stay null until FighterKilled fills them. Kill with its default argument does
            // not complete the tween, so the pending Toggle(false) in OnComplete does not run.
            if (tweenColor != null)
                tweenColor.Kill();

            i = i + 1;
        }
    }

    public string GetId()
    {
        if (Fighter != null)
            return Fighter.GetFighterId() + "_" + Skill.ID();
        else
            return "Generic" + "_" + Skill.ID();
    }

    private void RefreshSkillPoints(int _newQuantity)
    {
        if (Fighter == null)
            return;

        int cost = CombatManager.Instance.SkillsManager.GetSkillFinalCost(Fighter, Skill);

        // For example, with a cost of 3, having 2 points makes the slot unusable and having 3
        // makes it usable, since equal points are enough.
        if (cost > _newQuantity)
            Toggle(false);
        else
            Toggle(true);
    }

    #endregion
}
