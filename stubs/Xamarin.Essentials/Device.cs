// Stand-in for Xamarin.Essentials Platform, DeviceInfo, Connectivity and Permissions: read from the device stand-in and its settings.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using StandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Does nothing in this stub, unlike Xamarin.Essentials, where it hooks up the activity.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) { }

        public static Activity CurrentActivity => Phone.CurrentActivity;
    }

    public static class DeviceInfo
    {
        public static string Name => Build.Model;

        public static string Manufacturer => Build.Manufacturer;

        public static string Model => Build.Model;

        public static Version Version => Version.TryParse(Build.VERSION.Release, out var v) ? v
            : int.TryParse(Build.VERSION.Release, out var major) ? new Version(major, 0) : new Version(0, 0);
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Phone.Offline ? NetworkAccess.None : NetworkAccess.Internet;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();
            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class Camera : BasePermission
        {
            // The device setting camera=granted|denied says whether the user allows the camera.
            PermissionStatus Status => Phone.Setting("camera", "granted") == "denied" ? PermissionStatus.Denied : PermissionStatus.Granted;
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(Status);
            /// <summary>
            /// Shows no system prompt here; it just repeats the device setting.
            /// </summary>
            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(Status);
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();
    }
}
