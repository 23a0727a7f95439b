/*
 * Uses an XP booster through its consumable and checks that the booster manager reports it active
 * with two hours pending, then drops it from the manager and the save once the time manager's
 * developer offset moves the clock past the end.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoosterTests
{
    [Fact]
    public void AUsedBoosterIsActiveForItsDurationThenDropped()
    {
        Engine.Fresh();
        // The flag is static, so its old value is kept here and restored in the finally block.
        bool developerMenu = DeveloperMenu.DeveloperMenuEnabled;
        DeveloperMenu.DeveloperMenuEnabled = true; // lets the time manager's offset move the clock
        try
        {
            GameFSM.gameData = new GameData();
            var clock = new GameObject("Time");
            clock.AddComponent<UnbiasedTime>();
            TimeManager time = clock.AddComponent<TimeManager>();
            new GameObject("Tracker").AddComponent<EventTracker>();

            var booster = new GameObject("XP booster").AddComponent<ConsumableBoosterPrefab>();
            booster.infoPrefabPath = "Consumables/XPBooster";
            booster.consumableDef = new ConsumableBooster { boosterType = BoosterType.XP, duration = 2f, value = 1.5f };
            var itemsObject = new GameObject("Consumables");
            // Unity runs Awake only once the object is active, so the consumable manager wakes
            // with its list already set.
            itemsObject.SetActive(false);
            itemsObject.AddComponent<GFFConsumableItemManager>().consumableList = new[] { booster };
            itemsObject.SetActive(true);
            BoosterManager boosters = new GameObject("Boosters").AddComponent<BoosterManager>();
            var activated = new List<BoosterType>();
            System.Action<BoosterType> onActive = type => activated.Add(type);
            BoosterManager.OnBoosterActive += onActive;

            Assert.False(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP));
            booster.UseConsumable(null);
            // The event is static and would outlive the test, so the handler is removed right
            // after the use.
            BoosterManager.OnBoosterActive -= onActive;

            Assert.Equal(new[] { BoosterType.XP }, activated.ToArray());
            Assert.Same(boosters, BoosterManager.Instance);
            Assert.True(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP));
            Assert.False(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.HEALING));
            // The duration of 2 reads as hours: 2 × 3600 = 7200 s, less the little time already
            // passed.
            Assert.InRange(BoosterManager.Instance.GetPendingTime(BoosterType.XP), 7190f, 7200f);
            Assert.Same(booster, Assert.Single(BoosterManager.Instance.GetActiveBoosters()));

            // One second past the two hours, the booster has run out, in the manager and in the
            // game data.
            time.devOffsetInSeconds = 2 * 3600 + 1;
            Assert.False(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP));
            Assert.Empty(BoosterManager.Instance.GetActiveBoosters());
            Assert.Empty(GameFSM.gameData.GetActiveBoosters());
        }
        finally
        {
            DeveloperMenu.DeveloperMenuEnabled = developerMenu;
        }
    }
}
