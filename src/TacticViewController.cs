using UnityEngine;
using System.Collections;

public partial class TacticViewController : MonoBehaviour
{
	public TacticViewStates currentState;
	public bool isInDefaultTime;
	public float colorChangeTimeEnable;
	public float colorChangeTimeDisable;
	public float enterTacticModeThreshold;
	public float preassureThresholdForSlowMo;
	public AnimationCurve preasureCurve;
	public float timeToDisableTacticView;

	public Color cacheColor;
	public iOSHapticFeedback hapticFeedback;
	public Material instanceMaterial;
	public Projector projector;
	public float targetProjectorAlpha;
	public GFF3DTouchController touchController;

	public enum TacticViewStates { ENABLED, DISABLED, MAINTAIN }

	private void Start()
	{
		var _projectorGameObject = GameObject.FindGameObjectWithTag("GridProjector");

#if !REBORN_DEV
		if(!IsSupported())
		{
			enabled = false;
			this.ChangeState(TacticViewStates.DISABLED);

			if(_projectorGameObject != null)
			{
				_projectorGameObject.SetActive(false);
			}

			return;
		}
#endif

		if(_projectorGameObject != null)
		{
			projector = _projectorGameObject.GetComponent<Projector>();
			instanceMaterial = new Material(projector.material);
			projector.material = instanceMaterial;
			cacheColor = instanceMaterial.color;
			cacheColor.a = 0;
			targetProjectorAlpha = 0f;
			projector.material.color = cacheColor;
		}

		else
		{
			Destroy(this);
			return;
		}

		touchController = FindObjectOfType<GFF3DTouchController>();

		if(touchController == null)
		{
			Destroy(this);
			return;
		}

		hapticFeedback = GetComponent<iOSHapticFeedback>();
		projector.gameObject.SetActive(false);
		enabled = false;
		CombatManager.Instance.Fsm.OnStateChange += this.CombatManager_Instance_Fsm_OnStateChange;	
		this.ChangeState(TacticViewStates.DISABLED);
	}

	private bool IsSupported()
	{
		var _isSupported = Input.touchPressureSupported;

		return _isSupported;
	}

	private void CombatManager_Instance_Fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
	{
		if(_newState == CombatManager.Instance.shwoingResultsState)
		{
			projector.gameObject.SetActive(false);
			enabled = false;
			this.ToggleSlowMotion(false, true);
		}

		else if(_newState == CombatManager.Instance.idleState)
		{
			enabled = true;
		}
	}

	private void Update()
	{
		if(GameFSM.Instance.IsTutorialActive())
		{
			return;
		}

		if(touchController.Pressure > 0.01f)
		{
			projector.gameObject.SetActive(true);
			var _alpha = this.preasureCurve.Evaluate(this.touchController.Pressure);

			if(_alpha > this.preassureThresholdForSlowMo)
			{
				if(this.isInDefaultTime)
				{
					this.ToggleSlowMotion(true);
				}

				this.isInDefaultTime = false;
			}

			else
			{
				this.ToggleSlowMotion(false);
			}

			if(this.currentState != TacticViewStates.ENABLED)
			{
				if(_alpha > this.enterTacticModeThreshold)
				{
					this.ChangeState(TacticViewStates.ENABLED);
				}
			}

			if(this.currentState == TacticViewStates.ENABLED || this.currentState == TacticViewStates.MAINTAIN)
			{
				this.targetProjectorAlpha = 1;
			}

			else
			{
				this.targetProjectorAlpha = _alpha;
			}

			this.ChangeProjectorAlpha(this.colorChangeTimeEnable);
		}

		else
		{
			if(this.currentState == TacticViewStates.ENABLED)
			{
				this.DeactivateTacticMode();
			}

			if(this.currentState != TacticViewStates.MAINTAIN)
			{
				this.targetProjectorAlpha = 0;
			}

			if(!this.isInDefaultTime)
			{
				this.ToggleSlowMotion(false);
				this.isInDefaultTime = true;
			}
		}

		if(this.projector.gameObject.activeInHierarchy)
		{
			this.ChangeProjectorAlpha(this.colorChangeTimeDisable);
		}

		var color = this.instanceMaterial.color;

		if(color.a < 0.01f)
		{
			this.projector.gameObject.SetActive(false);
		}
	}

	private void ChangeProjectorAlpha(float _time)
	{
		this.cacheColor.a = this.targetProjectorAlpha;
		instanceMaterial.color = Color.Lerp(instanceMaterial.color, cacheColor, Time.deltaTime * 1f/_time);
	}

	private void DeactivateTacticMode()
	{
		this.StopAllCoroutines();
		this.StartCoroutine(DeactivateTacticModeCoroutine());
	}

	private IEnumerator DeactivateTacticModeCoroutine()
	{
		this.ChangeState(TacticViewStates.MAINTAIN);

		var wait = new WaitForSeconds(this.timeToDisableTacticView);

		yield return wait;

		this.ChangeState(TacticViewStates.DISABLED);
	}

	private void ChangeState(TacticViewStates _stateToChange)
	{
#if !REBORN_DEV
		if(CombatManager.Instance.IsReplayAvailable)
		{
			return;
		}
#endif

		var previousState = this.currentState;

		this.currentState = _stateToChange;

		switch(_stateToChange)
		{
			case TacticViewStates.DISABLED:
				this.targetProjectorAlpha = 0;
				CombatManager.Instance.GetCombatHud().ToogleTacticView(false);
				break;

			case TacticViewStates.ENABLED:
				if(previousState == TacticViewStates.MAINTAIN)
				{
					this.StopAllCoroutines();
				}

				else
				{
					CombatManager.Instance.GetCombatHud().ToogleTacticView(true);
					Handheld.Vibrate();
				}

				break;
		
			case TacticViewStates.MAINTAIN:
				this.targetProjectorAlpha = 1;
				break;
		}
	}

	private void ToggleSlowMotion(bool _on, bool _ignoreState = false)
	{
#if !REBORN_DEV
		if(CombatManager.Instance.IsReplayAvailable)
		{
			return;
		}
#endif

		if(CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.combatState)
		{
			if(_on)
			{
				if(CombatManager.Instance.CombatTimeController.CurrentState != CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW)
				{
					CombatManager.Instance.CombatTimeController.ChangeToState(CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW);
				}
			}

			else
			{
				if(CombatManager.Instance.CombatTimeController.CurrentState == CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW)
				{
					CombatManager.Instance.CombatTimeController.Restore();
				}
			}
		}

		else
		{
			if(!_ignoreState)
			{
				return;
			}

			if(_on)
			{
				if(CombatManager.Instance.CombatTimeController.CurrentState != CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW)
				{
					CombatManager.Instance.CombatTimeController.ChangeToState(CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW);
				}
			}

			else
			{
				if(CombatManager.Instance.CombatTimeController.CurrentState == CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW)
				{
					CombatManager.Instance.CombatTimeController.Restore();
				}
			}
		}
	}
}
