// Stand-in for Unity IAP: StandardPurchasingModule, the module naming the platform's store.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule s_Instance;

        public static StandardPurchasingModule Instance()
        {
            return s_Instance ?? (s_Instance = new StandardPurchasingModule());
        }
    }
}
