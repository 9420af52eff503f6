/*
 * Toggles the secure flag on the current activity's window: passing true clears it and allows
 * screen capture, and passing false sets it.
 */
namespace DeviceSecurity {
    using Activation;
    using Android.App;
    using Android.Views;
    
    
    internal sealed class ScreenSecurityController: IConsentHandler {
        
        public void AllowScreenCapture(bool allowed) {
            if (allowed) {
                Window window = Xamarin.Essentials.Platform.CurrentActivity.Window;
                window.ClearFlags(WindowManagerFlags.Secure);
            }
            else {
                Window window = Xamarin.Essentials.Platform.CurrentActivity.Window;
                window.AddFlags(WindowManagerFlags.Secure);
            }
        }
    }
}
