/*
 * Shows the confirmation page for signing a document from a scanned QR link, with a consent
 * message when the model asks for consent. Its NextCommand opens the PIN code page with a
 * SignUniversalLinkHandler built from the same model, URI and origin. Going back sends a signing
 * cancellation for the QR URI.
 */
using Activation;
using App.Activation;
using App.Resources;
using QrScanner.Models;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace App.Onboarding
{
    internal sealed class SignDocumentViewModel : ActivationBasePage
    {
        private readonly DocumentValidation _model;
        private readonly Uri _qrUri;
        private readonly UniversalLinkOrigin? _origin;
        private bool _isConsentGiven;
        private readonly string _consentMessage;
        private readonly bool _isConsentNeeded;
        private readonly ICommand _nextCommand;

        public SignDocumentViewModel(DocumentValidation model, Uri qrUri, UniversalLinkOrigin? origin)
        {
            _model = model;
            _qrUri = qrUri;
            _origin = origin;
            // When the model needs no consent, IsConsentGiven starts true. Only a model that needs
            // consent starts it false, leaving the user to set it.
            _isConsentGiven = !_model.IsConsentNeeded;

            PageTitle = AppResources.SignPageTitle;
            PageMessage = string.Format(AppResources.SignConfirmationMessage,
                                        model.DocumentVisualInfo.Name,
                                        model.DocumentVisualInfo.DocumentDescription);
            HasBackButton = true;

            _isConsentNeeded = _model.IsConsentNeeded;
            _consentMessage = CreateConsentMessage(model);
            _nextCommand = new Command(ExecuteNextCommand);
        }

        #region Implementation

        /// <summary>
        /// FullName selects the full-name wording, and every other data level selects the
        /// full-name-and-NIN wording. The result is formatted into the signing consent text along
        /// with the organization name.
        /// </summary>
        private static string CreateConsentMessage(DocumentValidation model)
        {
            string consentText =
                model.ConsentData == SharedDataLevel.FullName ?
                    AppResources.ConsentFullName : AppResources.ConsentFullNameAndNin;

            return string.Format(AppResources.ConsentSigning,
                                 consentText,
                                 model.DocumentVisualInfo.Name);
        }

        private async void ExecuteNextCommand(object obj)
        {
            // The handler gets the same URI, model and origin, so the PIN step signs the document
            // this page described.
            var pinCodePage = new PinCodePage(new SignUniversalLinkHandler(_qrUri, _model, _origin));
            await NavigationExtensions.PushAndReplaceRootAsync(Navigation, pinCodePage);
        }

        #endregion

        #region Members

        /// <summary>
        /// Organization is the same DocumentVisualInfo whose Name and DocumentDescription fill
        /// PageMessage in the constructor.
        /// </summary>
        public OrganizationVisualInfo Organization => _model.DocumentVisualInfo;

        public string ConsentMessage => _consentMessage;

        public bool IsConsentNeeded => _isConsentNeeded;

        public bool IsConsentGiven
        {
            get => _isConsentGiven;
            set => this.PropertyChange(ref _isConsentGiven, value, StringTable.GetText274());
        }

        public ICommand NextCommand => _nextCommand;

        #endregion

        #region Overrides

        /// <summary>
        /// Going back tells the service the user cancelled signing.
        /// </summary>
        internal override async void OnBackPressed()
        {
            // Nothing runs after this await, so ConfigureAwait(false) only keeps the continuation
            // from returning to the original context.
            await UniversalLinkService.SendUserCanceledSigning(_qrUri).ConfigureAwait(false);
        }

        #endregion
    }
}
