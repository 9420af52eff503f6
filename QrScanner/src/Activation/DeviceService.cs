using System.Threading.Tasks;
using QrScanner.Views;
using QrScanner.Resources.Languages;
using App.Activation;
using App.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Activation
{
    static class DeviceService
    {
        /// <summary>
        /// Runs once, before the first use of this class. Only the presence of the key is checked,
        /// not its stored value, so the reset below happens on the first run only.
        /// </summary>
        static DeviceService()
        {
            var firstRunKey = StringTable.GetText77();

            if (!Preferences.ContainsKey(firstRunKey))
            {
                ResetDevice();

                // The marker is written after the reset, so if the reset throws, the key stays
                // unset.
                Preferences.Set(firstRunKey, true);
            }
        }

        /// <summary>
        /// Get home page
        /// </summary>
        /// <returns>The home page</returns>
        public static async Task<ContentPage> GetStartPageAsync()
        {
            var activated = await SecureStorageAccess.HasTokenAsync();

            return CreateHomePage(activated);
        }

        /// <summary>
        /// Get home page based on wether the app has been activated
        /// </summary>
        /// <param name="activated">This is wether the app has been activated or not</param>
        /// <returns>Home page</returns>
        public static ContentPage CreateHomePage(bool activated)
        {
            if (activated)
                return new HomePage();
            else
                return new NotActivatedHomePage();
        }

        /// <summary>
        /// Show the message page as the new root page
        /// </summary>
        /// <param name="navigation">this is the navigation reference</param>
        /// <returns></returns>
        public static Task PushMessagePageAsync(INavigation navigation)
        {
            return NavigationExtensions.SetRootAsync(navigation, new MessagePage(new AppUpdateViewModel()));
        }

        /// <summary>
        /// Return to the root page and tell the user that the connection failed
        /// </summary>
        /// <param name="navigation">this is the navigation reference</param>
        public static async Task ShowConnectionFailureAsync(INavigation navigation)
        {
            // Pops first so the alert appears over the root page.
            await navigation.PopToRootAsync();

            await Application.Current.MainPage.DisplayAlert(StringTable.GetText19(), AppResources.ConnectionFailureMessage, AppResources.OK);
        }

        /// <summary>
        /// Show the not activated home page and tell the user that the activation is missing
        /// </summary>
        /// <param name="navigation">this is the navigation reference</param>
        public static async Task ShowMissingActivationAsync(INavigation navigation)
        {
            // The reset and the new root page come before the alert, so the alert shows over the
            // not-activated page.
            await PushNotActivatedPageAsync(navigation);

            await Application.Current.MainPage.DisplayAlert(AppResources.MissingActivationTitle, AppResources.MissingActivationText, AppResources.MissingActivationButton);
        }

        /// <summary>
        /// Reset the stored data and show the not activated home page as the new root page
        /// </summary>
        /// <param name="navigation">this is the navigation reference</param>
        public static async Task PushNotActivatedPageAsync(INavigation navigation)
        {
            ResetDevice();

            await NavigationExtensions.SetRootAsync(navigation, new NotActivatedHomePage());
        }

        public static void ResetDevice()
        {
            SecureStorageAccess.ClearAllValues();

            // GlobalInstance returns the shared singleton, so this deletes the keys of the same
            // key store every caller uses.
            DependencyService.Get<ISigningClient>(DependencyFetchTarget.GlobalInstance).DeleteKeys();
        }
    }
}
