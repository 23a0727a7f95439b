/*
 * Keeps the player's skill point pool, clamped between zero and maxSkillPoints, and reports every
 * change through OnPointsModified with the new and old totals and a silent flag. Initialize sets
 * the starting pool and hooks kill and turn-end events; points then come from new rounds, fighter
 * deaths and turns in which any fighter acted, while SubstractSkillPoints and ResetSkillPoints
 * take them away.
 */
using UnityEngine;

public partial class SkillPointsManager : MonoBehaviour
{
    public bool cheat;
    public int maxSkillPoints = 10;
    public int initialSkillPointsForeachFighter = 1;
    public int minSkillPointsAtStart;
    public int[] skillPointsToAddInRounds = new int[] { 0 };
    public int pointsToAddWhenPlayerFighterIsKilled;
    public int pointsToAddWhenEnemyFighterIsKilled;
    private int playerFighters;

    public delegate void HandleSkillPointsModified(int _newQuantity, int _oldQuantity, bool _silently);

	public event SkillPointsManager.HandleSkillPointsModified OnPointsModified;

	public int SkillPoints { get; private set; }

	private void Awake()
	{
		// Outside debug builds the cheat flag is forced off unless the developer menu is enabled.
		if (!Debug.isDebugBuild && !DeveloperMenu.DeveloperMenuEnabled)
		{
			this.cheat = false;
			return;
		}
	}

	private void OnDisable()
	{
		TurnsManager.OnTurnEnd -= this.HandleOnTurnEnd;
	}

	public void Initialize(AbstractFighter[] _playerFighters, AbstractFighter[] _enemyFighters, bool _addPointsBasedOnFighters, int _roundIndex = 0)
	{
		this.playerFighters = _playerFighters.Length;
		// Points held from before are set aside and re-added after the base amount. Example: 3
		// fighters at 1 point each, minimum 5, round 0 gives 3, topped up by 2 to 5, then held
		// points are added and the sum is clamped at maxSkillPoints.
		int heldPoints = this.SkillPoints;
		this.SkillPoints = 0;

		if (_addPointsBasedOnFighters)
		{
			this.AddSkillPoints(this.playerFighters * this.initialSkillPointsForeachFighter, true);
			if (_roundIndex == 0 && SkillPoints < minSkillPointsAtStart)
			{
				this.ModifySkillPoints(this.minSkillPointsAtStart - this.SkillPoints, true);
			}
		}
		this.AddSkillPoints(heldPoints, true);
		foreach (AbstractFighter playerFighter in _playerFighters)
		{
			// Removing before adding keeps repeated Initialize calls from subscribing a handler
			// twice.
			playerFighter.MyLifeModule.OnKill -= this.HandleOnPlayerFighterKilled;
			playerFighter.MyLifeModule.OnKill += this.HandleOnPlayerFighterKilled;
		}
		foreach (AbstractFighter enemyFighter in _enemyFighters)
		{
			enemyFighter.MyLifeModule.OnKill -= this.HandleOnEnemyKilled;
			enemyFighter.MyLifeModule.OnKill += this.HandleOnEnemyKilled;
		}
		if (this.cheat)
		{
			this.AddSkillPoints(this.maxSkillPoints, true);
		}
		TurnsManager.OnTurnEnd -= this.HandleOnTurnEnd;
		TurnsManager.OnTurnEnd += this.HandleOnTurnEnd;
	}

	public void IncreasePointsForNewRound(int _roundIndex)
	{
		// Round numbers map one-based onto the array and are clamped: with {0, 2, 3}, rounds 0 and
		// 1 give 0 and round 5 gives the last entry, 3.
		_roundIndex = Mathf.Clamp(_roundIndex - 1, 0, this.skillPointsToAddInRounds.Length - 1);
		this.AddSkillPoints(this.skillPointsToAddInRounds[_roundIndex], false);
	}

	private void HandleOnPlayerFighterKilled(GameObject _who)
	{
		// The handler unhooks itself so each fighter's death counts once; the lowered
		// playerFighters also shrinks the per-turn income.
		_who.GetComponent<AbstractFighter>().MyLifeModule.OnKill -= this.HandleOnPlayerFighterKilled;
		this.playerFighters--;
		this.AddSkillPoints(this.pointsToAddWhenPlayerFighterIsKilled, false);
	}

	private void HandleOnEnemyKilled(GameObject _who)
	{
		_who.GetComponent<AbstractFighter>().MyLifeModule.OnKill -= this.HandleOnEnemyKilled;
		this.AddSkillPoints(this.pointsToAddWhenEnemyFighterIsKilled, false);
	}

	private void HandleOnTurnEnd()
	{
		bool anyoneActed = false;
		AbstractFighter[] fighters = CombatManager.Instance.GetFighters();
		for (int i = 0; i < fighters.Length; i++)
		{
			if (fighters[i].DidSomethingOnLastTurnStep)
			{
				anyoneActed = true;
				break;
			}
		}
		if (anyoneActed)
		{
			// Awards one point per player fighter not yet killed since Initialize.
			this.AddSkillPoints(this.playerFighters, false);
		}
	}

	public void AddSkillPoints(int _skillPoints, bool _silently = false)
	{
		// Abs makes a negative argument still add points.
		this.ModifySkillPoints(Mathf.Abs(_skillPoints), _silently);
	}

	public void SubstractSkillPoints(int _skillPoints)
	{
		if (this.cheat)
		{
			return;
		}
		this.ModifySkillPoints(-Mathf.Abs(_skillPoints), false);
	}

	public void ResetSkillPoints()
	{
		this.ModifySkillPoints(-this.SkillPoints, false);
	}

	public float GetProgress()
	{
		return (float)this.SkillPoints / this.maxSkillPoints;
	}

	private void ModifySkillPoints(int _skillPointsToAdd, bool _silently = false)
	{
		int oldPoints = this.SkillPoints;
		this.SkillPoints += _skillPointsToAdd;
		this.SkillPoints = Mathf.Clamp(this.SkillPoints, 0, this.maxSkillPoints);
		if (this.OnPointsModified != null)
		{
			this.OnPointsModified(this.SkillPoints, oldPoints, _silently);
		}
	}
}
