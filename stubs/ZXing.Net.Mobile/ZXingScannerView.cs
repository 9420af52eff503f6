// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView: while scanning on the page shown, the device's camera (StandIn.Phone.Scan) reads codes.
using System.Threading.Tasks;
using System.Windows.Input;
using StandIn;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public static readonly BindableProperty OptionsProperty = BindableProperty.Create(nameof(Options), typeof(MobileBarcodeScanningOptions), typeof(ZXingScannerView), new MobileBarcodeScanningOptions());
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, propertyChanged: Changed);
        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true, propertyChanged: Changed);
        public static readonly BindableProperty ResultProperty = BindableProperty.Create(nameof(Result), typeof(Result), typeof(ZXingScannerView));
        public static readonly BindableProperty ScanResultCommandProperty = BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView));

        Task<string> camera;

        public ZXingScannerView()
        {
            if (Application.Current != null)
            {
                Application.Current.PageAppearing += (s, page) => Update();
                Application.Current.PageDisappearing += (s, page) => Update();
            }
        }

        public MobileBarcodeScanningOptions Options { get => (MobileBarcodeScanningOptions)GetValue(OptionsProperty); set => SetValue(OptionsProperty, value); }
        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }
        public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }
        public Result Result { get => (Result)GetValue(ResultProperty); set => SetValue(ResultProperty, value); }
        public ICommand ScanResultCommand { get => (ICommand)GetValue(ScanResultCommandProperty); set => SetValue(ScanResultCommandProperty, value); }

        static void Changed(BindableObject view, object oldValue, object newValue) => ((ZXingScannerView)view).Update();

        // The camera closes when the view stops scanning or its page leaves the screen, and opens when it is back.
        void Update()
        {
            if (camera != null && !Shown)
                Phone.CancelScan();
            else
                StartCamera();
        }

        // The camera runs while IsScanning is set and the view's page is the one on the screen.
        bool Shown
        {
            get
            {
                Element page = this;
                while (page != null && !(page is Page))
                    page = page.Parent;
                var current = Application.Current?.MainPage;
                while (current is IPageContainer<Page> container)
                    current = container.CurrentPage;
                return IsScanning && page != null && page == current;
            }
        }

        void StartCamera()
        {
            if (camera != null || !Shown)
                return;
            camera = Phone.Scan(inPage: true);
            camera.ContinueWith(scan => Seen(scan.Result), TaskScheduler.FromCurrentSynchronizationContext());
        }

        void Seen(string text)
        {
            camera = null;
            // A code the camera sees counts only while the view analyses frames on the page shown.
            if (text != null && IsAnalyzing && Shown && (Options?.PossibleFormats == null || Options.PossibleFormats.Count == 0 || Options.PossibleFormats.Contains(BarcodeFormat.QR_CODE)))
            {
                Result = new Result(text, System.Text.Encoding.UTF8.GetBytes(text), null, BarcodeFormat.QR_CODE);
                OnScanResult?.Invoke(Result);
                if (ScanResultCommand?.CanExecute(Result) == true)
                    ScanResultCommand.Execute(Result);
            }
            // No code (the user backed out of the camera): the back button goes to the activity showing the page.
            else if (text == null && Shown)
                Phone.CurrentActivity?.OnBackPressed();
            Phone.Post(StartCamera);
        }
    }
}
