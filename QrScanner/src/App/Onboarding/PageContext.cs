using System;
using System.Threading.Tasks;
using Activation;
using QrScanner.Views;

namespace App.Onboarding
{
    /// <summary>
    /// The binding context of the PIN page: the PIN pad hands each complete PIN to SubmitPin, and a
    /// refused PIN is told in PinErrorText.
    /// </summary>
    internal abstract class PageContext : ActivationBasePage
    {
        private string pinErrorText;

        /// <summary>
        /// Bound to PinPadView.PinValidator; true when the PIN was taken.
        /// </summary>
        public Func<string, Task<bool>> PinValidator => SubmitPin;

        public string PinErrorText { get => pinErrorText; set => PropertyChange(ref pinErrorText, value); }

        private protected abstract Task<bool> SubmitPin(string pin);

        /// <summary>
        /// Replaces the stack with an error page that shows the message.
        /// </summary>
        private protected Task ShowErrorPageAsync(string message)
        {
            return NavigationExtensions.PushAndReplaceRootAsync(Navigation, new ErrorPage(message));
        }
    }
}
