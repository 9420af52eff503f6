/*
 * Shows a message with a single action button for a view model handed to the base page. Once the
 * XAML is loaded, the label text and the button's text and command are bound by paths taken from
 * StringTable, and colours and the button style are looked up with FindResource.
 */
using App.Onboarding;
using App.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : PeachContentPage
    {
        internal MessagePage(PopPageViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
            messageLabel.SetBinding(Label.TextProperty, StringTable.GetText76());
            messageLabel.TextColor = (Color)FindResource(StringTable.GetText15());
            // Both alignments are parsed from the same StringTable text, so the message is aligned
            // the same way on both axes.
            messageLabel.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetText38());
            messageLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetText38());
            actionButton.SetBinding(Button.TextProperty, StringTable.GetText233());
            actionButton.SetBinding(Button.CommandProperty, StringTable.GetText234());
            actionButton.Style = (Style)FindResource(StringTable.GetText35());
        }

        /// <summary>
        /// Page resources win over application resources with the same key, which serve only as the
        /// fallback.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
