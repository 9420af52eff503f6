/*
 * Builds a waiting screen whose title is fixed to the please-wait text and whose message comes
 * from the caller, passed to the base page inside an ActivationBasePage. Once the XAML is loaded,
 * the constructor styles the indicator and label in code, taking every key, binding path and value
 * text from StringTable and resolving colours through FindResource.
 */
using Activation;
using App.Resources;
using QrScanner.Views;
using QrScanner.Resources.Languages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : PeachContentPage
    {
        public LoadingPage(string pageMessage) : base(new ActivationBasePage
                                                       {
                                                           PageTitle = AppResources.PleaseWait,
                                                           PageMessage = pageMessage
                                                       })
        {
            // Must run first so that the named controls exist before they are configured.
            InitializeComponent();
            activityIndicator.Color = (Color)FindResource(StringTable.GetText18());
            messageLabel.SetBinding(Label.TextProperty, StringTable.GetText76());
            messageLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetText38());
            messageLabel.TextColor = (Color)FindResource(StringTable.GetText15());
            messageLabel.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.GetText32());
        }

        /// <summary>
        /// Page-level entries shadow application-wide ones with the same key; the application
        /// dictionary is read only when the page dictionary is absent or lacks the key.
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
