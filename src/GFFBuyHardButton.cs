using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFBuyHardButton : MonoBehaviour {

	public int TotalHardCost { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set;}
	public int QuickCompleteCost { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set;}
	public int NeededResourcesCost { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set;}
	public int FinishOtherTasksCost { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set;}


	/// <summary>
	/// Try Launch confirmation window and buy for hard while gets active.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void TryLaunchBuyClick(GameObject _source)
	{
		this.LaunchBuyWindow();
	}


    // Lifetimes

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnEnable()
	{
		this.buyHardButton.OnClickEvent += TryLaunchBuyClick;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDisable()
	{
		this.buyHardButton.OnClickEvent -= TryLaunchBuyClick;
	}

	/// <summary>
	/// Setup with gem costs.
	/// </summary>
	/// <param name="_time">Time.</param>
	/// <param name="_targetKey">Target key.</param>
	/// <param name="_context">Context.</param>
	/// <param name="_actionWhenBuy">_action when buy.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(float _time, string _targetKey, string _context, 
		Action<bool> _actionWhenBuy){
		this.Initialize(_time, _targetKey, _context, _actionWhenBuy, null, null);
	} // End of Initialize With Gem cost.

	/// <summary>
	/// Setup on particular costs.
	/// </summary>
	/// <param name="_targetKey">Target key.</param>
	/// <param name="_context">Context.</param>
	/// <param name="_actionWhenBuy">_action when buy.</param>
	/// <param name="_costs">_costs.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(string _targetKey, string _context, Action<bool> _actionWhenBuy,
		params ResourcesCollection<ResourceTypes>[] _costs)
    {
		this.Initialize(0, _targetKey, _context, _actionWhenBuy, null, _costs);
	} // End of Initialize On particular costs.

	/// <summary>
	/// Setup on a particular hard coin cost.
	/// </summary>
	/// <param name="_targetKey">Target key.</param>
	/// <param name="_context">Context.</param>
	/// <param name="_actionWhenBuy">_action when buy.</param>
	/// <param name="_hardCoinsCost">_hardCoinsCost.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(string _targetKey, string _context, Action<bool> _actionWhenBuy, int _hardCoinsCost)
    {
		// The general setup runs first and the fixed price then overrides the computed total; zero
		// is shown as the localized free label.
		this.Initialize(0, _targetKey, _context, _actionWhenBuy, null);
		this.TotalHardCost = _hardCoinsCost;
		this.hardCostLabel.text = _hardCoinsCost != 0 ? this.TotalHardCost.ToString() : RebornLocalization.Get("_FREE").ArabicFix();
	} // End of Initialize On particular hardCoins.

	/// <summary>
	/// Initialize costs.
	/// </summary>
	/// <param name="_time">Time.</param>
	/// <param name="_targetKey">Target key.</param>
	/// <param name="_context">Context.</param>
	/// <param name="_actionWhenBuy">_action when buy.</param>
	/// <param name="_activeTasks">_active tasks.</param>
	/// <param name="_costs">_costs.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(float _time, string _targetKey, string _context, Action<bool> _actionWhenBuy, 
		List<Task<TaskTypes>> _activeTasks, params ResourcesCollection<ResourceTypes>[] _costs){
		// All four costs are reset so a reused button never keeps totals from an earlier setup.
		this.TotalHardCost = 0;
		this.QuickCompleteCost = 0;
		this.NeededResourcesCost = 0;
		this.FinishOtherTasksCost = 0;

		this.buyCallback = _actionWhenBuy;
		this.targetKey = _targetKey;
		this.costs = _costs;
		this.context = _context;

		// originalCost is kept from the first call with costs; later calls do not replace it.
		if(this.originalCost == null)
			this.originalCost = this.costs;

		if(this.costs != null)
		{
			// A sole hard coin cost is stored as its price; e.g. a 30 price gives 30
			// whatever the player owns.
			if (_costs.Length == 1 && _costs[0].type == ResourceTypes.HARD_COIN)
			{
				this.NeededResourcesCost = _costs[0].quantity;
			}
			else
			{
				// Check how many hardcoins are lacking to buy all the resources to build the building.
				this.NeededResourcesCost = GFFResourcesManager.Instance.ConvertToHardCoin (_costs);

			}
		}

		// Calculate Time needed to speed up.
		if (!this.timeToHardcoinsEquationForChests)
			this.QuickCompleteCost = GFFResourcesManager.Instance.ConvertToHardCoin (_time);
		else
			this.QuickCompleteCost = GFFResourcesManager.Instance.ConvertToHardCoinForChests(_time);

		// Takes all active tasks, convert their remaning time into cost and sumsup at FinishOtherTasksCost.
		if (_activeTasks != null && _activeTasks.Count > 0)
		{
			foreach (Task<TaskTypes> taskT in _activeTasks)
			{
				// Only busy tasks add their remaining time to the cost; others count as zero.
				if (taskT.status == Status.PROGRESS)
					this.FinishOtherTasksCost += GFFResourcesManager.Instance.ConvertToHardCoin(taskT.GetRemainingSeconds ());
			}
		}

		// Total Hard Cost is all costs related to hardcoin.
		this.TotalHardCost = this.NeededResourcesCost + this.QuickCompleteCost + this.FinishOtherTasksCost;
		this.hardCostLabel.text = this.TotalHardCost.ToString();
	}

	/// <summary>
	/// Launchs the buy window.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void LaunchBuyWindow()
	{
		GFFResourcesCollection cost = new GFFResourcesCollection(ResourceTypes.HARD_COIN, this.TotalHardCost);
		if(this.launchConfirmationWindow)
		{
			string label = RebornLocalization.Get (this.buyHardTitleKey);
			string message = RebornLocalization.Get (this.buyHardMessageKey, RebornLocalization.Get(this.targetKey), cost.quantity.ToString());

			// The strings already localized above go through the localizer a second time here.
			GFFBuySellWindow.Instance.Open (RebornLocalization.Get (label), RebornLocalization.Get (message), this.context, cost, this.ConfirmationWindowCallback, true);
		}
		else
		{
			// A negative returned quantity is taken as failure to pay and sends the player to the
			// gem shop instead of the buy callback.
			int paid = GFFResourcesManager.Instance.TrySubstract(cost, this.buyHardButton.transform).quantity;
			if (paid >= 0)
			{
				this.buyCallback.Invoke(true);
			}
			else
			{
				ShopManager.Instance.OpenShopWindows(ShopOpenModes.GEMS, this.context, null, null);
			}
		}
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ConfirmationWindowCallback(bool _paid, int _hardCoins)
    {
		// Confirmed, the hard coins are paid as without a confirmation.
		if (_paid)
			GFFResourcesManager.Instance.TrySubstract(new GFFResourcesCollection(ResourceTypes.HARD_COIN, this.TotalHardCost), this.buyHardButton.transform);
		buyCallback.Invoke (_paid);
	}
		

	/// <summary>
	/// Toggle BuyButton Mode. Change icon for active and not.
	/// </summary>
	/// <param name="_toggle">_toggle.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Toggle(bool _toggle) {
		this.buyHardButton.interactable = _toggle;
	}

	/// <summary>
	/// Refreshs the time if costs are not overriden by LocalRemoteSettings.
	/// </summary>
	/// <param name="_newTime">New time.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RefreshTime(float _newTime){
		int currentHardcoins = GFFResourcesManager.Instance.ConvertToHardCoin (_newTime);
		// newHardcoins is the drop in quick complete cost; e.g. old 10 and new 7 gives 3,
		// subtracted from the total.
		int newHardcoins = this.QuickCompleteCost - currentHardcoins;


		// No change is needed when the price did not move, and under the remote free button
		// setting the shown cost stays as is.
		if (newHardcoins == 0 || RemoteSettingsController.Instance.LiveSettings.FreeButton)
		{
			return;
		}

		this.QuickCompleteCost = currentHardcoins;
		this.TotalHardCost -= newHardcoins;
		this.hardCostLabel.text = this.TotalHardCost.ToString();
    }

}
