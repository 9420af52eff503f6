// Stand-in for Xamarin.Forms' Android platform start (Xamarin.Forms.Forms.Init): the platform services, device
// info, system resources, ticker and alerts of the real Xamarin.Forms package, served by the device stand-in.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // The idiom is fixed to Phone in this stub; Xamarin.Forms on Android picks Tablet, TV
            // or Watch from the device's configuration.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, ShowAlert);
            IsInitialized = true;
        }

        // The alert dialog: the device shows it; its negative (cancel) button first, then the positive one.
        static void ShowAlert(Page page, AlertArguments arguments)
        {
            var buttons = arguments.Accept == null ? new[] { arguments.Cancel } : new[] { arguments.Cancel, arguments.Accept };
            Phone.Dialog(arguments.Title, arguments.Message, buttons)
                .ContinueWith(choice => arguments.SetResult(arguments.Accept != null && choice.Result == arguments.Accept), TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Phone.OnMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light in this stub; Xamarin.Forms on Android reads the device's
        /// night-mode setting and can report Dark.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Phone.PostDelayed(() => { if (callback()) StartTimer(interval, callback); }, (int)interval.TotalMilliseconds);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        // Android's text sizes in scaled pixels.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 14, NamedSize.Title => 24,
            NamedSize.Subtitle => 16, _ => 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// A failed status throws HttpRequestException in this stub, where Xamarin.Forms logs a
        /// warning and returns null; here the whole body is also read into memory before the stream
        /// is returned.
        /// </summary>
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        /// <summary>
        /// Every scheme goes to the browser in this stub; Xamarin.Forms on Android starts a VIEW
        /// intent, so a tel: or mailto: link opens the app that handles it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.HandOff("browser", uri.AbsoluteUri);

        public void QuitApplication() => Phone.CurrentActivity?.Finish();

        // A native view's size: text at about half its font size a character wide, wrapped to the width offered.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? (view as Entry)?.Placeholder;
            var font = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? (view as Entry)?.FontSize ?? 14;
            if (text == null)
                return new SizeRequest(new Size(40, 40));
            var width = Math.Max(1, text.Length) * font * 0.55;
            var lines = double.IsInfinity(widthConstraint) || widthConstraint <= 0 ? 1 : Math.Ceiling(width / widthConstraint);
            return new SizeRequest(new Size(Math.Min(width, double.IsInfinity(widthConstraint) ? width : widthConstraint), lines * font * 1.4 + (view is Label ? 0 : 20)));
        }
    }

    // The app's own files (the image cache) in its data folder on the device.
    class AppStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Phone.DataFolder, "files", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    // Animations finish at once on this screen.
    class AndroidTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer() => Phone.Post(SendFinish);

        protected override void DisableTimer() { }
    }

    // A phone of 360 x 640 points at two pixels a point.
    class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(720, 1280);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 2;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary
        {
            [Device.Styles.TitleStyleKey] = Device.Styles.TitleStyle,
            [Device.Styles.SubtitleStyleKey] = Device.Styles.SubtitleStyle,
            [Device.Styles.BodyStyleKey] = Device.Styles.BodyStyle,
            [Device.Styles.ListItemTextStyleKey] = Device.Styles.ListItemTextStyle,
            [Device.Styles.ListItemDetailTextStyleKey] = Device.Styles.ListItemDetailTextStyle,
            [Device.Styles.CaptionStyleKey] = Device.Styles.CaptionStyle
        };
    }
}
