/*
 * Reuses PurchaseTests.Shop, marks its pack as a subscription and starts from empty game data. The
 * VIP view is built by hand on an inactive object. The test sets the subscription to expire 300 ms
 * after server time. It opens the view once before that expiry and once after a 400 ms sleep,
 * checking which of the shield and the buy button is shown each time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VipTests
{
    // The VIP view of the offers shop: a VIP player sees the shield until the subscription expires, then
    // the buy button again with the store's price.
    [Fact]
    public void TheVipViewShowsTheShieldUntilTheSubscriptionExpires()
    {
        BravoShopItem pack;
        var shop = PurchaseTests.Shop(out pack);
        pack.isSubcription = true;
        GameFSM.gameData = new GameData();
        DateTime now = TimeManager.Instance.GetServerTime();

        var go = new GameObject("VipContent");
        // With the object inactive, the component's Awake does not run before its fields are set
        // by hand.
        go.SetActive(false);
        var vip = go.AddComponent<GladiatorOffersWindowVip>();
        vip.m_subscriptionButton = new GameObject("buy").AddComponent<RebornButton>();
        vip.m_subscriptionShield = new GameObject("shield");
        vip.m_price = new GameObject("price").AddComponent<Text>();
        vip.m_subscriptionItem = pack;

        // The first call sets the expiry 300 ms ahead and returns true; the second, with an
        // earlier date, returns false.
        Assert.True(GameFSM.gameData.UpdateSubscriptionExpirationDate(now.AddMilliseconds(300)));
        Assert.False(GameFSM.gameData.UpdateSubscriptionExpirationDate(now.AddMilliseconds(200)));
        vip.Open();
        Assert.True(vip.m_subscriptionShield.activeSelf);
        Assert.False(vip.m_subscriptionButton.gameObject.activeSelf);

        vip.Close();
        // A 400 ms sleep outlasts the 300 ms expiry, so the reopened view treats the subscription
        // as ended.
        System.Threading.Thread.Sleep(400);
        vip.Open();
        Assert.False(vip.m_subscriptionShield.activeSelf);
        Assert.True(vip.m_subscriptionButton.gameObject.activeSelf);
        // The price label ends with "/ " followed by the localised month text.
        Assert.EndsWith("/ " + RebornLocalization.Get("_MONTH"), vip.m_price.text);
    }
}
