/*
 * Routes the outcome of a signing session or an authentication request to the next screen. Each
 * handler runs the caller's action only for the valid outcome. Every other known outcome first
 * opens the return URL given at construction, then either resets navigation to the device's start
 * page or shows an error page with a localized message. Unrecognized values throw
 * InvalidOperationException, with the status formatted into a resource message.
 */
using System;
using System.Threading.Tasks;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using Xamarin.Forms;
using ContentPage = Xamarin.Forms.ContentPage;

namespace Activation
{
    /// <summary>
    /// Holds the navigation stack and return URL used by every non-valid branch; both are set once
    /// in the constructor.
    /// </summary>
    internal sealed class SessionResultHandler
    {
        private readonly INavigation _navigation;
        private readonly Uri _returnUrl;

        public SessionResultHandler(INavigation navigation, Uri returnUrl)
        {
            _navigation = navigation;
            _returnUrl = returnUrl;
        }

        /// <summary>
        /// Returns the chosen branch's task without awaiting it, so the caller awaits whichever
        /// path runs; validAction is invoked only for SigningResult.Valid.
        /// </summary>
        public Task HandleSessionResult(SigningResult status, Func<Task> validAction)
        {
            switch (status)
            {
                case SigningResult.Valid:
                    return validAction();
                case SigningResult.InvalidSessionId:
                    return HandleInvalidSigningSessionId();
                case SigningResult.SessionCompleted:
                    return NavigateToErrorPageAsync(AppResources.SessionAlreadySigned);
                // A missing device goes back to the start page instead of an error page.
                case SigningResult.DeviceNotFound:
                    return NavigateToMainPageAsync();
                case SigningResult.CertificateInvalid:
                    return HandleInvalidCertificateError();
                case SigningResult.SignerNotRequested:
                    return NavigateToErrorPageAsync(AppResources.SigningSignerNotRequestedMessage);
                case SigningResult.SignerUnderAge:
                    return NavigateToErrorPageAsync(AppResources.SigningSignerUnderAgeMessage);
                default:
                    throw new InvalidOperationException(string.Format(AppResources.UnknownMobileIdSigningSessionStatus, status));
            }
        }

        /// <summary>
        /// Authentication counterpart of HandleSessionResult: InvalidRequestId shows the same
        /// message as an invalid signing session ID.
        /// </summary>
        public Task HandleRequestResult(AuthenticationResult status, Func<Task> validAction)
        {
            switch (status)
            {
                case AuthenticationResult.Valid:
                    return validAction();
                case AuthenticationResult.InvalidRequestId:
                    return HandleInvalidSigningSessionId();
                case AuthenticationResult.DeviceNotFound:
                    return NavigateToMainPageAsync();
                case AuthenticationResult.CertificateInvalid:
                    return HandleInvalidCertificateError();
                default:
                    throw new InvalidOperationException(string.Format(AppResources.UnknownMobileIdSigningSessionStatus, status));
            }
        }

        /// <summary>
        /// Opens the return URL before replacing the navigation root with the page chosen by
        /// DeviceService.GetStartPageAsync, so the two steps run in that order.
        /// </summary>
        private async Task NavigateToMainPageAsync()
        {
            await UniversalLinkService.OpenAsync(_returnUrl);
            await NavigationExtensions.SetRootAsync(_navigation, await DeviceService.GetStartPageAsync());
        }

        private Task HandleInvalidSigningSessionId()
        {
            return NavigateToErrorPageAsync(AppResources.InvalidSignSessionCode);
        }

        private Task HandleInvalidCertificateError()
        {
            return NavigateToErrorPageAsync(AppResources.AuthenticationCertificateInvalidMessage);
        }

        /// <summary>
        /// Opens the return URL, then shows the error page via PushAndReplaceRootAsync; every error
        /// outcome passes through here with its message.
        /// </summary>
        private async Task NavigateToErrorPageAsync(string description)
        {
            await UniversalLinkService.OpenAsync(_returnUrl);
            await NavigationExtensions.PushAndReplaceRootAsync(_navigation, new ErrorPage(description));
        }
    }
}
