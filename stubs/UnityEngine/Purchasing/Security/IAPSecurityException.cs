// Stand-in for Unity IAP: IAPSecurityException, thrown when a receipt does not validate.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }
}
