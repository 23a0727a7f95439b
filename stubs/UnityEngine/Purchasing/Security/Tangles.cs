// Stand-in for Unity IAP: the store key data the validator is built with (none here: no receipt validates).
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
