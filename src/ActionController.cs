/*
 * Manages a combat action that runs on a fighter. A serializable description loads a prefab, which
 * is cloned, parented under the target (or under the executer when there is no target) and
 * initialized with a level, an executer, a target and a position. Starting the action plays a
 * sound, raises OnActionStarts and subscribes to the combat manager's fighter-removed event. Once
 * hasFinished is true, Update calls RemoveAction, which normally runs the end callback and
 * OnActionFinishes, unsubscribes and destroys the object. Subclasses override the virtual hooks
 * for effects, AI weighting and interruption.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public partial class ActionController : MonoBehaviour {

	public static readonly int DEFAULT_ANIM_INDEX = 4;
	[Serializable]
	public partial class SerializableAction
	{
		/// <summary>
		/// Prefers the directly referenced controller and only falls back to loading by Resources
		/// path; an empty path yields null.
		/// </summary>
		public ActionController LoadAction()
		{
			if (actionController != null) {
				return actionController;
			}

			if (string.IsNullOrEmpty (actionControllerResourcesPath)) {
				return null;
			}

			return Resources.Load<ActionController> (actionControllerResourcesPath);
		}
	}

	public delegate void ActionControllerEventHandler(ActionController action);

	public event ActionControllerEventHandler OnActionFinishes;
	public event ActionControllerEventHandler OnActionStarts;

	public event Action<ActionController,bool> OnRefresh;

	public AbstractFighter Target {get; protected set;}
	public AbstractFighter Executer { get; protected set;}
	public Vector3 TargetPosition{get; protected set;}
	public bool AlreadyStarted{get; protected set;}
	public SerializableAction Action{get; private set;}
	public int Level{get; private set;}
	public bool Interrupted{get; private set;}

	public static T CreateNewActionController<T>(SerializableAction _action, int actionLevel, AbstractFighter _executer, AbstractFighter _target, Vector3 _positon = new Vector3(), Hashtable _context = null) where T : ActionController{
				
		// The cast to T throws InvalidCastException if the loaded prefab is a different controller
		// type.
		T loadedActionController = (T)_action.LoadAction ();
				
				T action = Instantiate <T>(loadedActionController);
		Transform parent;
		// The clone follows whoever the action affects, so it moves with that fighter's transform.
		if (_target != null) {
			parent = _target.transform;			
		} else {
			parent = _executer.transform;	
		}
		action.transform.SetParent (parent);
		action.transform.localPosition = Vector3.zero;
		// Context is assigned before InitializeAction so that overrides can already read entries
		// through GetContextEntry.
		action.context = _context;
				
				action.InitializeAction (_action, actionLevel, _executer, _target,_positon);
				
				return action;
				
				
	}

	public virtual void InitializeAction(SerializableAction _action, int level, AbstractFighter _executer,AbstractFighter _target,Vector3 _targetPosition = new Vector3())
	{
		Executer = _executer;
		// A null target makes the action self-targeted, which ApplyToMyself then reports as true.
		Target = _target == null ? Executer : _target;
		TargetPosition = _targetPosition;
		Action = _action;
		Level = level;
	}

	protected virtual void Update()
	{
				if (HasFinished()) {
						RemoveAction ();
		}
	}

	/// <summary>
	/// Passing _manual as true skips both the end callback and OnActionFinishes, so listeners are
	/// not told the action completed. The callback is nulled after it runs so it fires at most
	/// once.
	/// </summary>
	protected virtual void RemoveAction(bool _manual = false, bool _destroyAuto = true)
	{
		if (!_manual) {
			if(endCallback != null)
			{
				endCallback();
				endCallback = null;
			}

			if (OnActionFinishes != null) {
				OnActionFinishes (this);
			}
		}

		if (_destroyAuto) {
			// The handler is unsubscribed before destroying, so the singleton manager does not
			// keep a handler on a destroyed object.
			CombatManager.Instance.OnFighterRemoved -= CombatManager_Instance_OnFighterRemoved;
			Destroy(gameObject);
		}
	}


	public virtual void StartExecutingAction(Action _callback = null)
	{
		// Repeated starts are no-ops, so the sound, the start event and the subscription happen
		// only once per action.
		if (AlreadyStarted) {
						return;
				}
		AlreadyStarted = true;
		endCallback = _callback;
		SoundManager.Instance.Play2DSound (actionSound, SoundManager.SoundMangerAudiomixers.ACTIONS);
		if (OnActionStarts != null) {
			OnActionStarts (this);
				
		}

		CombatManager.Instance.OnFighterRemoved += CombatManager_Instance_OnFighterRemoved;


	}

	protected virtual void Interrupt()
	{
		Interrupted = true;
		if (!string.IsNullOrEmpty (triggerName)) {
				Executer.MyAnimator.ResetTrigger (triggerName);
		}
		hasFinished = true;
	}

	public void CancelAction()
	{
		// EndAction must run before Interrupt: Interrupt sets hasFinished, and EndAction would
		// then return early without incrementing the replay tick. The next Update removes the
		// action.
		EndAction ();
		Interrupt ();
	}

	public void  ClearCallback()
	{
		endCallback = null;
	}

	protected virtual void PlayActionAnim(bool _playDefault = false)
	{
		if (_playDefault) {
			Executer.MyAnimator.SetInteger (animationSelectorParameter, DEFAULT_ANIM_INDEX);
		} else {
			Executer.MyAnimator.SetInteger (animationSelectorParameter, animationSelectionIndex);
		}
		Executer.MyAnimator.SetTrigger (triggerName);
		// Also pushes the executer's current idle index so the animator has the right idle to
		// return to after the triggered animation.
		int idleIndex = (int)Executer.GetIdleAnimation (true);
		Executer.MyAnimator.SetInteger (Executer.animationSelectionIdleParamater, idleIndex);
	}

	protected virtual void Refresh(bool _positiveChange = true)
	{
		if (OnRefresh != null) {
			OnRefresh(this, _positiveChange);
		}
	}



	/// <summary>
	/// These handlers unsubscribe themselves before starting, so each acts as a one-shot trigger.
	/// </summary>
	private ActionController HandleOnReadyToExecuteSkill(AbstractFighter _who)
	{
		Executer.OnReadyToExecuteSkill -= HandleOnReadyToExecuteSkill;
		StartExecutingAction ();
		return this;
	}
	
	private void HandleOnAttackReceived(AbstractFighter _fighter, AttackTypes _attackType, float _damage){
				Target.OnAttackReceived -= HandleOnAttackReceived;
				StartExecutingAction ();
	}
	
	private AbstractFighter.AttackResult HandleOnAttackReceivedInEnemies(AbstractFighter.AttackResult _attackResult){
				Executer.OnAttack -= HandleOnAttackReceivedInEnemies;
				StartExecutingAction ();
				return _attackResult;
	}

	private void CombatManager_Instance_OnFighterRemoved (AbstractFighter _fighter, bool _isPlayer)
	{
		// Only removal of this action's target matters. The action is ended and then removed
		// manually, so it is destroyed without the end callback or OnActionFinishes.
		if(_fighter.GetFighterId() == Target.GetFighterId())
		{
			EndAction();
			RemoveAction(true);
		}
	}

	protected virtual void EndAction()
	{
		if (hasFinished) {
			return;
		}
		// The flag is set before the destroyed-object check, so a destroyed controller still
		// counts as finished but does not touch the replay manager.
		hasFinished = true;
		if (!this) {
			return;
				}
		string actionLogName = null;
		CombatManager.Instance.ReplayManager.IncrementTickCount (actionLogName);
	}
	
	public bool HasFinished()
	{
		return hasFinished;
	}
	
	public bool ApplyToMyself()
	{
		return Target == Executer ;
	}
	
	public void HackTargetPosition(Vector3 _newPosition)
	{
		TargetPosition = _newPosition;
	}
	

	
	public virtual string GetReadableEffect(bool _positive)
	{
		string readableText = string.Empty;
		
		return readableText;
	}
	
	public virtual void MergeWith(ActionController _action)
	{
		Executer = _action.Executer;
		Target = _action.Target;
	}
	
	public virtual string DoErrorsCheckBeforeApply()
	{
		return null;
	}
	
	public virtual int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
	{
		return 0;
	}


	public virtual Vector3 GetAISkillPositionForFloorSkills(AbstractFighter executer, AbstractFighter target, AbstractFighter triggerTarget, ActiveSkillSO skill, SkillAIEvaluationTrigger trigger, out string error)
		        {
				if(skill.skillTarget == SkillTarget.FLOOR)
				{
						
				}
				error = null;
				return Vector3.zero;
	}

	public virtual bool CanBeInterrupted()
	{
		return false;
	}

	public virtual bool ShouldInterrupt()
	{
		return false;
	}
	   
	public T GetContextEntry<T>(string _key)
	{
		// A missing key returns default(T), while a stored value of another type throws on the
		// cast.
		if(context.ContainsKey(_key))
		{
			return (T)context [_key];
		}
		return default(T);
	}



	protected static void TryPlayAnimHelper(ActionController _actionController, bool _playDefaultAnim = false)
	{
		AbstractFighter fighter = _actionController.Executer;
		// && binds tighter than ||, so the animation plays when the fighter is idle and it is not
		// the fighter's turn, or whenever its state machine is in executeManualAction.
		bool shouldPlayAnim = fighter.IsIdle () && !fighter.IsMyTurn () || fighter.Fsm.GetCurrentState () == fighter.executeManualAction;
		if (shouldPlayAnim) {
			_actionController.PlayActionAnim(_playDefaultAnim);
		}
	}
}
