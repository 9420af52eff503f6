/*
 * Code-behind for a page that builds its view model and makes it the source for the page's
 * bindings.
 */
using QrScanner.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanCodePage : ContentPage
    {
        private ScanCodeViewModel viewModel;

        public ScanCodePage()
        {
            InitializeComponent();

            // The same instance is kept in the field and set as BindingContext, and it receives
            // the page's Navigation.
            BindingContext = viewModel = new ScanCodeViewModel
            {
                Navigation = Navigation
            };
        }
    }
}
