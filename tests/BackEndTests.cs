// The eID app's back-end calls (QrCodeParser, UniversalLinkService, SigningLookup) against the back end
// that stubs/start-servers.sh starts on https://localhost:5443 (stubs/BackEnd), run through the app as its Android
// head starts it. Each test takes fresh copies of data.json's codes, so the file's own codes stay unused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Activation;
using QrScanner.Resources.Languages;
using StandIn;
using Xunit;

/// <summary>
/// Every test gets a new instance of this class, and Dispose runs after the test even when an
/// assertion has failed, so each test starts from a new device folder and leaves no phone running.
/// </summary>
public sealed class BackEndTests : IDisposable
{
    /// <summary>
    /// The same strings appear literally in LinkKinds' InlineData, which only classifies links and
    /// never sends them to the back end.
    /// </summary>
    const string AnnaCode = "activate-anna-1-000000000000000000000000000";
    const string NorthBankLogin = "loginnorthbank100000000000000000";
    const string Lease = "sign-lease-00000000000000000000000000000000";
    const string ForTom = "sign-for-tom-000000000000000000000000000000";
    /// <summary>
    /// GoodPin is entered twice in Activate, once to choose it and once to confirm it; WrongPin
    /// differs from it, so in the login tests it counts as a failed try.
    /// </summary>
    const string GoodPin = "14725", WrongPin = "25836";

    static readonly HttpClient Server = new HttpClient { BaseAddress = new Uri("https://localhost:5443/") };
    /// <summary>
    /// Every folder Boot has handed out, removed in Dispose.
    /// </summary>
    readonly List<string> folders = new List<string>();

    public void Dispose()
    {
        // The phone is shut down before its folders are deleted; an IOException on one folder is
        // swallowed so the remaining folders are still removed.
        Phone.Shutdown();
        foreach (var folder in folders)
            try { Directory.Delete(folder, true); } catch (IOException) { }
    }

    // The link a web site would show for a new copy of one of data.json's codes.
    static string Copy(string code) => Server.PostAsync("stand-in/copy/" + code, null).Result.Content.ReadAsStringAsync().Result;

    /// <summary>
    /// EnsureSuccessStatusCode throws on a non-2xx answer, so a failed setting fails the test
    /// instead of letting it run against the old minimum.
    /// </summary>
    static void SetMinimumAppVersion(string version) => Server.PutAsync("stand-in/minimum-app-version", new StringContent(version)).Result.EnsureSuccessStatusCode();

    /// <summary>
    /// A null folder means a new device; passing an existing folder restarts that device with its
    /// stored state, as AnUnknownDeviceIsReset does.
    /// </summary>
    string Boot(string folder = null)
    {
        // The "N" format gives 32 hex digits without hyphens, so each call gets its own temp
        // folder name.
        folder ??= Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N"));
        // Recorded before booting, so Dispose removes the folder even if the boot throws.
        folders.Add(folder);
        // On a phone each start is a new process; here the status check's one-minute cache is emptied instead.
        typeof(ConnectivityCache).GetField("current", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ConnectivityCache.GetInstance(), null);
        Phone.Boot(typeof(QrScanner.Droid.MainActivity), folder);
        return folder;
    }

    /// <summary>
    /// Taps the digits one by one and returns the screen after the last tap; an empty pin taps
    /// nothing and returns null.
    /// </summary>
    static string Pin(string pin)
    {
        string screen = null;
        foreach (var digit in pin)
            screen = Phone.Do("tap " + digit);
        return screen;
    }

    // The scanner waits for the user, so a check running behind it is waited for here.
    static string WaitFor(string text)
    {
        // Checks up to 20 times, with a "wait 500" between checks, and returns the last screen
        // whether or not the text appeared, leaving the assertion to the caller.
        for (var i = 0; i < 20 && !Phone.Screen().Contains(text); i++)
            Phone.Do("wait 500");
        return Phone.Screen();
    }

    // Activates a new device for Anna and leaves it on the home page.
    string Activate()
    {
        var folder = Boot();
        Phone.Do("tap " + AppResources.Scan);
        // The fresh copy is scanned straight away, so the activation code is unused when it
        // reaches the back end.
        Phone.Do("scan " + Copy(AnnaCode));
        Phone.Do("tap " + AppResources.Next);
        Pin(GoodPin);
        Pin(GoodPin);
        Assert.Contains(AppResources.ApplicationsHomePageTitle, Phone.Do("tap " + AppResources.OK));
        return folder;
    }

