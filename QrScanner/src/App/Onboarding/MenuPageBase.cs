using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Activation;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;

namespace App.Onboarding
{
    /// <summary>
    /// The binding context of the scanner page: each scanned QR code is classified as a link and
    /// routed by its kind.
    /// </summary>
    internal abstract class MenuPageBase : ActivationBasePage
    {
        private bool isScanning;

        private protected MenuPageBase()
        {
            PageTitle = AppResources.QrScannerPageTitle;
            ScanResultCommand = new Command<Result>(OnScanResult);
        }

        /// <summary>
        /// The hint shown under the camera view.
        /// </summary>
        public abstract string Message { get; }

        public bool IsScanning { get => isScanning; set => PropertyChange(ref isScanning, value); }

        public MobileBarcodeScanningOptions ScanningOptions { get; } = new MobileBarcodeScanningOptions
        {
            PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE }
        };

        public ICommand ScanResultCommand { get; }

        /// <summary>
        /// Handles a scanned code of the given kind; code is the reference the link carries.
        /// </summary>
        private protected abstract Task RouteScanResult(Uri uri, FlowStage stage, string code);

        /// <summary>
        /// Scanning stops at the first result; it goes on afterwards only if this page is still
        /// the one shown.
        /// </summary>
        private async void OnScanResult(Result result)
        {
            if (!IsScanning)
                return;
            IsScanning = false;

            if (!Uri.TryCreate(result.Text, UriKind.RelativeOrAbsolute, out var uri))
                uri = new Uri(string.Empty, UriKind.Relative);

            var stage = UniversalLinkClassifier.Classify(uri, out var code);
            await RouteScanResult(uri, stage, code);

            if (Navigation.NavigationStack.LastOrDefault()?.BindingContext == this)
                IsScanning = true;
        }

        /// <summary>
        /// Runs the handler of a recognised code with the back-end failures handled.
        /// </summary>
        private protected Task RunScanHandler(Func<Uri, string, Task> handler, Uri uri, string code)
        {
            return RunGuardedAsync(() => handler(uri, code));
        }

        private protected async Task AlertUserAndClosePage(string message)
        {
            await Application.Current.MainPage.DisplayAlert(PageTitle, message, AppResources.OK);

            if (Navigation.NavigationStack.Count > 1)
                await Navigation.PopAsync();
        }

        private protected Task HandleUnsupportedQrCode(FlowStage stage, Uri uri)
        {
            UniversalLinkClassifier.TrackOrigin(nameof(HandleUnsupportedQrCode), stage, uri);

            return AlertUserAndClosePage(AppResources.QrCodeInvalid);
        }
    }
}
