/*
 * Confirms a login to the organization named in an OrganizationVerificationResponse, then moves on
 * to PIN entry. The page exposes the organization's visual info for display and puts its name into
 * the message. When NextCommand runs, it passes the authentication URL, the link origin and the
 * verification code to a LoginPinHandler.
 */
using System;
using System.Windows.Input;
using Activation;
using App.Activation;
using QrScanner.Models;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using Xamarin.Forms;

namespace App.Onboarding
{
    /// <summary>
    /// Asks the user to confirm a login to an organization before entering the PIN.
    /// </summary>
    internal sealed class LoginConfirmationPage : ActivationBasePage
    {
        private readonly ICommand nextCommand;
        private readonly Uri AuthenticationQrCodeUrl;
        private readonly string verificationCode;
        private readonly UniversalLinkOrigin? LinkOrigin;

        /// <summary>
        /// Used when there is no link origin: it passes default, which is null for the nullable
        /// origin, and unlike the other constructor it shows a back button.
        /// </summary>
        public LoginConfirmationPage(OrganizationVerificationResponse identity, Uri authenticationQrCodeUrl) : this(identity, authenticationQrCodeUrl, default)
        {
            HasBackButton = true;
        }

        public LoginConfirmationPage(OrganizationVerificationResponse identity, Uri authenticationQrCodeUrl, UniversalLinkOrigin? linkOrigin)
        {
            nextCommand = new Command(ExecuteNextCommand);
            Organization = identity.OrganizationVisualInfo;
            AuthenticationQrCodeUrl = authenticationQrCodeUrl;
            verificationCode = identity.VerificationCode;
            LinkOrigin = linkOrigin;
            PageTitle = AppResources.ApplicationLoginPageTitle;
            PageMessage = string.Format(AppResources.LoginConfirmationMessage, Organization.Name);
        }

        public ICommand NextCommand => nextCommand;
        public OrganizationVisualInfo Organization { get;  }

        private async void ExecuteNextCommand(object obj)
        {
            // The PIN page replaces the navigation root, so back navigation cannot return to this
            // confirmation page.
            var page = new PinCodePage(new LoginPinHandler(AuthenticationQrCodeUrl, LinkOrigin, verificationCode));
            await NavigationExtensions.PushAndReplaceRootAsync(Navigation, page);
        }
    }
}