    [Fact]
    public void ActivateTheDevice()
    {
        Boot();
        Phone.Do("tap " + AppResources.Scan);
        // The copied link is kept so the same code can be scanned again after the restart below.
        var code = Copy(AnnaCode);
        Assert.Contains(string.Format(AppResources.ActivationQrCodeUserGreetings, "Anna"), Phone.Do("scan " + code));
        Phone.Do("tap " + AppResources.Next);
        // "12345" is refused as not valid before any confirmation is asked for.
        Assert.Contains(AppResources.ActivationPinNotValid, Pin("12345"));
        Pin(GoodPin);
        // After the mismatch the PIN is chosen and confirmed again from the start, which is why
        // GoodPin is typed twice more.
        Assert.Contains(AppResources.ActivationPinNotMatching, Pin(WrongPin));
        Pin(GoodPin);
        Assert.Contains(AppResources.ActivationConfirmationQrCodeSuccess, Pin(GoodPin));
        Assert.Contains(AppResources.ApplicationsHomePageTitle, Phone.Do("tap " + AppResources.OK));

        // An activation code works once.
        Phone.Shutdown();
        // A new folder is a new device, so the refusal of the used code comes from the back end
        // and not from stored state.
        Boot();
        Phone.Do("tap " + AppResources.Scan);
        Assert.Contains(AppResources.ActivationQrCodeNotFound, Phone.Do("scan " + code));
    }

    [Fact]
    public void LogInWithWrongPinsThenTheRightOne()
    {
        Activate();
        Phone.Do("tap " + AppResources.Scan);
        Assert.Contains(string.Format(AppResources.LoginConfirmationMessage, "North Bank"), Phone.Do("scan " + Copy(NorthBankLogin)));
        Phone.Do("tap " + AppResources.Next);
        // The first wrong PIN shows the plain mismatch message and the second shows the last-try
        // alert, which must be dismissed before the pad takes more digits.
        Assert.Contains(AppResources.AuthenticationPinNotMatching, Pin(WrongPin));
        Assert.Contains(AppResources.AuthenticationPinLastTryAlert, Pin(WrongPin));
        Phone.Do("alert " + AppResources.OK);
        Assert.Contains(AppResources.ApplicationsHomePageTitle, Pin(GoodPin));

        // The right PIN gave the device its tries back.
        Phone.Do("tap " + AppResources.Scan);
        Phone.Do("scan " + Copy(NorthBankLogin));
        Phone.Do("tap " + AppResources.Next);
        // With the tries restored, one wrong PIN shows only the ordinary mismatch message and not
        // the last-try one.
        Assert.Contains(AppResources.AuthenticationPinNotMatching, Pin(WrongPin));
        Assert.DoesNotContain(AppResources.AuthenticationPinNotMatchingLastTry, Phone.Screen());
    }

    [Fact]
    public void ThreeWrongPinsBlockTheDevice()
    {
        Activate();
        Phone.Do("tap " + AppResources.Scan);
        Phone.Do("scan " + Copy(NorthBankLogin));
        Phone.Do("tap " + AppResources.Next);
        // Two wrong PINs and the alert's dismissal bring the device to its last try, so the third
        // wrong PIN blocks it and the app falls back to the not-activated page.
        Pin(WrongPin);
        Pin(WrongPin);
        Phone.Do("alert " + AppResources.OK);
        var screen = Pin(WrongPin);
        Assert.Contains(AppResources.AuthenticationPinTriesExceededAlert, screen);
        Assert.Contains(AppResources.ActivationQrCodeDescription, screen);
    }

    [Fact]
    public void SignADocument()
    {
        Activate();
        Phone.Do("tap " + AppResources.Scan);
        var link = Copy(Lease);
        var screen = Phone.Do("scan " + link);
        Assert.Contains(string.Format(AppResources.SignConfirmationMessage, "North Bank", "Lease agreement, flat 4B"), screen);
        Assert.Contains(string.Format(AppResources.ConsentSigning, AppResources.ConsentFullNameAndNin, "North Bank"), screen);
        // The regex takes the first unticked box on the screen, shown as "[n] [ ]", and taps its
        // number n to give the consent before Next is tapped.
        Phone.Do("tap " + Regex.Match(screen, @"\[(\d+)\] \[ \]").Groups[1].Value);
        Phone.Do("tap " + AppResources.Next);
        Assert.Contains(AppResources.ApplicationsHomePageTitle, Pin(GoodPin));

        Phone.Do("tap " + AppResources.Scan);
        // A signed session is refused when scanned again; ForTom is expected to be refused because
        // this device's user is not one of the requested signers.
        Assert.Contains(AppResources.SessionAlreadySigned, Phone.Do("scan " + link));
        Phone.Do("back");
        Phone.Do("tap " + AppResources.Scan);
        Assert.Contains(AppResources.SigningSignerNotRequestedMessage, Phone.Do("scan " + Copy(ForTom)));
    }

