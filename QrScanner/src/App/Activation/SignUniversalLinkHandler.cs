/*
 * Runs the signing step for a scanned universal link on a PIN authentication page, sending the
 * scanned URI, the document validation model and the origin to the universal link service on each
 * attempt. PrepareAuthentication first tries without a PIN and passes the outcome to
 * SessionResultHandler, giving it ShowStartPage as a fallback. A blocked access and a back press
 * both report a user cancellation for the scanned URI.
 */
using System;
using System.Threading.Tasks;
using Activation;
using QrScanner.Models;

namespace App.Activation
{
    internal sealed class SignUniversalLinkHandler : AuthenticationPageBase
    {
        private readonly DocumentValidation _model;

        public SignUniversalLinkHandler(Uri scannedUri, DocumentValidation model, UniversalLinkOrigin? origin)
            : base(scannedUri, origin)
        {
            _model = model;
            HasBackButton = true;
        }

        #region Overrides

        private protected override Task<AuthenticationResult> VerifyPin(string pin)
        {
            return UniversalLinkService.SignAndProgressToNextState(ScannedUri, _model, UniversalLinkOrigin, pin);
        }

        private protected override async Task PrepareAuthentication()
        {
            // A null PIN is passed here; VerifyPin makes the same call with the PIN the user
            // typed.
            var result = await UniversalLinkService.SignAndProgressToNextState(ScannedUri, _model, UniversalLinkOrigin, null);
            await new SessionResultHandler(Navigation, ScannedUri).HandleRequestResult(result, ShowStartPage);
        }

        private protected override async void OnAccessBlocked()
        {
            await UniversalLinkService.SendUserCanceledSigning(ScannedUri);
        }

        /// <summary>
        /// Going back reports a user cancellation to the service.
        /// </summary>
        internal override async void OnBackPressed()
        {
            await UniversalLinkService.SendUserCanceledSigning(ScannedUri);
        }

        #endregion

        /// <summary>
        /// ShowStartPage makes whatever page the device service returns the new navigation root.
        /// </summary>
        private async Task ShowStartPage()
        {
            await NavigationExtensions.SetRootAsync(Navigation, await DeviceService.GetStartPageAsync());
        }
    }
}
