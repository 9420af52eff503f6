using Activation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using DeviceSecurity;
using Xamarin.Forms;

namespace QrScanner.Droid
{
    /// <summary>
    /// The eID app's start: sets up Xamarin.Essentials and Xamarin.Forms, registers the platform classes and
    /// runs the app. https links open this activity; FormsAppCompatActivity hands them to
    /// App.OnAppLinkRequestReceived, the start intent's as well as later ones (OnNewIntent).
    /// </summary>
    // The activity handles rotation itself, so the running Forms app is not started again.
    [Activity(Label = "QrScanner", MainLauncher = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "https", AutoVerify = true)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            DependencyService.Register<IStatusProvider, RootDetector>();
            DependencyService.Register<ISigningClient, KeyStoreManager>();
            DependencyService.Register<IConsentHandler, ScreenSecurityController>();
            DependencyService.Register<IHttpHandlerProvider, HttpHandlerFactory>();

            LoadApplication(new App());
        }
    }
}
