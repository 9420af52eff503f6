/*
 * Collects a contact form and mails it to a fixed mailbox through an SMTP relay. The submit
 * handler checks the email field, then runs SubmitForm on a worker thread behind a spinner.
 * SubmitForm records its outcome in SendStatus, and chained UI-thread continuations close the
 * spinner and then show that status in ConfirmEntry, whose OK returns to MainActivity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using MimeKit;
using MailKit.Net;
using MailKit.Security;
using MailKit;
using MailKit.Net.Smtp;

namespace QRscanner
{
	[Activity (Label = "Contact Us", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public class EmailUsActivity : Activity 
    {
        /// <summary>
        /// Written on the worker thread by SubmitForm, as either a success text or the full
        /// exception text, and read afterwards on the UI thread by ConfirmEntry.
        /// </summary>
        public string SendStatus;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.EmailUs);

            Button btnSubmit = FindViewById<Button>(Resource.Id.btnSubmitForm);

            EditText txtName = FindViewById<EditText>(Resource.Id.txtName);
            EditText txtEmail = FindViewById<EditText>(Resource.Id.txtEmail);
            EditText txtPhone = FindViewById<EditText>(Resource.Id.txtPhone);
            EditText txtMessage = FindViewById<EditText>(Resource.Id.txtMessage);

            btnSubmit.Click += async delegate (object sender, EventArgs e) {

                bool isValid = isValidEmail(txtEmail.Text);
                // Checked before the validity result so an empty field gets its own prompt;
                // otherwise an empty string would fall to the invalid-address message, since it
                // does not match the pattern.
                if (txtEmail.Text == "")
                {
                    PopupMessage("Enter email address");
                }
                else if (isValid == true)
                {

                    var progressDialog = Android.App.ProgressDialog.Show(this, "", "Submitting...", true);


                    RunOnUiThread(() => { progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner); });

                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        SubmitForm(txtName.Text, txtEmail.Text, txtPhone.Text, txtMessage.Text);

                    })
                    .ContinueWith((result) => RunOnUiThread(() =>
                    {
                        // Each continuation only posts its work to the UI queue. The dismiss is
                        // posted before the next continuation posts ConfirmEntry, so the spinner
                        // is gone before the result dialog opens.
                        progressDialog.Dismiss();

                    }))
                            .ContinueWith((result) => RunOnUiThread(() =>
                            {
                                ConfirmEntry();
                            }));

                }
                else
                {
                    PopupMessage("Email is Not Valid!");
                }

            };
        }
        /// <summary>
        /// Export exposes the method to Java by name so that a layout's onClick attribute can call
        /// it. Finish removes this screen so that Back does not return to the form.
        /// </summary>
        [Java.Interop.Export()]
        public void BackMethod(View v)
        {
            StartActivity(typeof(MainActivity));
            this.Finish();

        }
        private void ConfirmEntry()
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(this);
            dialog.SetTitle("Info");
            dialog.SetMessage(SendStatus);

            dialog.SetPositiveButton("OK", (senderAlert, args) =>
            {
                StartActivity(typeof(MainActivity));
                this.Finish();

            });

            Dialog d = dialog.Create();
            d.Show();

        }

        private void PopupMessage(string Text)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(this);
            dialog.SetTitle("Info");
            dialog.SetMessage(Text);

            // The empty handler only lets the button close the dialog, and the form keeps its text
            // for correction.
            dialog.SetPositiveButton("OK", (senderAlert, args) =>
            {

            });
            Dialog d = dialog.Create();
            d.Show();


        }
        public bool isValidEmail(string email)
        {
            return Android.Util.Patterns.EmailAddress.Matcher(email).Matches();

        }
        private void SubmitForm(string Name, string Email, string Phone, string Message)
        {
            try
            {

                var message = new MimeMessage();
                // The app's own address goes in From, so the relay sends for its own domain; the
                // person who filled in the form is the Reply-To.
                message.From.Add(new MailboxAddress("Staff Check App", "enquiries@company.example"));
                message.ReplyTo.Add(new MailboxAddress(Name, Email.Trim()));
                message.To.Add(new MailboxAddress("Staff Notification", "enquiries@company.example"));
                message.Subject = "Enquiry from Staff Check App";
                // Each field is HTML-encoded before it goes into the HTML body, so markup typed
                // into the form shows as text; for example, a message of <b> arrives as &lt;b&gt;.
                message.Body = new TextPart("html")
                {
                    Text = "Name: '" + System.Net.WebUtility.HtmlEncode(Name) + "' <br> Email: '" + System.Net.WebUtility.HtmlEncode(Email) + "' <br> Phone: '" + System.Net.WebUtility.HtmlEncode(Phone) + "' <br><br> Message: '" + System.Net.WebUtility.HtmlEncode(Message) + "' <br> "
                };
                using (var client = new SmtpClient())
                {

                    client.Connect("pro.turbo-smtp.com", 587, SecureSocketOptions.StartTls);


                    // Dropping XOAUTH2 from the advertised mechanisms keeps MailKit from choosing
                    // the OAuth method, so Authenticate uses a user name and password mechanism.
                    client.AuthenticationMechanisms.Remove("XOAUTH2");


                    client.Authenticate("SMTP_USERNAME", "SMTP_PASSWORD");

                    client.Send(message);
                    // Disconnect(true) sends QUIT before closing. The success text is set only
                    // once Send has returned without throwing.
                    client.Disconnect(true); SendStatus = "Mail Sent Sucessufully";



                }
            }
            catch (Exception ex)
            {
                // Any failure from connecting through sending ends here, and its full text becomes
                // the status the user sees.
                SendStatus = ex.ToString();

            }
        }
    }

}
