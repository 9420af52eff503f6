/*
 * Builds the home page in code: a padded label bound to the view model, above a Scan button whose
 * command also comes from the view model.
 */
namespace QrScanner.Views {
    using global::App.Onboarding;
    using global::App.Resources;
    using Xamarin.Forms;
    using QrScanner.Resources.Languages;
    
    
    public class HomePage : PeachContentPage {
        
        internal HomePage() : 
                base(new ApplicationsHomeViewModel()) {
            this.InitializeComponent();
        }
        
        private void InitializeComponent() {
            StackLayout stackLayout = new StackLayout();
            stackLayout.SetValue(StackLayout.SpacingProperty, 0d);

            Label label = new Label();
            label.SetBinding(Label.TextProperty, StringTable.GetText76());
            label.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            label.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetText38()));
            label.TextColor = (Color)this.FindStaticResource(StringTable.GetText15());
            label.SetValue(Label.PaddingProperty, new Thickness(20d));
            stackLayout.Children.Add(label);

            Button button = new Button();
            button.SetValue(Button.TextProperty, AppResources.Scan);
            button.SetBinding(Button.CommandProperty, StringTable.GetText228());
            button.Style = (Style)this.FindStaticResource(StringTable.GetText35());
            button.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
            stackLayout.Children.Add(button);

            this.SetValue(ContentPage.ContentProperty, stackLayout);
        }

        private object FindStaticResource(string key)
        {
            // Page-level resources take precedence; otherwise the application-wide dictionary is
            // used.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
