/*
 * Shows an error message on a page with a back button; the public constructors choose the message
 * and title and pass them to one private constructor.
 */
using Activation;
using QrScanner.Resources.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPage : PeachContentPage
    {
        /// <summary>
        /// The title is passed as null.
        /// </summary>
        public ErrorPage(string message)
            : this(message, null)
        { }

        public ErrorPage()
            : this(AppResources.DefaultErrorMessage, AppResources.ErrorPageTitle)
        { }

        private ErrorPage(string message, string title)
            : base(new ActivationBasePage { PageTitle = title, HasBackButton = true })
        {
            // Must run before the next line, because it creates the ErrorMessage element from the
            // XAML.
            this.InitializeComponent();
            this.ErrorMessage.Text = message;
        }
    }
}
