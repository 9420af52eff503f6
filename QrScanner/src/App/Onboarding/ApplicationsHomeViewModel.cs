/*
 * Page model whose scan command asks for camera permission and, only when it is granted, opens a
 * QR scanner that hands its results to a new ScanResultHandler; connectivity status is requested
 * each time the page appears.
 */
using QrScanner.Resources.Languages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using QrScanner.Views;
using Activation;
using App.Activation;

namespace App.Onboarding
{
    internal sealed class
        ApplicationsHomeViewModel : ActivationBasePage
    {
        private readonly Command _scanCommand;

        public ApplicationsHomeViewModel()
        {
            PageTitle = AppResources.ApplicationsHomePageTitle;
            MenuOptions = new MenuOptions(true);

            // The lambda awaits the async handler inside the command, and a denied permission ends
            // the command without any navigation.
            _scanCommand = new Command(async _ => await HandleScanCommand());
        }

        public Command ScanCommand => _scanCommand;

        private async Task HandleScanCommand()
        {
            var isCameraPermissionGranted = await QrScannerPage.RequestCameraPermissionAsync();
            if (isCameraPermissionGranted)
            {
                await Navigation.PushAsync(new QrScannerPage(new ScanResultHandler()));
            }
        }

        internal override async void OnAppearing()
        {
            await ConnectivityCache.GetInstance().GetStatusAsync(this);
        }
    }
}
