// Stand-in for the GooglePlayTangle and AppleTangle classes that Unity IAP's receipt obfuscator generates per app
// from the app's store keys (which we don't have): Data() returns empty arrays.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
