/*
 * Welcome page whose activate command checks internet access, then camera permission, and only
 * when both succeed pushes a QR scanner that hands its results to ScanActivationPage; if either
 * check fails, nothing navigates.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using QrScanner.Views;
using QrScanner.Resources.Languages;
using Activation;
using App.Activation;

namespace App.Onboarding
{
    internal sealed class WelcomeViewModel : ActivationBasePage
    {
        private readonly Command _activateCommand;

        public WelcomeViewModel()
        {
            this.PageTitle = AppResources.Welcome;
            this.MenuOptions = new MenuOptions(false);
            _activateCommand = new Command(async _ => await ActivateButtonAsync());
        }

        public Command ActivateCommand => _activateCommand;

        private async Task ActivateButtonAsync()
        {
            // Connectivity is checked first, so an offline user is never asked for camera access.
            var isConnected = await this.ConnectedToInternet();

            if (isConnected)
            {
                var isCameraPermissionGranted = await QrScannerPage.RequestCameraPermissionAsync();
                if (isCameraPermissionGranted)
                {
                    await Navigation.PushAsync(new QrScannerPage(new ScanActivationPage()));
                }
            }
        }

        internal override async void OnAppearing()
        {
            await ConnectivityCache.GetInstance().GetStatusAsync(this);
        }
    }
}
