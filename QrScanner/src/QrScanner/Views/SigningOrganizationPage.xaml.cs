#pragma warning disable CC0135 // Constructor contains calls to virtual method(s)

using App.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SigningOrganizationPage : PeachContentPage
    {
        /// <summary>
        /// Only the Next button's enabled state depends on IsConsentGiven, so the view model
        /// must set it true when no agreement is shown.
        /// </summary>
        internal SigningOrganizationPage(SignDocumentViewModel viewModel)
            : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
