/*
 * Abstract mission-info window that builds a match snapshot for a chosen map mission, shows its
 * rewards and counters modules, and turns the attack button's payment result into entering combat.
 * Setup must create the rewards module before regenerating the snapshot at NORMAL difficulty,
 * because the regeneration configures those rewards; the counters module is created afterwards.
 * Subclasses supply GenerateMatchSnapshot. Close destroys both modules and resets the selected
 * difficulty so that a later Setup is not skipped as a repeat selection.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class MissionInfoWindow : GFFWindow
{
	#region Properties

	public MatchSnapshot MatchSnapshot { get; private set; }

	#endregion Properties

	#region Native methods

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Subscribed here and removed in OnDisable, so the explore handler is attached only while
		// the window is enabled and never twice.
		this.exploreBtn.OnClickEvent += new RebornButton.SourceDelegate(this.OnExploreTouch);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.exploreBtn.OnClickEvent -= new RebornButton.SourceDelegate(this.OnExploreTouch);
	}

	#endregion Native methods

	#region Open/Close
	public override void Open()
    {
		base.Open();

		EventTracker.Instance.UIInteraction("View", this.name, "Window");
	}

    /// <summary>
    /// The returned flag also sets whether the explore button is interactable and is passed to the
    /// counters module.
    /// </summary>
    public virtual bool Setup(MapMission _mission)
    {
        bool _canPlay = false;
        selectedMission = _mission;

        InstantiateRewardsModule();
        // Must come after InstantiateRewardsModule, since the regeneration calls
        // rewards.ConfigureRewards.
        ChangeDifficultyAndRegenerateSnapshot(MatchDifficulties.NORMAL);
        _canPlay = true;
		exploreBtn.interactable = _canPlay;
        costButton.Toggle(true);
		InstantiateCountersAndConfigure(_mission.mission, _canPlay);

		return _canPlay;
    }

    private void InstantiateRewardsModule()
    {
		rewards = Instantiate<RewardsModuleWorldMapMission>(rewardsModule);
		rewards.transform.SetParent(rewardsPlaceHolder.transform, false);
		rewards.transform.localPosition = new Vector3(0, 0, 0);
	}

	private void InstantiateCountersAndConfigure(BaseMatch _base, bool _canPlay)
	{
		counters = Instantiate<CounterCombatWindowModule>(countersModule);
		counters.transform.SetParent(countersPlaceHolder.transform, false);
		counters.transform.localPosition = new Vector3(0, 0, 0);
		counters.Initialize(_base, _canPlay);
	}

	/// <summary>
	/// True only when FighterManager reports at least one available fighter.
	/// </summary>
	protected virtual bool CanBePlayed()
	{
		bool _canPlay = false;

		_canPlay = FighterManager.Instance.GetNumberOfAvailableFighters() > 0;

		return _canPlay;
	}

	public override void Close(bool _withAnimation = true)
    {
		base.Close(_withAnimation);

        // These null checks cover a window that is closed without its modules having been
        // instantiated.
        if (rewards != null)
        {
            rewards.CleanRewards();
            Destroy(rewards.gameObject);
        }

        if (counters != null)
        {
		    counters.Close();
		    Destroy(counters.gameObject);
        }

		// Resetting to NONE keeps the next Setup's NORMAL request from hitting the early return in
		// ChangeDifficultyAndRegenerateSnapshot, which would leave a stale snapshot and
		// unconfigured rewards.
		selectedDifficulty = MatchDifficulties.NONE;
    }

    #endregion Open/Close

    private void OnExploreTouch(GameObject _source)
    {
		// Enters combat with the current snapshot without charging any cost.
		GameFSM.Instance.GoToCombatScene(this.MatchSnapshot, true);
		this.Close();
	}

	/// <summary>
	/// Receives the cost button's payment result. If it was not paid, the shortfall between the
	/// first cost and the player's resources is offered through the hard-currency window, whose
	/// result goes to GoToCombatWithHardCoins.
	/// </summary>
	private void OnAttackPaidCallback(bool _paid)
	{

		if (!_paid)
		{
			GFFResourcesCollection _cost = MatchSnapshot.costs[0];
			ResourcesCollection<ResourceTypes> _neededResources = GFFResourcesManager.Instance.GetResourcesDiff(_cost);

			GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_TO_COMBAT", GoToCombatWithHardCoins, _neededResources);
		}
        else
        {
			GoToCombat(true, false);
			SoundManager.Instance.Play2DSound(toCombatAudioClip, false, 1f, 1f, SoundManager.SoundMangerAudiomixers.UI, true);
		}
    }

    /// <summary>
    /// Does nothing unless the purchase succeeded. It logs the hard-coin amount, then passes _hard
    /// as true so GoToCombat does not log a second removal under the cost's own type.
    /// </summary>
    protected void GoToCombatWithHardCoins(bool _paid)
    {
        if (_paid)
        {
			int quantity = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
			EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, quantity, EventTracker.ResourcesEventsTypes.Combat, "Start");
			GoToCombat(_paid, true);
		}
	}

    /// <summary>
    /// When paid, the first cost entry (if any) is subtracted and combat starts with a second
    /// argument of false. When not paid, the window only closes.
    /// </summary>
    protected void GoToCombat(bool _paid, bool _hard)
    {
        EventTracker.Instance.UIInteraction("GoTo", MatchSnapshot.scene, "Scene");

        if (_paid)
        {
            if (MatchSnapshot.costs != null && MatchSnapshot.costs.Length > 0)
            {
				GFFResourcesCollection _cost = MatchSnapshot.costs[0];
				GFFResourcesManager.Instance.TrySubstract(_cost, null);

                if (!_hard)
					EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.Combat, "Start");
			}
            GameFSM.Instance.GoToCombatScene(MatchSnapshot, !_paid);
        }

        this.Close();
    }

    protected virtual void ChangeDifficultyAndRegenerateSnapshot(MatchDifficulties _difficulty)
    {
        // If clicked difficulty is already selected, exit.
        if (_difficulty == selectedDifficulty)
        {
            return;
        }
        
        selectedDifficulty = _difficulty;
        MatchSnapshot = GenerateMatchSnapshot(_difficulty);
		bool _isCompleted = MatchSnapshot.LoadBaseMatch<BaseMatch>().IsAlreadyPlayed(_difficulty);
        // Button controller initialize.
        GFFResourcesCollection[] _cost = !_isCompleted ? MatchSnapshot.costs : null;
		costButton.Initialize(_cost, 0f, OnAttackPaidCallback, "WORLD_MAP_ATTACK", null);
        // Rewards module configuration.
        rewards.ConfigureRewards(selectedMission.mission, selectedDifficulty, MatchSnapshot);
    }
}
