/*
 * Builds a welcome screen in code: a scroll view holds a title bound by path and a fixed message,
 * and a Next button below it has its command bound by path. Colors and the button style come from
 * FindStaticResource, which checks page resources before application ones.
 */
using App.Onboarding;
using App.Resources;
using QrScanner.Resources.Languages;
using Xamarin.Forms;

namespace QrScanner.Views
{
    public class ActivationWelcomePage : PeachContentPage
    {
        internal ActivationWelcomePage(ActivationWelcomeViewModel model) : base(model)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Button sits below the scroll view, so it stays visible while the text scrolls.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new StackLayout
            {
                Spacing = 0d
            };

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                IsClippedToBounds = true,
                Margin = new Thickness(0d, -20d, 0d, 0d),
                Padding = new Thickness(20d, 40d, 20d, 0d)
            };

            var contentLayout = new StackLayout
            {
                Spacing = 0d
            };

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, StringTable.GetText76());
            titleLabel.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetText38()));
            titleLabel.TextColor = (Color)this.FindStaticResource(StringTable.GetText15());
            contentLayout.Children.Add(titleLabel);

            var messageLabel = new Label();
            messageLabel.SetValue(Label.TextProperty, AppResources.ActivationWelcomeMessage);
            messageLabel.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetText38()));
            messageLabel.TextColor = (Color)this.FindStaticResource(StringTable.GetText15());
            contentLayout.Children.Add(messageLabel);

            scrollView.Content = contentLayout;
            rootLayout.Children.Add(scrollView);

            var nextButton = new Button
            {
                VerticalOptions = LayoutOptions.End,
                Text = AppResources.Next
            };
            nextButton.SetBinding(Button.CommandProperty, StringTable.GetText220());
            nextButton.Style = (Style)this.FindStaticResource(StringTable.GetText35());
            rootLayout.Children.Add(nextButton);

            this.Content = rootLayout;
        }

        /// <summary>
        /// Looks in this page's resources first, then falls back to the application dictionary,
        /// whose indexer throws if the key is missing there too.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // A page with no dictionary of its own falls straight through to the application
            // lookup.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
