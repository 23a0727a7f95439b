using UnityEngine;

public abstract partial class ShopManager
{
    public delegate void PurchaseCorrect(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse);
}
