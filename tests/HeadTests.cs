using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Activation;
using QrScanner.Resources.Languages;
using StandIn;
using Xunit;

namespace Tests
{
    // The eID app started by its Android head (QrScanner.Droid.MainActivity) on a new device folder.
    public class HeadTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "head-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Phone.Shutdown();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RootedDeviceStartsOnErrorPage()
        {
            Phone.Boot(typeof(QrScanner.Droid.MainActivity), folder, new Dictionary<string, string> { ["build.tags"] = "test-keys" });

            var screen = Phone.Screen();
            Assert.Contains(AppResources.RootedDevice, screen);
            Assert.DoesNotContain(AppResources.ActivationQrCodeDescription, screen);
        }

        // PinPadView keeps the window secure while a PIN is partly typed (needs stubs/start-servers.sh).
        [Fact]
        public async Task PinPageIsSecureWhileThePinIsPartlyTyped()
        {
            string code;
            using (var client = new HttpClient())
                code = await (await client.PostAsync("https://localhost:5443/stand-in/copy/activate-anna-1-000000000000000000000000000", null))
                    .Content.ReadAsStringAsync();
            // On a phone each start is a new process; here the status check's one-minute cache is emptied instead.
            typeof(ConnectivityCache).GetField("current", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ConnectivityCache.GetInstance(), null);
            Phone.Boot(typeof(QrScanner.Droid.MainActivity), folder);
            Phone.Do("tap Scan");
            Phone.Do("scan " + code);

            Assert.DoesNotContain("[secure]", Phone.Do("tap Next"));
            Assert.Contains("[secure]", Phone.Do("tap 1"));
            Assert.DoesNotContain("[secure]", Phone.Do("tap ⌫"));
        }
    }
}
