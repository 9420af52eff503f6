/*
 * Boots the eID app's Android head on a new, not-activated device folder for each test and checks
 * what the user sees there: the welcome page, the menu and its links, and where the back button
 * leads from the scanner and from the root page.
 */
using System;
using System.IO;
using StandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The eID app as its Android head starts it, on a new device (not activated).
    /// </summary>
    public sealed class EidAppTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance, and xUnit makes one instance per test, so no two tests
        /// share device state.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "eid-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Booting in the constructor means every test starts on the first screen of a new device.
        /// </summary>
        public EidAppTests() => Phone.Boot(typeof(QrScanner.Droid.MainActivity), folder);

        public void Dispose()
        {
            Phone.Shutdown();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StartUpShowsTheNotActivatedHomePage()
        {
            var screen = Phone.Screen();

            Assert.Contains("Welcome", screen);
            Assert.Contains("To activate this device, scan the activation code that you received.", screen);
            Assert.Contains("] Scan", screen);
        }

        [Fact]
        public void MenuOpensLinksToTheBrowserAndCloses()
        {
            var menu = Phone.Do("tap Open menu");
            Assert.Contains("Visit the website", menu);
            // On a not-activated device the menu has no entry for the user's devices.
            Assert.DoesNotContain("My devices", menu);

            Assert.Contains("https://localhost:5443/privacy", Phone.Do("tap Privacy policy"));
            Assert.Contains("https://localhost:5443/terms", Phone.Do("tap Terms of use"));
            Assert.Contains("https://localhost:5443/", Phone.Do("tap Visit the website"));

            Assert.DoesNotContain("Privacy policy", Phone.Do("tap Close menu"));
        }

        [Fact]
        public void BackClosesTheScannerThenLeavesTheAppOnTheRootPage()
        {
            Assert.Contains("Scan your activation code", Phone.Do("tap Scan"));
            Assert.Contains("Welcome", Phone.Do("back"));
            // On the root page, back closes the app instead of going anywhere.
            Assert.Contains("(app closed)", Phone.Do("back"));
        }
    }
}
