/*
 * Shows an employee whose scanned code came back with status On Hold, reached from
 * MainActivity.CheckScannedCode with the name, code and photo address as intent extras. It fills
 * the text fields first, then downloads and decodes the photo off the UI thread and sets it when
 * the await returns.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using System.Net;

namespace QRscanner
{
	[Activity (Label = "Employee is inactive", Theme = "@style/Theme.Main")]			
	public class InactiveActivity : Activity 
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Has to run before SetContentView, since Android refuses window feature requests
            // after the content view is set.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Inactive);

            // Defaults cover a missing extra; for example, a missing Code extra shows 0.
            string vName = this.Intent.GetStringExtra("Name") ?? "NA";
            string vCode = this.Intent.GetStringExtra("Code") ?? "0";
            string vAvatar = this.Intent.GetStringExtra("Avatar") ?? "https://gooddonegreat.com/app/img/placeholders/avatar-150x150.png";


            TextView txtName = FindViewById<TextView>(Resource.Id.txtName);
            TextView txtID = FindViewById<TextView>(Resource.Id.txtID);
            ImageView imgEmp = FindViewById<ImageView>(Resource.Id.imgEmp);

            txtName.Text = vName;
            txtID.Text = vCode;
            // The photo downloads on a worker thread, off the UI thread; a failed download (offline,
            // unreachable or not found) shows no image.
            try
            {
                // Execution comes back on the UI thread after the await, so the bitmap can be set
                // on the view directly.
                Bitmap bitmap = await System.Threading.Tasks.Task.Run(() => GetImageBitmapFromUrl(vAvatar));
                imgEmp.SetImageBitmap(bitmap);
            }
            catch (WebException)
            {
                imgEmp.SetImageBitmap(null);
            }


        }

        // load image into android control
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            // Returned as null when zero bytes come back; BitmapFactory also yields null for data
            // that is not a decodable image.
            Bitmap imageBitmap = null;
            // load into memory from url
            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            return imageBitmap;
        }
    }
}
