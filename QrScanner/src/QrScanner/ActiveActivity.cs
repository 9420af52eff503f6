/*
 * Shows an employee whose scanned code came back with status Active. The name, code and photo
 * address arrive as intent extras set by MainActivity.CheckScannedCode. The text fields are filled
 * at once and the photo is fetched afterwards, so the screen appears before the download ends.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using System.Net;

namespace QRscanner
{
	[Activity (Label = "Employee is active", MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.Main")]			
	public class ActiveActivity : Activity 
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // The no-title feature must be requested before SetContentView, because Android
            // rejects window feature requests once the content is set.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Active);

            // Each missing extra falls back to a default, so the screen still shows something when
            // it is opened without extras.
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
                // The await resumes on the UI thread, which is where the ImageView may be changed.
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
            // Stays null when the download returns no bytes. DecodeByteArray also gives null for
            // bytes it cannot decode, and SetImageBitmap(null) leaves the view empty.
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
