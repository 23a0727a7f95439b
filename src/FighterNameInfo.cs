/*
 * Shows a fighter's class icon, name and power as a floating label, with the name background
 * tinted by side. Non-AI fighters take power from their stats and refresh it on every stat change.
 * AI fighters get an empty power text until the static all-enemies-initialized event fills in
 * their rounded mission power. When the combat FSM enters its combat state, the label hides and
 * stops listening. After each power update, the power label's parent Image is shown only while the
 * text is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class FighterNameInfo : MonoBehaviour
{
	public Image classIcon;
	public Color enemyColor;
	public Image nameBackground;
	public Text nameTxt;
	public Vector3 offset;
	public Color playerColor;
	public Text power;

	#region Class Properties
	/// <summary>
	/// Set only by Initialize; SetPower and the event handlers dereference it, so they rely on
	/// Initialize having run.
	/// </summary>
	public AbstractFighter Fighter { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
	#endregion Class Properties

	#region Public Functions
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(AbstractFighter _fighter)
	{
        Fighter = _fighter;

        Sprite classSprite = FighterManager.Instance.GetClassSprite(_fighter.type);
        classIcon.sprite = classSprite;

        nameTxt.text = _fighter.GetFighterName();
        nameTxt.ArabicFix();

        //Power text
        SetPower();

        // Each Initialize call adds a new widget; TransformVector turns the local offset into a
        // world-space vector using the fighter's rotation and scale but not its position.
        FighterFloatingWidget widget = gameObject.AddComponent<FighterFloatingWidget>();

        widget.Init(_fighter, _fighter.MyTransform.TransformVector(offset));

        //Name color
        nameBackground.color = (!_fighter.IsPlayer) ? enemyColor : playerColor;

        // AI fighters skip this because their power comes once from mission power, not from stats.
        if (!_fighter.Data.isAI)
        {
            _fighter.MyStats.OnStatChanged += StatsChanged;
        }

        // If the object was inactive, this triggers OnEnable, which subscribes to the combat FSM.
        gameObject.SetActive(true);

        // A static event, removed in OnDestroy rather than OnDisable, so the handler stays while
        // the label is hidden.
        CombatManager.OnAllEnemiesInitialized += CombatManager_Instance_OnAllEnemiesInitialized;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void StatsChanged(FighterStats.StatEntry _statEntry, float _oldValue)
	{
		SetPower ();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetPower()
	{
		//Power
        if (power != null)
        {
            // The empty text lets RefreshIcons hide the power icon until mission power arrives.
            if (Fighter.Data.isAI) {
                power.text = string.Empty;
            }
            else
            {
                int realPower = Fighter.MyStats.GetPower(false);
                power.text = realPower.ToString();
            }
        }

		//Refresh power icon
		RefreshIcons ();
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
	{
		CombatManager.Instance.Fsm.OnStateChange += CombatManagerStateChange;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
	{
		// Instance can be null here, so unsubscribe only when it still exists.
		if (CombatManager.Instance != null) {
			CombatManager.Instance.Fsm.OnStateChange -= CombatManagerStateChange;
		}
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDestroy ()
	{
        CombatManager.OnAllEnemiesInitialized -= CombatManager_Instance_OnAllEnemiesInitialized;

        // Fighter is null if Initialize never ran; removing a handler that an AI fighter never
        // added does nothing.
        if (Fighter != null)
        {
            Fighter.MyStats.OnStatChanged -= StatsChanged;
        }
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CombatManagerStateChange (FSM.FSMState _oldState, FSM.FSMState _newState)
	{
		if (_newState == CombatManager.Instance.combatState) {
			//Disable the fighters names
			gameObject.SetActive(false);
			
			// SetActive(false) already ran OnDisable's removal; removing the handler twice does
			// nothing.
			CombatManager.Instance.Fsm.OnStateChange -= CombatManagerStateChange;
		}
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    void CombatManager_Instance_OnAllEnemiesInitialized (CombatManager _combatManager)
	{
		if (!Fighter.Data.isAI || power == null)
			return;
		
		// For example, a mission power of 1234.6 displays as "1235".
		power.text = Mathf.RoundToInt (Fighter.GetEnemyMissionPower ()).ToString ();
		
		//Refresh power icon
		RefreshIcons ();
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RefreshIcons()
    {
        if (power == null) return;

        Transform parentTrans = power.transform.parent;

        if (!parentTrans)
            return;

        Image img = parentTrans.GetComponent<Image> ();

        if (!img)
            return;

		// Example: an AI fighter before enemies are initialized has "" as its power text, so the
		// icon stays hidden.
		img.enabled = !string.IsNullOrEmpty (power.text);
	}
	#endregion Public Functions
}
