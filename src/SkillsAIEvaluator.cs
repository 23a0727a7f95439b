using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

public partial class SkillsAIEvaluator : MonoBehaviour {
    public bool debugLog;
    public bool logInCombatLoggerToo;
    private float difficulty;
    private string seedID;
    private SkillPointsManager skillPointsManager;
    private SkillsManager skillsManager;


	public static readonly string SEED_ID_FOR_ATTACKER = "SkillsAIEvaluatorAttacker";
	public static readonly string SEED_ID_FOR_DEFENDER = "SkillsAIEvaluatorDefender";
	public static readonly float MAX_EVALUATION_WEIGHT = 2f;
	
	private class SkillApplyInfo{
		public ActiveSkillSO activeSkill;
		public AbstractFighter executer;
		public AbstractFighter target;
		public Vector3 position;
		public int cost;
		public float weight;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override string ToString ()
		{
			return string.Format ("[SkillApplyInfo] {0} Executer:{1} Target:{2} Cost:{3} Weight:{4}",activeSkill.name,executer.name,target.name,cost,weight);
		}

	}

	public bool Initialized{ [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }
	public bool IsPlayer{ [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(float _difficulty,bool _isPlayer){
		IsPlayer = _isPlayer;
		difficulty = _difficulty;
		seedID = IsPlayer ? SEED_ID_FOR_ATTACKER : SEED_ID_FOR_DEFENDER;

		if (IsPlayer) {
			skillPointsManager = CombatManager.Instance.skillPointsManagerPlayer;
		} else {
			skillPointsManager = CombatManager.Instance.skillPointsManagerEnemy;
		}

		debugLog = (DeveloperMenu.DeveloperMenuEnabled || UnityEngine.Application.isEditor) && debugLog;
		logInCombatLoggerToo = debugLog && logInCombatLoggerToo;
		Initialized = difficulty != 0;
		this.enabled = Initialized;
		skillsManager = CombatManager.Instance.SkillsManager;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsEnabled(){
		return enabled && Initialized;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Stop(){
		this.enabled = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Resume(float _newDifficulty){
		this.enabled = true;
		if (!Initialized) {
			Initialize (_newDifficulty, IsPlayer);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool SkillsEvaluation(SkillAIEvaluationTrigger _trigger,AbstractFighter _triggerTarget = null){
		bool ret = false;
		#if ENABLE_DEBUG_LOG
		string playerString = IsPlayer ? "Player" : "Enemy";
		Log ("SkillAIEvaluation TRIGGER:" + _trigger.ToString () + "\nPLAYER:" + playerString + " DIFICULTY:" + difficulty, true);
		#endif
		if (!Initialized || !enabled) {
			return ret;
		}
		float randomValue = CombatRandom.Range (seedID, 0f, 1f, "SkillsEvaluation: " + _trigger + " IsPlayer: " + IsPlayer);
		if (difficulty < randomValue) {
			return ret;
		}

		AbstractFighter[] listOfFighters = CombatManager.Instance.GetFighters (IsPlayer);
		List<SkillApplyInfo> validActions = new List<SkillApplyInfo>();
		//poner aqui los fighters que no puedan hacer aciones
		foreach(AbstractFighter f in listOfFighters){
			if(f.IsDead()){
				continue;
			}
			if (f.IsExecutingASkill ()) {
				continue;
			}
			if (f.IsConditionActive (DamageTypes.STUN)) {
				continue;
			}


			var skillsToUse = f.activeSkills;
			foreach (var s in skillsToUse) {

				if (!s.ContainsAIEvaluationTrigger (_trigger)) {
					continue;
				}
				int cost = skillsManager.GetSkillFinalCost (f, s);
				List<SkillApplyInfo> skillValidActions =EvaluateSkill (f, _triggerTarget, s, cost,_trigger);
				validActions.AddRange (skillValidActions);
			}
		}
		if (validActions.Count > 0) {
			float maxWeight = float.MinValue;
			foreach(SkillApplyInfo skInfo in validActions){
				if (skInfo.weight > maxWeight) {
					maxWeight = skInfo.weight;
				}
			}

			for (int i = 0; i < validActions.Count; i++) {
				if (validActions [i].weight < maxWeight) {
					validActions.RemoveAt(i);
					i--;
				}
			}
			while (validActions.Count > 0) {
				int randomInd = CombatRandom.Range (seedID, 0, validActions.Count, "[SkillsEvaluation]");
				SkillApplyInfo bestApplyInfo = validActions [randomInd];
				Log ("Using "+bestApplyInfo.activeSkill.name+" executer: "+ bestApplyInfo.executer.name + 
					" target: "+ bestApplyInfo.target.name + " weight: "+ bestApplyInfo.weight+"\n"+
					"bestPosition:"+bestApplyInfo.position.ToString(), true);
				ret = skillsManager.ApplyActiveSkill (bestApplyInfo.activeSkill, bestApplyInfo.executer, bestApplyInfo.target, bestApplyInfo.position, true);
				if (ret) {
					break;
				} else {
					Log ("------ ERROR: Could not apply "+bestApplyInfo.activeSkill.name+" executer: "+ bestApplyInfo.executer.name + 
						" target: "+ bestApplyInfo.target.name + " weight: "+ bestApplyInfo.weight+"bestPosition:"+bestApplyInfo.position.ToString(), false);
					validActions.RemoveAt(randomInd);
				}
			}
		}
		return ret;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	List<SkillApplyInfo> EvaluateSkill(AbstractFighter _executer,AbstractFighter _triggerTarget, ActiveSkillSO _activeSkill, int _cost,SkillAIEvaluationTrigger _trigger){
		List<SkillApplyInfo> resultList = new List<SkillApplyInfo>();
		if (_cost > skillPointsManager.SkillPoints) {
			Log ("SkillsAIEvaluator._cost = "+_cost+" skillPointsManager.SkillPoints = "+skillPointsManager.SkillPoints,true);
			return resultList;
		}
		AbstractFighter[] applyTargets = null;
		switch(_activeSkill.skillTarget){
		case SkillTarget.MYSELF:
			applyTargets = new AbstractFighter[]{_executer};
			break;
		case SkillTarget.SOME_ALLY:
			applyTargets = CombatManager.Instance.GetFighters (_executer.IsPlayer);
			break;
		case SkillTarget.ENEMY:
			applyTargets = CombatManager.Instance.GetFighters (!_executer.IsPlayer);
			break;
		case SkillTarget.FLOOR:
			if (_activeSkill.secondarySkillTarget == SkillTarget.ENEMY) {
				applyTargets = CombatManager.Instance.GetFighters (!_executer.IsPlayer);
			} else {
				applyTargets = new AbstractFighter[]{_executer};
			}
			break;
		}

		float bestEvalWeight = float.MinValue;

		int skillLevel = _executer.HasData() ? _executer.Data.GetSkillLevel (_activeSkill.ID ()) : 0;
		ActionController.SerializableAction action = _activeSkill.GetAcion (skillLevel);
		if (action == null) {
			return resultList;
		}



		foreach (AbstractFighter target in applyTargets) {

			if(target == null || target.IsDead()){
				continue;
			}

			Vector3 successPosition = Vector3.zero;
			string requirementInvalidReason = null;
			switch(_activeSkill.skillTarget){
			case SkillTarget.MYSELF:
				successPosition = _executer.transform.position;
				break;
			case SkillTarget.SOME_ALLY:
				successPosition = target.transform.position;
				break;
			case SkillTarget.ENEMY:
				successPosition = target.transform.position;
				break;
			case SkillTarget.FLOOR:
				ActionController actionController = action.LoadAction ();
				if (actionController != null) {
					successPosition = actionController.GetAISkillPositionForFloorSkills (_executer, target, _triggerTarget, _activeSkill, _trigger,out requirementInvalidReason);
				}
				break;
			}

			string invalidReason = null;
			if (string.IsNullOrEmpty (requirementInvalidReason)) {
				invalidReason = skillsManager.CanApplySkill (_activeSkill, successPosition, _executer, target, false);
			} else {
				invalidReason = requirementInvalidReason;
			}
			if (!string.IsNullOrEmpty (invalidReason)) {
				if (debugLog && invalidReason!=requirementInvalidReason) {
					Log (_activeSkill.name, false);
					Log ("executer: " + _executer.name + " target: " + target.name , false);
					Log ("Invalid reason: " + invalidReason, false);
				}
				continue;
			} else {
				Log (_activeSkill.name, false);
				Log ("executer: " + _executer.name + " target: " + target.name , false);
				Log ("Position to apply the skill:" + successPosition.ToString (), false);
			}



			float weight = 0;
			float maxWeight = 0;
			if (action != null) {
				ActionController actionController = action.LoadAction ();
				if (actionController != null) {
					float actionWeight = actionController.EvaluateWeightForAI (_executer, target, _triggerTarget, successPosition, _activeSkill, _trigger);


					weight += actionWeight;

					Log ("AI Addon " + actionController.name + " weight: " + actionWeight, false);

					if (actionWeight > 0) {
						maxWeight += MAX_EVALUATION_WEIGHT;
					}
				}
			}

			if (weight < 0) {
				continue;
			}

			foreach (SkillAIDirectorAddon _addon in _activeSkill.skillAiDirectorsAddons) {
				float addonWeight = _addon.EvaluateAddon (_executer, target, successPosition);
				weight += addonWeight;

				Log ("AI Addon " + _addon.name + " weight: " + addonWeight, false);

				if (addonWeight > 0) {
					maxWeight += MAX_EVALUATION_WEIGHT;
				}
			}


			weight = maxWeight > 0 ? weight / maxWeight : weight;

			Log ("SUMMED WEIGHT: " + weight, false);

			if (weight >= bestEvalWeight) {
				bestEvalWeight = weight;
				SkillApplyInfo applyInfo = new SkillApplyInfo ();
				applyInfo.activeSkill = _activeSkill;
				applyInfo.executer = _executer;
				applyInfo.target = target;
				applyInfo.position = successPosition;
				applyInfo.cost = _cost;
				applyInfo.weight = weight;
				resultList.Add (applyInfo);
			}
		}

		return resultList;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[Conditional("ENABLE_DEBUG_LOG")]
	public void Log(string _log,bool _positive){
		if (debugLog) {
			if (_positive) {
				_log = string.Format ("<color=green>{0}</color>", _log);
			} else {
				_log = string.Format ("<color=red>{0}</color>", _log);
			}
			if (logInCombatLoggerToo) {
				CombatLogger.Instance.Log (_log);
			}
		}
	}


}
