// Stand-in for Unity IAP: the purchase receipts that receipt validation returns.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string transactionID { get; }
    }

    /// <summary>
    /// Nothing sets these, so they stay null or default.
    /// </summary>
    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }
        public DateTime purchaseDate { get; private set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }
        public DateTime subscriptionExpirationDate { get; private set; }
    }
}
