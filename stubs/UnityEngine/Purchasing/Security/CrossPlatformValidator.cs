// Stand-in for Unity IAP: CrossPlatformValidator; no receipt is valid, every validation throws IAPSecurityException.
namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt validation failed");
        }
    }
}
