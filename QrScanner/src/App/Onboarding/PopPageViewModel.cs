/*
 * Base for pages with a single button: by default the button reads OK and pops the current page,
 * while subclasses can pass their own command and label through the protected constructor.
 */
using Activation;
using QrScanner.Resources.Languages;
using Xamarin.Forms;

namespace App.Onboarding
{
    internal class PopPageViewModel : ActivationBasePage
    {
        private readonly Command _command;
        private readonly string _buttonText;

        public PopPageViewModel()
        {
            _command = new Command(HandlePressDone);
            _buttonText = AppResources.OK;
        }

        protected PopPageViewModel(Command command, string buttonText)
        {
            _command = command;
            _buttonText = buttonText;
        }

        public Command Command => _command;
        public string ButtonText => _buttonText;

        private async void HandlePressDone()
        {
            await Navigation.PopAsync();
        }

    }
}
