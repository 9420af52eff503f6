/*
 * Code-behind for a Xamarin.Forms tabbed page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : TabbedPage
    {
        public MainPage()
        {
            // Loads the page's XAML-defined content; named elements are usable only after this.
            InitializeComponent();
        }
    }
}
