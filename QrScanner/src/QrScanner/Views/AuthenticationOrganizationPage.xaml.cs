/*
 * Builds an organization screen in code: an OrganizationContentView inside a scroll view has its
 * organization and title bound by path, and a styled Next button below it has a bound command.
 * Styles resolve through FindStaticResource, which checks page resources first.
 */
using App.Onboarding;
using App.Resources;
using QrScanner.Resources.Languages;
using Xamarin.Forms;

namespace QrScanner.Views
{
    public class AuthenticationOrganizationPage : PeachContentPage
    {
        internal AuthenticationOrganizationPage(LoginConfirmationPage model) : base(model)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Bindings use string paths, so they resolve against whatever binding context the page
        /// carries.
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
                Margin = new Thickness(0d, -20d, 0d, 0d)
            };

            var organizationView = new OrganizationContentView();
            organizationView.SetBinding(OrganizationContentView.OrganizationProperty, StringTable.GetText71());
            organizationView.SetBinding(OrganizationContentView.TitleProperty, StringTable.GetText76());

            scrollView.Content = organizationView;
            rootLayout.Children.Add(scrollView);

            var nextButton = new Button
            {
                VerticalOptions = LayoutOptions.End,
                Text = AppResources.Next
            };
            nextButton.Style = (Style)this.FindStaticResource(StringTable.GetText35());
            nextButton.SetBinding(Button.CommandProperty, StringTable.GetText220());
            rootLayout.Children.Add(nextButton);

            this.Content = rootLayout;
        }

        /// <summary>
        /// Page resources win over application ones; a key found in neither makes the application
        /// indexer throw.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // If the page has no dictionary or lacks the key, the lookup moves on to the
            // application resources.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
