/*
 * Hands a new WelcomeViewModel to the base page constructor, then loads the page's XAML, which is
 * compiled ahead of time.
 */
using App.Onboarding;
using Xamarin.Forms;

namespace QrScanner.Views
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotActivatedHomePage : PeachContentPage
    {
        public NotActivatedHomePage() : base(new WelcomeViewModel())
        {
            InitializeComponent();
        }
    }
}
