/*
 * Scans a QR code and routes the user to a status screen. The scan button reads one QR code, then
 * CheckScannedCode runs on a worker thread behind a spinner. It asks a web service for the
 * matching record and starts ActiveActivity or InactiveActivity with the record's fields as
 * extras, while the continuation closes the spinner and reports any failure as a toast. Exported
 * handlers, bound by name to layout click attributes, open the dialler, a map, the contact form or
 * the help screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using ZXing.Mobile;
using Android.Widget;
using System.Data;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;


namespace QRscanner
{
    [Activity(Label = "Staff QR scanner", MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class MainActivity : Activity
    {
		protected override void OnCreate (Bundle bundle)
		{
            // Must come before SetContentView, after which Android refuses window feature
            // requests.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            base.OnCreate (bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.Main);

            
            Button scanButton = FindViewById<Button>(Resource.Id.btnScan);

            // The scanner needs the Application context registered once before Scan is called.
            MobileBarcodeScanner.Initialize(Application);

            scanButton.Click += async delegate
            {
                
                var scanner = new MobileBarcodeScanner();

                // Limiting the formats to QR codes means other barcode types are not decoded.
                var options = new MobileBarcodeScanningOptions
                {
                    PossibleFormats = new System.Collections.Generic.List<ZXing.BarcodeFormat>() {
                        ZXing.BarcodeFormat.QR_CODE
                    }
                };

                var resultScan = await scanner.Scan(options);

                // A null result means no code was read, and that case shows the not found toast
                // without calling the service.
                if (resultScan != null)
                {
                    var progressDialog = Android.App.ProgressDialog.Show(this, "", "Checking...", true);


                    RunOnUiThread(() => { progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner); });

                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        // This runs off the UI thread, so CheckScannedCode posts its own toast
                        // through RunOnUiThread.
                        CheckScannedCode(resultScan.Text);

                    })
                    .ContinueWith((result) => RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                        // A failed web service call is told to the user instead of being lost.
                        if (result.IsFaulted)
                            Toast.MakeText(this, result.Exception.GetBaseException().Message, ToastLength.Long).Show();

                    }));
                }
                else
                {
                    Toast.MakeText(this, "Employee not found", ToastLength.Long).Show();
                }

            };
		}

        private void CheckScannedCode(string EmpCode)
        {
            try
            {
                AGWebService.WebSrv GetData = new AGWebService.WebSrv();
                
                DataTable dtResult = GetData.CheckOperator(EmpCode);
                // Only the first row is used; an empty table means the service has no record for
                // the code.
                if (dtResult.Rows.Count > 0)
                {

                    DataRow dr = dtResult.Rows[0];

                    string vName = dr["Name"].ToString();
                    string vCode = dr["Code"].ToString();
                    string vStatus = dr["Status"].ToString();
                    string vAvatar = dr["Avatar"].ToString();



                    //active or inactive
                    if (vStatus == "Active")
                    {
                        

                        // Status Active opens ActiveActivity and On Hold opens InactiveActivity.
                        // Any other status starts nothing and shows no message.
                        Intent Start = new Intent(this, typeof(ActiveActivity));


                        Start.PutExtra("Name", vName);
                        Start.PutExtra("Code", vCode);
                        Start.PutExtra("Avatar", vAvatar);
                        this.StartActivity(Start);


                    }
                    else if (vStatus == "On Hold")
                    {
                       
                        Intent Start = new Intent(this, typeof(InactiveActivity));

                        Start.PutExtra("Name", vName);
                        Start.PutExtra("Code", vCode);
                        Start.PutExtra("Avatar", vAvatar);
                        this.StartActivity(Start);

                    }



                }
                else
                {
                   

                    RunOnUiThread(() => { Toast.MakeText(this, "Scanned code not recognised", ToastLength.Long).Show(); });
                }


            }
            catch (Exception er)
            {
                // Rethrowing faults the task run by the scan handler, whose continuation shows the
                // innermost exception's message.
                throw er;
            }

        }
        [Java.Interop.Export()]
        public void PhoneMethod(View v)
        {
            try
            {
                // ACTION_VIEW on a tel: address opens the dialler with the number filled in,
                // without placing the call.
                Android.Net.Uri uri = Android.Net.Uri.Parse("tel:+441632960000");
                Intent intent = new Intent(Intent.ActionView, uri);
                this.StartActivity(intent);
            }
            catch (Exception er)
            {
                throw er;
            }
        }
        [Java.Interop.Export()]
        public void EmailMethod(View v)
        {
            // Started without Finish, so Back returns to the scanner.
            this.StartActivity(typeof(EmailUsActivity));

        }

        [Java.Interop.Export()]
        public void MapsMethod(View v)
        {
            // If no app handles the geo: address, StartActivity throws and the catch opens the
            // same search as a web page instead.
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("geo:0,0?q=Example+Services+Ltd");
                Intent intent = new Intent(Intent.ActionView, uri);
                this.StartActivity(intent);
            }
            catch
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("https://www.google.co.uk/maps/search/Example+Services+Ltd?hl=en");
                Intent intent = new Intent(Intent.ActionView, uri);
                this.StartActivity(intent);

            }
        }

        [Java.Interop.Export()]
        public void HelpMethod(View v)
        {
            this.StartActivity(typeof(HelpActivity));
        }
    }
    
}
