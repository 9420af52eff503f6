/*
 * Runs the PIN step of device activation: the first PIN is checked against a pattern rule and
 * kept, and the second must match it before activation starts. SubmitPin switches between the two
 * entries with isEntering and sets PageMessage and PinErrorText for the page. CreateIdentity
 * awaits the key task passed to the constructor, builds an ActivationRequest with a MAC of the PIN
 * and the public key, signs its JSON and sends it. NavigateToResult then sets the root page
 * according to whether the request succeeded.
 */
using System;
using System.Threading.Tasks;
using Activation;
using App.Onboarding;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using Xamarin.Essentials;

namespace App.Activation
{
    /// <summary>
    /// Lets the user choose a PIN twice, then activates the device.
    /// </summary>
    internal sealed class PinCodeHandler : PageContext
    {
        /// <summary>
        /// Holds the first entry until the second is compared with it; after a mismatch the next
        /// entry replaces it.
        /// </summary>
        private string FirstPin;
        private readonly ActivationDetails ActivationInfo;
        private readonly Task<(ISigningClient Cryptographer, EncodedPayload KeyMaterial)> CreatePrivateKeyTask;

        public PinCodeHandler(ActivationDetails activationInfo, Task<(ISigningClient Cryptographer, EncodedPayload KeyMaterial)> privateKeyCreation)
        {
            PageMessage = AppResources.ActivationPinEnter;
            ActivationInfo = activationInfo;
            CreatePrivateKeyTask = privateKeyCreation;
        }

        /// <summary>
        /// True while the next PIN is the first entry; false while the confirming entry is awaited.
        /// </summary>
        private bool isEntering = true;

        private protected override Task<bool> SubmitPin(string pin)
        {
            if (isEntering)
            {
                // Enter first PIN.
                if (IsSecurePin(pin))
                {
                    FirstPin = pin;
                    PageMessage = AppResources.ActivationPinReEnter;
                    PinErrorText = string.Empty;

                    isEntering = false;
                    return Task.FromResult(true);
                }

                PageMessage = string.Empty;
                PinErrorText = AppResources.ActivationPinNotValid;
                return Task.FromResult(false);
            }

            // A mismatch on the second entry sets isEntering back to true, so the user starts over
            // by choosing a new first PIN.
            if (pin != FirstPin)
            {
                PinErrorText = AppResources.ActivationPinNotMatching;
                PageMessage = string.Empty;

                isEntering = true;
                return Task.FromResult(false);
            }

            // Not awaited: the call returns at its first incomplete await, and true is returned at
            // once while activation goes on.
            CreateIdentity(pin);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Declared async void, so every exception is handled here: RunGuardedAsync takes the
        /// network ones, and any other failure shows the error page.
        /// </summary>
        private async void CreateIdentity(string pin)
        {
            try
            {
                // With no connection the method returns before the loading page is pushed, so the
                // user stays on the PIN page.
                if (!await ConnectedToInternet())
                    return;

                await Navigation.PushAsync(new LoadingPage(AppResources.ApplicationBeingActivated));
                // Allow the loading page to display first
                await Task.Delay(200);
                // The key task was started when the welcome view model was created; a failure
                // inside it is rethrown by this await and reaches the catch below.
                var (cryptographer, keyMaterial) = await CreatePrivateKeyTask;
                // Only a MAC of the PIN, made with the device key, is sent, as Base64.
                var password = cryptographer.ComputeMac(pin);
                var activationAsJson = new ActivationRequest
                {
                    ActivationId = ActivationInfo.ActivationId,
                    VerificationCode = ActivationInfo.VerificationCode,
                    PublicKey = keyMaterial.GetValue(),
                    Password = Convert.ToBase64String(password),
                    Device = new DeviceDescription
                    {
                        Name = DeviceInfoSanitizer.Truncate(DeviceInfo.Name, 256),
                        Manufacturer = DeviceInfoSanitizer.Truncate(DeviceInfo.Manufacturer, 256),
                        Model = DeviceInfoSanitizer.Truncate(DeviceInfo.Model, 256),
                        UsesSecureHardware = keyMaterial.UsesSecureHardware(),
                    },
                    DateTimeUtc = DateTime.UtcNow,
                };

                // The signer is disposed when CreateIdentity returns, after RunGuardedAsync has
                // finished.
                using var encoder = await cryptographer.CreateSignerAsync();
                var signedRequest = encoder.EncodeText(JsonConvert.SerializeObject(activationAsJson));

                await RunGuardedAsync(async () =>
                {
                    var (message, succeeded) = await QrCodeParser.SendActivationAsync(signedRequest);
                    PageMessage = message;
                    NavigateToResult(succeeded);
                });
            }
            catch (Exception ex)
            {
                // A failed key, signer or response leaves the loading page for the error page.
                Crashes.TrackError(ex);
                await NavigationExtensions.PushAndReplaceRootAsync(Navigation, new ErrorPage());
            }
        }

        /// <summary>
        /// A PIN is rejected when all its digits follow the same step, such as 1111, 1234 or 9876.
        /// </summary>
        private static bool IsSecurePin(string pin)
        {
            // Needs at least two characters, since pin[1] is read before the loop. Steps are
            // differences of neighbouring digits taken mod 10: 1234 gives 1,1,1 and 9876 gives
            // 9,9,9, so both return false. 1212 gives 1 then 9 and returns true at the first
            // change.
            var previousStep = NormalizeDigit(pin[1] - pin[0]);
            for (var i = 2; i < pin.Length; i++)
            {
                var step = NormalizeDigit(pin[i] - pin[i - 1]);
                if (previousStep != step)
                    return true;

                previousStep = step;
            }

            return false;
        }

        /// <summary>
        /// On success the message page becomes root and HomePage is inserted below it, so leaving
        /// the message lands on home. On failure NotActivatedHomePage becomes root.
        /// </summary>
        private async void NavigateToResult(bool succeeded)
        {
            if (succeeded)
            {
                var viewModel = new PopPageViewModel
                {
                    PageTitle = AppResources.Success,
                    PageMessage = AppResources.ActivationConfirmationQrCodeSuccess,
                };
                var successPage = new MessagePage(viewModel);
                await NavigationExtensions.SetRootAsync(Navigation, successPage);
                var homePage = new HomePage();
                successPage.Navigation.InsertPageBefore(homePage, successPage);
            }
            else
            {
                await NavigationExtensions.SetRootAsync(Navigation, new NotActivatedHomePage());
            }
        }

        /// <summary>
        /// Maps a difference of two digits, -9 to 9, into 0 to 9. For example 3 stays 3, and -3
        /// gives -3 % 10 + 10 = 7, because C# % keeps the sign of the dividend.
        /// </summary>
        internal static int NormalizeDigit(int value)
        {
            if (value >= 0)
                return value % 10;

            return value % 10 + 10;
        }
    }
}