    [Fact]
    public void OpenLinks()
    {
        // On a device that is not activated a login link goes to the activation parser.
        Boot();
        Assert.Contains(AppResources.ActivationQrCodeDescription, Phone.Do("link " + Copy(NorthBankLogin)));
        Phone.Shutdown();

        Activate();
        // Rewriting /login/ to /auth/ and adding origin=firefox gives the browser form of the
        // link, which opens the login confirmation, while the plain /login/ link tells the user to
        // scan with the app's own scanner.
        Assert.Contains(string.Format(AppResources.LoginConfirmationMessage, "North Bank"),
            Phone.Do("link " + Copy(NorthBankLogin).Replace("/login/", "/auth/") + "?origin=firefox"));
        Assert.Contains(AppResources.ScanUsingInternalScannerMessage, Phone.Do("link " + Copy(NorthBankLogin)));
        Phone.Do("alert " + AppResources.OK);
        Assert.Contains(string.Format(AppResources.SignConfirmationMessage, "North Bank", "Lease agreement, flat 4B"), Phone.Do("link " + Copy(Lease)));
        // A link on the back end's host whose path is not one of the known kinds leaves the app on
        // its home page.
        Assert.Contains(AppResources.ApplicationsHomePageTitle, Phone.Do("link https://localhost:5443/northbank/"));
    }

    [Fact]
    public void StatusAsksForAnUpdate()
    {
        // The back end's minimum is raised above the app's version so the start-up status check
        // shows the update page; the finally block puts it back to "1.0.0" so later tests are not
        // sent to that page.
        SetMinimumAppVersion("99.0");
        try
        {
            Boot();
            Assert.Contains(AppResources.AppUpdateTitle, Phone.Screen());
            Assert.Contains(AppStoreLinks.GetStoreUrl(), Phone.Do("tap " + AppResources.AppUpdateButton));
        }
        finally
        {
            SetMinimumAppVersion("1.0.0");
        }
    }

    [Fact]
    public void AnUnknownDeviceIsReset()
    {
        // A copy of the activated phone blocks the device, so the phone itself is no longer known.
        var folder = Activate();
        Phone.Shutdown();
        var copy = folder + "-copy";
        // The copied folder is a second device with the same stored activation; blocking from it
        // makes the back end forget the device both folders share.
        CopyFolder(folder, copy);
        Boot(copy);
        Phone.Do("tap Open menu");
        Phone.Do("tap " + AppResources.BlockDevice);
        Phone.Do("alert " + AppResources.Yes);
        Assert.Contains(AppResources.ActivationQrCodeDescription, WaitFor(AppResources.ActivationQrCodeDescription));
        Phone.Shutdown();

        // Restarting the original folder shows that a device unknown to the back end is reset to
        // the missing-activation page.
        Boot(folder);
        Assert.Contains(AppResources.MissingActivationText, WaitFor(AppResources.MissingActivationText));
    }

    [Theory]
    [InlineData("https://localhost:5443/activate/activate-anna-1-000000000000000000000000000", "InitialRetry")]
    [InlineData("https://localhost:5443/login/loginnorthbank100000000000000000", "VerifyingRetry")]
    [InlineData("https://localhost:5443/auth/loginnorthbank100000000000000000", "Verifying")]
    [InlineData("https://localhost:5443/sign/sign-lease-00000000000000000000000000000000", "Completed")]
    [InlineData("https://localhost:5443/session/sign-lease-00000000000000000000000000000000", "Completed")]
    [InlineData("https://example.com/download/", "CompletedRetry")]
    [InlineData("http://localhost:5443/login/loginnorthbank100000000000000000", "Failed")]
    [InlineData("https://localhost:5443/login/loginnorthbank1", "Initial")]
    public void LinkKinds(string link, string kind)
    {
        // Classify's result is compared by its enum name, and its out value is dropped; the cases
        // cover each link path, a foreign host, http instead of https and a code shorter than the
        // others.
        Assert.Equal(kind, UniversalLinkClassifier.Classify(new Uri(link), out _).ToString());
    }

    [Theory]
    [InlineData(HttpStatusCode.BadRequest, "BadPin", "BadPinTryAgain")]
    [InlineData(HttpStatusCode.BadRequest, "BadPinLastTry", "BadPinTryOnce")]
    [InlineData(HttpStatusCode.BadRequest, "BadPinBlocked", "BadPinBlocked")]
    [InlineData(HttpStatusCode.BadRequest, "InvalidRequestId", "InvalidRequestId")]
    [InlineData(HttpStatusCode.NotFound, null, "DeviceNotFound")]
    [InlineData(HttpStatusCode.Conflict, null, "CertificateInvalid")]
    public async Task ErrorAnswersMapToResults(HttpStatusCode status, string code, string result)
    {
        // The body is {"Error":{"Code":...}}; a null code is concatenated as an empty string, and
        // the NotFound and Conflict cases are expected to map by their status whatever the code.
        var response = new HttpResponseMessage(status)
        {
            Content = new StringContent("{\"Error\":{\"Code\":\"" + code + "\"}}", Encoding.UTF8, "application/json")
        };
        Assert.Equal(result, (await SigningLookup.HandleErrorResponse(new Uri("https://localhost:5443/login/x"), response)).ToString());
    }

    /// <summary>
    /// Only files are walked, so empty subfolders are not copied; each file's folder is created
    /// first, and File.Copy without overwrite throws if the target file already exists.
    /// </summary>
    static void CopyFolder(string from, string to)
    {
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}
