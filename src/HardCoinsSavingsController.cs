/*
 * Keeps a hard-coin savings amount stored in GameFSM.gameData. A static flag set through
 * SetSavingsState turns it on and is also announced to onDataRecivedFromDelta listeners. While the
 * flag is on, AddHardCoins puts a share of each amount into savings. Every change is broadcast
 * through OnSavingsChangeValue. GetSavingsRegistry packages the current savings as a reward.
 */
using System;
using GameSparks.Api.Responses;
using UnityEngine;

public partial class HardCoinsSavingsController : MonoBehaviour {
    public static event Action<int> OnSavingsChangeValue;

    public bool activatedFromDelta => _activatedFromDelta;
    public static event Action<bool> onDataRecivedFromDelta;

    private void Awake() {
        Instance = this;
    }

    private void OnDestroy() {
        Instance = null;
    }

    public void AddHardCoins(int _quantity) {
        if (!_activatedFromDelta) return;

        // The share is truncated with a floor of 1: with a factor of 0.1, 25 coins gives 2, and 5
        // coins gives 0.5, then 0, then 1.
        var p = (int)(percentajeToAddToTheSavingsNormalized * _quantity);
        if (p <= 0) p = 1;
        
        GameFSM.gameData.AddHardCoinsToSavings(p);

        if (OnSavingsChangeValue != null) OnSavingsChangeValue(GetSavings());
    }

    /// <summary>
    /// Checks for missing gameData and always notifies listeners with 0.
    /// </summary>
    public void Reset() {
        if(GameFSM.gameData != null) GameFSM.gameData.hardCoinsSavings = 0;
        if(OnSavingsChangeValue != null) OnSavingsChangeValue(0);
    }

    public void ConsumeTheHardCoinsSavings() {
        GameFSM.gameData.ConsumeHardCoinsSavings();
        if (OnSavingsChangeValue != null) OnSavingsChangeValue(GetSavings());
    }

    public bool AddSavingsWhenSpend() {
        return addSavingsWhenSpend;
    }

    public bool AddSavingsWhenEarn() {
        return addSavingsWhenEarn;
    }

    public int GetSavings() {
        return GameFSM.gameData.GetHardCoinsSavings();
    }

    public RewardsRegistry GetSavingsRegistry(bool isPayment = false) {
        var registry = new RewardsRegistry();

        var rewardCollection = new RewardCollection() {
            rewardType = Resources.Load<RewardSO>("Hard Reward"),
            rarity = Rarity.R5
        };

        rewardCollection.quantity = GetSavings();
        registry.isPayment = isPayment;
        registry.chestPath = "Gift_Chest";

        registry.RegisterReward(rewardCollection);

        // For example, savings of 40 give the id "savings_40".
        registry.analitycsId = string.Format("{0}_{1}", "savings", GetSavings().ToString());

        registry.sendAnalitycs = true;

        return registry;
    }

    public static void SetSavingsState(bool _activate) {
        // Static, so it can be set before any instance exists.
        _activatedFromDelta = _activate;
        if (onDataRecivedFromDelta != null) {
            onDataRecivedFromDelta(_activate);
        }
    }
}
