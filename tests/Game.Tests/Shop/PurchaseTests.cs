/*
 * Drives the shop manager directly rather than through touches. Shop starts a fresh engine, adds
 * the time components and an inactive game state machine, and builds one consumable hard-coin
 * pack. It then initialises a shop manager that carries an in-app validator and sells only that
 * pack. In the first test the pack is missing from the store's purchasable list, so the failure
 * event reports "Purchasing Unavailable". In the second test the pack is purchasable and a player
 * exists, so the store leaves a receipt, but the validator answers "Payment Declined". Both tests
 * check that nothing is granted and no transaction stays pending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    // The shop as the game object carries it: GFFShopManager with its InAppValidator, a coin pack on sale.
    internal static GFFShopManager Shop(out BravoShopItem pack)
    {
        Engine.Fresh();
        // The purchasable ids and the store controller are reached through their types, so they
        // are static; clearing them keeps one test's store state out of the next.
        UnityPurchasing.TestPurchasableProductIds.Clear();
        ShopManager.unityStoreController = null;
        var time = new GameObject("TimeManager");
        time.AddComponent<UnbiasedTime>();
        time.AddComponent<TimeManager>();
        var fsm = new GameObject("GameFSM");
        // Unity runs no Awake on a component added to an inactive object, so GameFSM.Instance is
        // assigned by hand instead.
        fsm.SetActive(false);
        GameFSM.Instance = fsm.AddComponent<GameFSM>();

        pack = new GameObject("pack").AddComponent<BravoShopItem>();
        pack.consumable = true;
        pack.isHardCoinsPayment = true;
        pack.inGameItemName = "hardCoinPack1";
        pack.premiumAndroidProductId = "com.game.hardcoinpack1";

        var go = new GameObject("ShopManager");
        go.AddComponent<InAppValidator>();
        var shop = go.AddComponent<GFFShopManager>();
        shop.ShopItems = new List<BravoShopItem> { pack };
        // Init comes after ShopItems is set so that the pack is among the items the shop starts
        // with.
        shop.Init();
        return shop;
    }

    [Fact]
    public void AnUnpaidPurchaseFailsGrantsNothingAndLeavesTheShopFree()
    {
        BravoShopItem pack;
        var shop = Shop(out pack);
        var failures = new List<string>();
        int successes = 0;
        shop.OnGHPurchaseFailed += (product, error) => failures.Add(error);
        shop.OnGHPurchaseSuccesfull += (item, valid, receipt, signature, transaction, response) => successes++;

        Assert.NotNull(shop.GetShopInfoProductById("com.game.hardcoinpack1"));
        // The product id and the item name match the pack's premiumAndroidProductId and
        // inGameItemName.
        shop.BuyProduct("com.game.hardcoinpack1", "hardCoinPack1");

        Assert.Equal(new[] { "Purchasing Unavailable" }, failures);
        Assert.Equal(0, successes);
        Assert.False(shop.PendingTransactions);
        Assert.Null(shop.GetShopInfoProductById("com.game.hardcoinpack1").receipt);
    }

    [Fact]
    public void AnAllowedPurchaseIsCheckedOnTheDeviceAndAReceiptThatDoesNotValidateGrantsNothing()
    {
        BravoShopItem pack;
        var shop = Shop(out pack);
        // The allowed purchase runs with a save game whose user has an id; the first test sets
        // none.
        GameFSM.userSaveGame = new UserLocalData();
        GameFSM.userSaveGame.SetUserInfo(new UserInfo());
        GameFSM.userSaveGame.user.userID = new ElmeNex.Core.Utils.CryptedData<string>("player-1");
        UnityPurchasing.TestPurchasableProductIds.Add("com.game.hardcoinpack1");
        var failures = new List<string>();
        int successes = 0;
        shop.OnGHPurchaseFailed += (product, error) => failures.Add(error);
        shop.OnGHPurchaseSuccesfull += (item, valid, receipt, signature, transaction, response) => successes++;

        shop.BuyProduct("com.game.hardcoinpack1", "hardCoinPack1");

        // The store reported the purchase (it holds a receipt), but the receipt fails the device check.
        Assert.True(shop.GetShopInfoProductById("com.game.hardcoinpack1").hasReceipt);
        Assert.Equal(new[] { "Payment Declined" }, failures);
        Assert.Equal(0, successes);
        Assert.False(shop.PendingTransactions);
    }
}
