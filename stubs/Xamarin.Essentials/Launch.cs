// Stand-in for Xamarin.Essentials Browser, Launcher and PhoneDialer: the device hands the link to its browser or dialer.
using System;
using System.Threading.Tasks;
using StandIn;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred, External }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        /// <summary>
        /// The launch mode is ignored in this stub; in Xamarin.Essentials, SystemPreferred opens an
        /// in-app browser tab and External opens the default browser.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Phone.HandOff("browser", uri.AbsoluteUri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Phone.HandOff(uri.Scheme == "tel" ? "dialer" : "browser", uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Phone.HandOff("dialer", "tel:" + number);
        }
    }
}
