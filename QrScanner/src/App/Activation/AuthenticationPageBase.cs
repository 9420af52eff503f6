/*
 * An abstract base for a PIN-entry page whose subclasses supply how a PIN is checked (VerifyPin)
 * and a PrepareAuthentication step. The sealed SubmitPin marks the page busy, checks the PIN, and
 * turns each AuthenticationResult into navigation, error text or alerts. A true result means the
 * flow has left this page or is finished, and false means the user stays and may retry. Probe and
 * transient failures show their own pages and return false.
 */
using Activation;
using App.Onboarding;
using App.Resources;
using Microsoft.AppCenter.Analytics;
using QrScanner.Models;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace App.Activation
{
    internal abstract class AuthenticationPageBase : PageContext
    {
        private readonly Uri scannedUri;
        private readonly UniversalLinkOrigin? universalLinkOrigin;

        private protected abstract Task<AuthenticationResult> VerifyPin(string pin);
        private protected abstract Task PrepareAuthentication();

        private protected AuthenticationPageBase(Uri scannedUri, UniversalLinkOrigin? universalLinkOrigin)
        {
            PageTitle = AppResources.AuthenticationPageTitle;
            PageMessage = AppResources.AuthenticationPinEnter;

            this.scannedUri = scannedUri;
            this.universalLinkOrigin = universalLinkOrigin;
        }

        private protected Uri ScannedUri => scannedUri;
        private protected UniversalLinkOrigin? UniversalLinkOrigin => universalLinkOrigin;

        /// <summary>
        /// IsBusy is reset in the finally block on every path. Exceptions other than ProbeException
        /// and transient ones propagate to the caller.
        /// </summary>
        private protected sealed override async Task<bool> SubmitPin(string pin)
        {
            IsBusy = true;

            // Let UI update
            await Task.Yield();

            try
            {
                try
                {
                    AuthenticationResult result = await VerifyPin(pin);

                    return await HandlePinResult(result);
                }
                catch (ProbeException)
                {
                    await DeviceService.PushMessagePageAsync(Navigation);
                }
                catch (Exception e) when (ExceptionExtensions.IsTransient(e))
                {
                    await DeviceService.ShowConnectionFailureAsync(Navigation);
                }
            }
            finally
            {
                IsBusy = false;
            }

            // This line is reached only after one of the two handled exceptions.
            return false;
        }

        private async Task<bool> HandlePinResult(AuthenticationResult result)
        {
            // The entry prompt is cleared before any outcome, so retries show only PinErrorText.
            PageMessage = string.Empty;

            switch (result)
            {
                case AuthenticationResult.Valid:
                // An invalid request id is handled like success: the root is replaced with the
                // start page and the flow ends.
                case AuthenticationResult.InvalidRequestId:
                    {
                        await NavigationExtensions.SetRootAsync(Navigation, await DeviceService.GetStartPageAsync());

                        return true;
                    }
                case AuthenticationResult.BadPinTryAgain:
                    PinErrorText = AppResources.AuthenticationPinNotMatching;

                    return false;
                case AuthenticationResult.BadPinTryOnce:
                    PinErrorText = AppResources.AuthenticationPinNotMatchingLastTry;

                    // The alert task is discarded, so false is returned while the alert is still
                    // open.
                    _ = Application.Current.MainPage.DisplayAlert(AppResources.AuthenticationPinNotMatchingAlertTitle, AppResources.AuthenticationPinLastTryAlert, AppResources.OK);

                    return false;
                case AuthenticationResult.BadPinBlocked:
                    // The order matters: the subclass hook runs before the device is reset, and
                    // the root is replaced before the alert is awaited.
                    Analytics.TrackEvent(StringTable.GetText336());

                    OnAccessBlocked();

                    DeviceService.ResetDevice();

                    await NavigationExtensions.SetRootAsync(Navigation, new NotActivatedHomePage());

                    await Application.Current.MainPage.DisplayAlert(AppResources.AuthenticationPinNotMatchingAlertTitle, AppResources.AuthenticationPinTriesExceededAlert, AppResources.OK);

                    return true;
                case AuthenticationResult.DeviceNotFound:
                    await DeviceService.ShowMissingActivationAsync(Navigation);

                    return true;
                case AuthenticationResult.CertificateInvalid:
                    await ShowErrorPageAsync(AppResources.AuthenticationCertificateInvalidMessage);

                    return true;
                // Any unlisted result ends the flow without UI.
                default:
                    return true;
            }
        }

        /// <summary>
        /// This hook does nothing by default and runs before ResetDevice when access is blocked.
        /// </summary>
        private protected virtual void OnAccessBlocked()
        {
        }
    }
}
