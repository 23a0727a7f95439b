using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Define a shop item.
/// </summary>
public partial class BravoShopItem : MonoBehaviour
{
    #region HANDLERS
    /// <summary>
    /// Handler.
    /// </summary>
    public delegate void OnStatusChangeHandler(bool _status);

    /// <summary>
    /// Status change.
    /// </summary>
    public event OnStatusChangeHandler OnStatusChangeEvent;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Shop item name/title.
    /// </summary>
    public string StoreTitle { get; private set; }

    /// <summary>
    /// Shop item description.
    /// </summary>
    public string StoreDescription { get; private set; }

    /// <summary>
    /// Shop item price. This is formatted and localized from the store.
    /// ex: 25.00 €
    /// </summary>
    public string Price { get; private set; }

    /// <summary>
    /// Price without currency and decimals.
    /// </summary>
    public long CorrectAndroidPrice { get; private set; }

    /// <summary>
    /// Shop item currency.
    /// </summary>
    public string Currency { get; private set; }

    /// <summary>
    /// Shop item currency code.
    /// </summary>
    public string CurrencyCode { get; private set; }

    /// <summary>
    /// Shop item formatted price.
    /// </summary>
    public string FormattedPrice { get; private set; }

    /// <summary>
    /// Determine is this is the first time buyed. Useful for analytics.
    /// </summary>
    public bool FirstTimeBuyed { get; set; }

    /// <summary>
    /// Get the quantity of his reward.
    /// </summary>
    public int RewardQuantity { get; private set; }
    #endregion

    #region UNITY_API
    void OnEnable()
    {

    }

    void OnDisable()
    {
        
    }
    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// Get the product id by a store.
    /// </summary>
    /// <returns>The product identifier.</returns>
    /// <param name="_store">Store.</param>
    public string GetProductId(ShopItemStore _store)
    {
        // Unknown store values fall to the default and return null, so callers that use the result
        // as a PlayerPrefs key or a catalog lookup must handle null.
        switch(_store)
        {
          case ShopItemStore.ITUNES:
                return premiumItunesProductId;
        
          case ShopItemStore.GOOGLE:
                return premiumAndroidProductId;
        
          case ShopItemStore.AMAZON:
                return premiumAmazonProductId;
        
          case ShopItemStore.BAZAAR:
                return premiumBazaarProductId;

          default:
                return null;
        }
    }

    /// <summary>
    /// Determines whether this instance is purchased.
    /// </summary>
    /// <returns><c>true</c> if this instance is purchased; otherwise, <c>false</c>.</returns>
    public bool IsPurchased()
    {
        string productId = string.Empty;
        // Purchase state is keyed by the Google product id on every platform, so the saved
        // PlayerPrefs key stays the same whichever store the device uses.
        productId = GetProductId(ShopItemStore.GOOGLE);

        //If VIP Subscribers dont have it yet, they have it temporary.
        if (isSubcription && GameFSM.gameData.GetImVIP(false))
        {
            // A subscription reports false while the player is VIP, so the VIP state, not the
            // saved key, decides what the player sees.
            return false;
        }

        //If is a consumable, the player cant skip the shop, so limit the view.
        if (consumable)
        {
            // Consumables are never reported as purchased, because they can be bought again and
            // again.
            return false;
        }
        
        // Only the existence of the key matters; the stored value is ignored.
        return PlayerPrefs.HasKey(productId);
    }

    /// <summary>
    /// Determines this instance can be purchased. Used mainly to check if we have connection.
    /// </summary>
    /// <returns><c>true</c> if this instance can be purchased; otherwise, <c>false</c>.</returns>
    public bool CanBePurchased()
    {
        // Reflects the cached flag only; this method makes no store or network query.
        return canBePurchased;
    }

    /// <summary>
    /// Mark this item as buyed in the prefs.
    /// </summary>
    public void SetAsBuyedIfNotConsumable()
    {
        string productId = string.Empty;
        // Uses the same Google id key as IsPurchased, so the two always agree on the saved record.
        productId = GetProductId(ShopItemStore.GOOGLE);

        //If VIP Subscribers dont have it yet, they have it temporary.
        if (isSubcription && GameFSM.gameData.GetImVIP(false))
        {
            return;
        }

        //If is a consumable, the player cant skip the shop, so limit the view.
        if (consumable)
        {
            return;
        }

        // Only the first purchase sets FirstTimeBuyed; buying again leaves the saved key and the
        // flag untouched.
        if (!PlayerPrefs.HasKey(productId))
        {
            FirstTimeBuyed = true;
            PlayerPrefs.SetString(productId, productId);
			// Saved at once so the purchase record survives the app being closed or crashing.
			PlayerPrefs.Save ();
        }
    }

    /// <summary>
    /// Buy this item.
    /// </summary>
    public void Buy()
    {
        string productId = string.Empty;
        // The purchase request always sends the Google product id, whatever store the device is
        // on.
        productId = GetProductId(ShopItemStore.GOOGLE);
        
        //Send a tracking for shop stats.
        EventTracker.Instance.ProductViewed(this);
        
        ShopManager.Instance.BuyProduct(productId, inGameItemName);
    }

    /// <summary>
    /// Gets the tab the item belongs to.
    /// </summary>
    /// <returns></returns>
    public string GetTabName()
    {
        // Null and empty tab names both come back as an empty string, never null.
        string result = "";
        if (!string.IsNullOrEmpty(includeInThisTab))
        {
            result = includeInThisTab;
        }
        else
        {
            result = "";
        }
        
        return result;
    }
    #endregion
}
