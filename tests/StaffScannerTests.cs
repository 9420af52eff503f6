/*
 * Drives the staff scanner app on a new device folder for each test. The tests cover scanning
 * codes that open the active or inactive employee screens or report failures, an offline scan, and
 * the contact form, whose message is read back from the mail server's folder. They also check the
 * call and map buttons and the help tabs across a rotation. The constructor boots the app and
 * Dispose shuts it down and deletes the folder. MailFolder finds the mail server's settings by
 * walking up from the test binaries.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIn;
using Xunit;

namespace Tests
{
    // The staff QR scanner started at QRscanner.MainActivity on a new device folder. The contact form needs the
    // mail server of stubs/start-servers.sh.
    public class StaffScannerTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "staff-" + Guid.NewGuid().ToString("N"));

        public StaffScannerTests() => Phone.Boot(typeof(QRscanner.MainActivity), folder);

        public void Dispose()
        {
            Phone.Shutdown();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ScanOpensTheScreenOfTheEmployeesStatus()
        {
            Phone.Do("tap btnScan");
            // Code 1001 opens the active-employee screen with a 16x16 photo, and 1002 opens the
            // inactive one.
            var screen = Phone.Do("scan 1001");
            Assert.Contains("QRscanner.ActiveActivity", screen);
            Assert.Contains("Mary Byrne", screen);
            Assert.Contains("[image 16x16]", screen);

            Phone.Do("back");
            Phone.Do("tap btnScan");
            screen = Phone.Do("scan 1002");
            Assert.Contains("QRscanner.InactiveActivity", screen);
            Assert.Contains("John Walsh", screen);

            Phone.Do("back");
            Phone.Do("tap btnScan");
            Assert.Contains("Scanned code not recognised", Phone.Do("scan 9999"));

            // No back is needed here, because the unrecognised code left the app on the main
            // screen.
            Phone.Do("tap btnScan");
            // A scan with no code reports that the employee was not found and stays on the main
            // screen.
            screen = Phone.Do("scan");
            Assert.Contains("Employee not found", screen);
            Assert.Contains("QRscanner.MainActivity", screen);

            // A photo that cannot be downloaded leaves the employee shown without one.
            Phone.Do("tap btnScan");
            screen = Phone.Do("scan 1004");
            Assert.Contains("Kate Doyle", screen);
            Assert.DoesNotContain("[image", screen);
        }

        [Fact]
        public void OfflineScanTellsTheFailure()
        {
            // Boots again on the same folder with the network switched off, so the scan's download
            // fails.
            Phone.Boot(typeof(QRscanner.MainActivity), folder, new System.Collections.Generic.Dictionary<string, string> { ["network"] = "off" });
            Phone.Do("tap btnScan");
            var screen = Phone.Do("scan 1001");
            Assert.Contains("toast: Unable to resolve host", screen);
            // The failure also leaves no progress indicator on screen.
            Assert.DoesNotContain("(progress:", screen);
        }

        [Fact]
        public void ContactFormIsMailedAndReturnsToMain()
        {
            Phone.Do("tap Email Us");
            Assert.Contains("Enter email address", Phone.Do("tap Submit"));
            Phone.Do("dialog OK");
            Phone.Do("type txtEmail ann@example");
            // An address with no dot after the @ is refused.
            Assert.Contains("Email is Not Valid!", Phone.Do("tap Submit"));
            Phone.Do("dialog OK");

            // The random text makes the new message recognisable among any files already in the
            // mail folder.
            string mail = MailFolder(), text = "Call me " + Guid.NewGuid().ToString("N");
            // The files present before sending are recorded, so Except(before).Single() finds
            // exactly the new message and fails if none or more than one appeared.
            var before = Directory.GetFiles(mail);
            Phone.Do("type txtName Ann Test");
            Phone.Do("type txtEmail ann@example.com");
            Phone.Do("type txtPhone 0871234567");
            Phone.Do("type txtMessage " + text);
            Assert.Contains("Mail Sent Sucessufully", Phone.Do("tap Submit"));
            var saved = File.ReadAllText(Directory.GetFiles(mail).Except(before).Single());
            Assert.Contains("Name: 'Ann Test'", saved);
            Assert.Contains("Email: 'ann@example.com'", saved);
            Assert.Contains("Phone: '0871234567'", saved);
            Assert.Contains("Message: '" + text + "'", saved);
            // The mail is sent from the app's own address; the sender is the one to reply to.
            Assert.DoesNotContain("From: Ann Test <ann@example.com>", saved);
            Assert.Contains("Reply-To: Ann Test <ann@example.com>", saved);
            // Dismissing the sent dialog returns to the main screen.
            Assert.Contains("QRscanner.MainActivity", Phone.Do("dialog OK"));

            Phone.Do("tap Email Us");
            Assert.Contains("QRscanner.MainActivity", Phone.Do("tap Back"));
        }

        [Fact]
        public void MainButtonsDialMapAndHelp()
        {
            Assert.Contains("tel:+441632960000", Phone.Do("tap Call Us"));
            Assert.Contains("https://www.google.co.uk/maps/search/Example+Services+Ltd", Phone.Do("tap Find Us"));
            Assert.Contains("QRscanner.HelpActivity", Phone.Do("tap Help"));
        }

        [Fact]
        public void HelpTabsSwapAndSurviveRotation()
        {
            // Help opens on the About Us tab, so the companies tab's content is not yet shown.
            var screen = Phone.Do("tap Help");
            Assert.Contains("More Details", screen);
            Assert.DoesNotContain("Transport", screen);

            screen = Phone.Do("tap Our Companies");
            Assert.Contains("Transport", screen);
            Assert.DoesNotContain("More Details", screen);
            Assert.Contains("http://parking.example", Phone.Do("tap Parking"));

            // The selected tab survives a rotation.
            screen = Phone.Do("rotate");
            Assert.Contains("Transport", screen);
            Assert.DoesNotContain("More Details", screen);
            Assert.Contains("More Details", Phone.Do("tap About Us"));
        }

        // The folder stubs/MailServer/mailserver.json names for the saved messages.
        static string MailFolder()
        {
            // Starts at the test binaries' folder and climbs parent folders until one holds the
            // mail server's settings.
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "stubs/MailServer/mailserver.json")))
                root = root.Parent;
            string server = Path.Combine(root.FullName, "stubs/MailServer");
            using var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(server, "mailserver.json")));
            // The configured MailFolder is resolved against the mail server's folder, so a
            // relative path in the settings works.
            return Path.GetFullPath(Path.Combine(server, settings.RootElement.GetProperty("MailFolder").GetString()));
        }
    }
}
