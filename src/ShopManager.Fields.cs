/*
 * Base for shops: a purchase callback type that carries validity, receipt, signature, transaction
 * id and validation response; abstract actions for in-game, special-offer, new-offer and
 * subscription purchases; a quantity lookup by id; Unity purchasing builder and store references;
 * a validator; a skip-validation flag; a pending-restoration flag; and the shop items.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract partial class ShopManager
{
    public delegate void PurchaseCorrect(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse);

    public abstract void DoInGamePurchaseActions(BravoShopItem _item, string _verificationMsg);

    public abstract void DoSpecialOfferPurchaseActions(BravoShopItem _item, string _verificationMsg);

    public abstract void DoNewOffersPurchaseActions(BravoShopItem _item, string _verificationMsg);

    public abstract void DoSuscriptionPurchaseActions(BravoShopItem _item, string _verificationMsg, System.DateTime _expirationDate, bool isRestored);

    public abstract int GetQuantityByID(string id);

    public UnityEngine.Purchasing.ConfigurationBuilder builder;

    public string currentProductInGameName;

    private static ShopManager instance;

    public InAppValidator m_inAppValidator;

    private bool m_skipServerValidation;

    public bool PendingRestoration;

    public GenericMesageWindows purchaseInfoPanel;

    public List<BravoShopItem> ShopItems = new List<BravoShopItem>();

    /// <summary>
    /// Static, so every ShopManager shares one store controller, unlike the extension provider,
    /// which belongs to each instance.
    /// </summary>
    public static UnityEngine.Purchasing.IStoreController unityStoreController;

    public UnityEngine.Purchasing.IExtensionProvider unityStoreExtensionProvider;
}
