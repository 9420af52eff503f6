/*
 * Shows the greeting after an activation code is accepted, and starts creating the device key at
 * once on a thread-pool task. The task is not awaited here. It is handed to PinCodeHandler
 * together with the activation details, so key creation overlaps the user reading the greeting and
 * choosing a PIN.
 */
using System.Threading.Tasks;
using Activation;
using App.Activation;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using Xamarin.Forms;

namespace App.Onboarding
{
    /// <summary>
    /// Greets the user and leads to the PIN choice, while the device key is created in the background.
    /// </summary>
    internal sealed class ActivationWelcomeViewModel : ActivationBasePage
    {
        private readonly Command nextCommand;
        private readonly ActivationDetails ActivationInfo;
        private readonly Task<(ISigningClient Cryptographer, EncodedPayload KeyMaterial)> CreatePrivateKeyTask;

        public ActivationWelcomeViewModel(string userGivenName, ActivationDetails activationInfo)
        {
            PageTitle = AppResources.Success;
            PageMessage = string.Format(AppResources.ActivationQrCodeUserGreetings, userGivenName);
            nextCommand = new Command(ExecuteNextCommand);
            ActivationInfo = activationInfo;
            CreatePrivateKeyTask = GetCreatePrivateKeyTask();
        }

        public Command NextCommand => nextCommand;

        private async void ExecuteNextCommand()
        {
            // Replacing the root means back navigation cannot return to this greeting.
            await NavigationExtensions.PushAndReplaceRootAsync(Navigation, new PinCodePage(new PinCodeHandler(ActivationInfo, CreatePrivateKeyTask)));
        }

        private static Task<(ISigningClient Cryptographer, EncodedPayload KeyMaterial)> GetCreatePrivateKeyTask()
        {
            // Any exception from resolving the client or creating the key stays inside the task
            // until PinCodeHandler awaits it.
            return Task.Run(() =>
            {
                var cryptographer = DependencyService.Get<ISigningClient>();
                var keyMaterial = cryptographer.CreateKeyMaterial();
                return (cryptographer, keyMaterial);
            });
        }
    }
}
