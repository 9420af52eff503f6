/*
 * Shows a camera scanner page that turns its view model's IsScanning on when the page appears and
 * off when it disappears. A static helper first checks camera permission, then asks for it, and on
 * denial shows a platform-specific alert and reports false.
 */
using System.Threading.Tasks;
using App.Onboarding;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrScannerPage
    {
        readonly MenuPageBase _viewModel;
        internal QrScannerPage(MenuPageBase vm) : base(vm)
        {
            InitializeComponent();
            // The constructor hands vm to the base class and also keeps it here for the scanning
            // toggles.
            _viewModel = vm;
        }

        MenuPageBase ViewModel => _viewModel;

        internal static async Task<bool> RequestCameraPermissionAsync()
        {
            if (await Permissions.CheckStatusAsync<Permissions.Camera>() == PermissionStatus.Granted)
                return true;

            if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
            {
                // Waits 80 ms only after a new grant; the already-granted path returns at once.
                await Task.Delay(80);
                return true;
            }

            string message;
            // Android gets its own message; every other platform gets the iOS text.
            if (Device.RuntimePlatform == Device.Android)
                message = QrScanner.Resources.Languages.AppResources.PermissionDialogAndroidMessage;
            else
                message = QrScanner.Resources.Languages.AppResources.PermissionDialogiOSMessage;
            // Needs Application.Current.MainPage set, and returns false only after the user
            // dismisses the alert.
            await Application.Current.MainPage.DisplayAlert(QrScanner.Resources.Languages.AppResources.PermissionDialogTitle, message, QrScanner.Resources.Languages.AppResources.OK);
            return false;
        }

        #region --- Override methods ---

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Scanning starts after base appearance handling and stops before base disappearance
            // handling.
            ViewModel.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsScanning = false;
            base.OnDisappearing();
        }

        #endregion

    }
}
