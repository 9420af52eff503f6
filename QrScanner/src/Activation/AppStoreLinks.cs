using Xamarin.Forms;

namespace Activation
{
    internal static class AppStoreLinks
    {
        /// <summary>
        /// The app's page in the store of the running platform, where an update is installed.
        /// </summary>
        public static string GetStoreUrl()
        {
            return Device.RuntimePlatform == Device.iOS
                ? "https://apps.apple.com/app/id0000000000"
                : "https://play.google.com/store/apps/details?id=com.qrscanner.eid";
        }
    }
}
