/*
 * Routes a scanned QR code by flow stage once the app holds a stored token: a completed flow goes
 * to the signing lookup, a verifying retry to organization verification, and two other retry
 * stages alert the user and close the page. On success, both lookups hand navigation to
 * PushAndReplaceRootAsync with an organization page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Activation;
using App.Onboarding;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using Xamarin.Forms;

namespace App.Activation
{
    internal sealed class
        ScanResultHandler : MenuPageBase
    {
        private readonly string _message;
        public ScanResultHandler()
        {
            // The prompt is read once at construction, so Message stays fixed for the life of the
            // page.
            _message = AppResources.ScanAuthenticationCodePrompt;
            MenuOptions = new MenuOptions(true);
        }

        public override string Message => _message;

        private protected override async Task RouteScanResult(Uri scannedUri, FlowStage flowStage, string additionalData)
        {
            var hasToken = await SecureStorageAccess.HasTokenAsync();

            // Without a stored token the scan is dropped with no alert and no navigation.
            if (!hasToken) return;

            switch (flowStage)
            {
                case FlowStage.Completed:
                    await RunScanHandler(HandleSigningCode, scannedUri, additionalData);
                    break;
                case FlowStage.VerifyingRetry:
                    await RunScanHandler(HandleAuthenticationCode, scannedUri, additionalData);
                    break;
                // Codes scanned at these retry stages are not processed; the user is told what the
                // code appears to be and the page closes.
                case FlowStage.InitialRetry:
                    await AlertUserAndClosePage(AppResources.QrCodeLooksLikeActivationCode);
                    break;
                case FlowStage.CompletedRetry:
                    await AlertUserAndClosePage(AppResources.QrCodeLooksLikeDownloadUrl);
                    break;
                default:
                    await HandleUnsupportedQrCode(flowStage, scannedUri);
                    break;

            }
        }

        private async Task HandleAuthenticationCode(Uri qrCodeUri, string code)
        {
            var organizationResponse = await SigningLookup.VerifyOrganizationAsync(qrCodeUri, code);

            // A null organization response is treated as an expired authentication code.
            if (organizationResponse == null)
            {
                await AlertUserAndClosePage(AppResources.ExpiredAuthenticationCode);
            }
            else
            {
                await NavigationExtensions.PushAndReplaceRootAsync(Navigation, new AuthenticationOrganizationPage(new LoginConfirmationPage(organizationResponse, qrCodeUri)));
            }
        }

        private async Task HandleSigningCode(Uri qrCodeUri, string code)
        {
            // The page on top before the loading page is pushed is remembered so that it can be
            // removed once the session result has navigated on.
            var lastPage = Navigation.NavigationStack.Last();
            await Navigation.PushAsync(new LoadingPage(AppResources.LoadingSigningInformation));


            var signingInformation = await UniversalLinkService.GetSigningInformationAsync(qrCodeUri, code);

            await new SessionResultHandler(Navigation, qrCodeUri).HandleSessionResult(signingInformation.ESigningResult,
                () => NavigationExtensions.PushAndReplaceRootAsync(Navigation,
                    new SigningOrganizationPage(new SignDocumentViewModel(signingInformation.ValidationResult, qrCodeUri, null))));
            
            // The Contains check avoids calling RemovePage for a page that the session handler's
            // navigation has already taken off the stack.
            if (Navigation.NavigationStack.Contains(lastPage))
            {
                Navigation.RemovePage(lastPage);
            }
        }

        internal override async void OnAppearing()
        {
            // Connectivity status is requested each time the page appears, with the page passed
            // along.
            await ConnectivityCache.GetInstance().GetStatusAsync(this);
        }
    }
}
