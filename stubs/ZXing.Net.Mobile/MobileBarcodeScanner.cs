// Stand-in for ZXing.Net.Mobile's Android scanner (ZXing.Mobile): the device's camera is StandIn.Phone.Scan.
using System.Collections.Generic;
using System.Threading.Tasks;
using StandIn;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }

    public class MobileBarcodeScanner
    {
        public static void Initialize(Android.App.Application app) { }

        // The scanner activity: completes with the code the camera sees, or null when the user backs out.
        public async Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var text = await Phone.Scan();
            return text == null ? null : new Result(text, System.Text.Encoding.UTF8.GetBytes(text), null, BarcodeFormat.QR_CODE);
        }
    }

    // Resource ids of the scanner's layouts, filled in by the app's Resource class.
    public partial class Resource
    {
        public partial class Id
        {
            public static int contentFrame;
        }

        public partial class Layout
        {
            public static int zxingscanneractivitylayout;
            public static int zxingscannerfragmentlayout;
        }
    }
}
