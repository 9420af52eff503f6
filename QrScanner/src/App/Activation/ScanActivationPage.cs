/*
 * Handles QR codes scanned while the device is not yet activated, and routes each one by its
 * FlowStage. Only an InitialRetry code is read as an activation code. Its information is fetched:
 * on success the welcome page replaces the navigation root, and otherwise the returned message is
 * shown and the page closes. Other listed stages show an alert saying what the code looks like
 * instead, and VerifyingRetry also starts an offline identity fetch after that alert.
 */
using System;
using System.Threading.Tasks;
using Activation;
using App.Onboarding;
using QrScanner.Resources.Languages;
using QrScanner.Views;

namespace App.Activation
{
    internal sealed class ScanActivationPage : MenuPageBase
    {
        public ScanActivationPage()
        {
            Message = AppResources.ScanActivationCodePrompt;
            MenuOptions = new MenuOptions(isDeviceActivated: false);
            HasBackButton = true;
        }

        public override string Message { get; }

        private protected override Task RouteScanResult(Uri uri, FlowStage dataKind, string rawValue)
        {
            switch (dataKind)
            {
                case FlowStage.InitialRetry:
                    return RunScanHandler(HandleActivationCode, uri, rawValue);
                case FlowStage.VerifyingRetry:
                    return HandleAuthenticationLink(uri);
                case FlowStage.Completed:
                    return AlertUserAndClosePage(AppResources.ActivationQrCodeLooksLikeSigningQrCode);
                case FlowStage.CompletedRetry:
                    return AlertUserAndClosePage(AppResources.ActivationQrCodeLooksLikeDownloadUrl);
                case FlowStage.Initial:
                    return AlertUserAndClosePage(AppResources.ActivationQrCodeInvalid);
                default:
                    return base.HandleUnsupportedQrCode(dataKind, uri);
            }
        }

        private async Task HandleAuthenticationLink(Uri uri)
        {
            // The alert call is awaited first, so the fetch starts only after it completes.
            await AlertUserAndClosePage(AppResources.ActivationQrCodeLooksLikeAuthenticationQrCode);
            await QrCodeParser.TryFetchOfflineIdentityInformation(uri);
        }

        private async Task HandleActivationCode(Uri uri, string code)
        {
            var (message, activationInfo) = await QrCodeParser.TryFetchActivationInformation(code);
            // A null result means the fetch failed, and message then holds the alert text. On
            // success the same message is passed on as the name used in the greeting.
            if (activationInfo != null)
            {
                var viewModel = new ActivationWelcomeViewModel(message, activationInfo);
                await NavigationExtensions.PushAndReplaceRootAsync(Navigation, new ActivationWelcomePage(viewModel));
            }
            else
                await AlertUserAndClosePage(message);
        }
    }
}
