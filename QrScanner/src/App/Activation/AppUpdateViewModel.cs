/*
 * Builds a localized update prompt page whose single button opens the URL from
 * AppStoreLinks.GetStoreUrl in the external browser.
 */
using App.Onboarding;
using QrScanner.Resources.Languages;
using Xamarin.Essentials;

namespace App.Activation
{
    internal sealed class AppUpdateViewModel : PopPageViewModel
    {
        /// <summary>
        /// The base class receives the command and the button label together.
        /// </summary>
        public AppUpdateViewModel() : base(new Xamarin.Forms.Command(async () => await Browser.OpenAsync(global::Activation.AppStoreLinks.GetStoreUrl(), BrowserLaunchMode.External)), AppResources.AppUpdateButton)
        {
            PageTitle = AppResources.AppUpdateTitle;
            PageMessage = AppResources.AppUpdateText;
        }
    }
}
