/*
 * A Xamarin.Forms view that shows an organization through two bindable properties, Organization
 * and Title, and exposes four commands for its XAML to bind to. Three commands open the
 * organization's terms, privacy policy or website in the external browser, and the fourth dials
 * its phone number. The commands are created before InitializeComponent, so they already exist
 * when the XAML loads. Each command reads Organization only when it runs, so it uses whatever
 * value is bound at that moment.
 */
using System;
using System.Windows.Input;
using QrScanner.Models;
using QrScanner.Resources.Languages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrganizationContentView : ContentView
    {
        /// <summary>
        /// No default value is given, so Organization stays null until a binding or caller sets it.
        /// </summary>
        public static readonly BindableProperty OrganizationProperty = BindableProperty.Create(
            nameof(Organization),
            typeof(OrganizationVisualInfo),
            typeof(OrganizationContentView));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(OrganizationContentView));

        private readonly ICommand termsOfUseCommand;
        private readonly ICommand privacyPolicyCommand;
        private readonly ICommand visitWebsiteCommand;
        private readonly ICommand phoneNumberCommand;

        public OrganizationContentView()
        {
            this.termsOfUseCommand = new Command(() => Browser.OpenAsync(this.Organization.TermsOfServiceUri, BrowserLaunchMode.External));

            this.privacyPolicyCommand = new Command(
                () => Browser.OpenAsync(this.Organization.PrivacyPolicyUri, BrowserLaunchMode.External));

            this.visitWebsiteCommand = new Command(() => Browser.OpenAsync(this.Organization.WebsiteUri, BrowserLaunchMode.External));

            this.phoneNumberCommand = new Command(() => OpenPhone(this.Organization.PhoneNumber));

            this.InitializeComponent();
        }

        public OrganizationVisualInfo Organization
        {
            get => (OrganizationVisualInfo)this.GetValue(OrganizationProperty);

            set => this.SetValue(OrganizationProperty, value);
        }

        public string Title
        {
            get => (string)this.GetValue(TitleProperty);

            set => this.SetValue(TitleProperty, value);
        }

        public ICommand TermsOfUseCommand => this.termsOfUseCommand;

        public ICommand PrivacyPolicyCommand => this.privacyPolicyCommand;

        public ICommand VisitWebsiteCommand => this.visitWebsiteCommand;

        public ICommand PhoneNumberCommand => this.phoneNumberCommand;

        /// <summary>
        /// Tries the platform dialer first and falls back to launching a URI only on platforms that
        /// report the feature as unsupported.
        /// </summary>
        private static void OpenPhone(string phone)
        {
            try
            {
                PhoneDialer.Open(phone);
            }
            catch (FeatureNotSupportedException)
            {
                // Builds the URI from the resource scheme prefix and the trimmed number; if the
                // result is not a valid absolute URI, the tap does nothing.
                if (Uri.TryCreate(AppResources.WindowsPhoneScheme + phone.Trim(), UriKind.Absolute, out var uri))
                {
                    Launcher.OpenAsync(uri);
                }
            }
        }
    }
}
