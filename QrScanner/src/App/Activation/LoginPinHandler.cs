using System;
using System.Threading.Tasks;
using Activation;
using QrScanner.Models;

namespace App.Activation
{
    /// <summary>
    /// The PIN step of a login to an organisation: the PIN is sent signed with the login request.
    /// </summary>
    internal sealed class LoginPinHandler : AuthenticationPageBase
    {
        private readonly string verificationCode;

        public LoginPinHandler(Uri scannedUri, UniversalLinkOrigin? universalLinkOrigin, string verificationCode)
            : base(scannedUri, universalLinkOrigin)
        {
            this.verificationCode = verificationCode;
        }

        private protected override Task<AuthenticationResult> VerifyPin(string pin)
        {
            return SigningLookup.ResolveLinkAsync(ScannedUri, UniversalLinkOrigin, verificationCode, pin);
        }

        private protected override Task PrepareAuthentication()
        {
            return Task.CompletedTask;
        }
    }
}
