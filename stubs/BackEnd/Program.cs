// Stands in for the eID app's back end, the sign-in and signing service that QrCodeParser, UniversalLinkService
// and SigningLookup call: a plain HTTPS server (Kestrel; URL and certificate from ASPNETCORE_* settings) keeping in
// memory, from data.json and from what the app sends, the activation codes with their holders, the devices with
// their public keys and PIN checks, the login requests with their organisations and verification codes, and the
// signing sessions with their documents, digests and consent levels. Every signed body is verified with the key of
// its device. Two /stand-in/ calls take the place of the organisations' web sites for a trial: copying a code of
// data.json to a new one, and setting the lowest app version that needs no update.
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
var json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
});
var app = builder.Build();
var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "data.json")), json);

// One request at a time, so the state needs no other locking.
var gate = new SemaphoreSlim(1);
app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try { await next(); } finally { gate.Release(); }
});

// Status: an app older than the lowest accepted version (from its User-Agent) must update; a device is known
// while it is activated and not blocked.
app.MapGet("/api/status", (HttpRequest request, string deviceId) =>
{
    var version = Regex.Match(request.Headers.UserAgent.ToString(), @"QrScanner/([0-9.]+)");
    var shouldUpdate = !version.Success || !Version.TryParse(version.Groups[1].Value, out var v) || v < Version.Parse(data.MinimumAppVersion);
    return Results.Ok(new { DeviceKnown = deviceId != null && data.Devices.ContainsKey(deviceId), ShouldUpdate = shouldUpdate });
});

// Activation: the code names its holder; the verification code handed out here must come back, signed with the
// new device key, together with that public key and the PIN check value.
app.MapGet("/api/activation/{code}", (string code) =>
{
    if (!data.ActivationCodes.TryGetValue(code, out var activation) || activation.Used)
        return Results.NotFound();
    activation.VerificationCode = NewCode(16);
    var holder = data.Holders[activation.Holder];
    return Results.Ok(new { ActivationId = code, holder.GivenName, holder.Surname, activation.VerificationCode });
});

app.MapPost("/api/activation", async (HttpRequest request) =>
{
    var (body, signedData, signature) = await ReadSignedAsync(request);
    var publicKey = Text(body, "PublicKey");
    if (!data.ActivationCodes.TryGetValue(Text(body, "ActivationId") ?? "", out var activation) || activation.Used)
        return Results.NotFound();
    if (activation.VerificationCode == null || activation.VerificationCode != Text(body, "VerificationCode"))
        return Error("InvalidVerificationCode", "The verification code does not match the activation code.");
    if (publicKey == null || !Verify(publicKey, signedData, signature))
        return Error("InvalidSignature", "The request is not signed with the key it carries.");

    activation.Used = true;
    var deviceId = NewCode(16);
    data.Devices[deviceId] = new Device { PublicKey = publicKey, Pin = Text(body, "Password"), Holder = activation.Holder };
    return Results.Ok(new { DeviceId = deviceId });
});

app.MapPost("/api/device/block", async (HttpRequest request) =>
{
    var (body, device, failure) = await ReadDeviceRequestAsync(request);
    if (failure != null)
        return failure;
    data.Devices.Remove(Text(body, "DeviceId"));
    return Results.Ok();
});

// Login: looking a request up gives its organisation and, to a device, a new verification code; the signed
// authentication must bring that code back and the right PIN.
app.MapPost("/api/organization/verify", async (HttpRequest request) =>
{
    var body = (await JsonDocument.ParseAsync(request.Body)).RootElement;
    if (!data.LoginRequests.TryGetValue(Text(body, "RequestId") ?? "", out var login) || login.Device != null)
        return Results.NotFound();
    // A device that is not activated only learns the organisation.
    login.VerificationCode = Text(body, "DeviceId") == null ? null : NewCode(8);
    return Results.Ok(new { OrganizationVisualInfo = data.Organisations[login.Organisation], login.VerificationCode });
});

app.MapPost("/api/authenticate", async (HttpRequest request) =>
{
    var (body, device, failure) = await ReadDeviceRequestAsync(request);
    if (failure != null)
        return failure;
    if (!data.LoginRequests.TryGetValue(Text(body, "RequestId") ?? "", out var login) || login.Device != null
        || login.VerificationCode == null || login.VerificationCode != Text(body, "VerificationCode"))
        return Error("InvalidRequestId", "The login request is unknown, used or not verified.");
    var pinFailure = CheckPin(body, device);
    if (pinFailure != null)
        return pinFailure;
    login.Device = Text(body, "DeviceId");
    return Results.Ok();
});

// Signing: a session shows its document to the device that may sign it; the signature needs the PIN and one
// valid signature per digest; a cancelled or signed session is closed.
app.MapPost("/api/signing/session", async (HttpRequest request) =>
{
    var (body, device, failure) = await ReadDeviceRequestAsync(request);
    if (failure != null)
        return failure;
    if (!data.SigningSessions.TryGetValue(Text(body, "SessionId") ?? "", out var session) || session.State == "Canceled")
        return Error("InvalidSessionId", "The signing session is unknown or cancelled.");
    if (session.State == "Signed")
        return Error("SessionCompleted", "The document is already signed.");
    if (session.Signer != null && session.Signer != device.Holder)
        return Error("SignerNotRequested", "The holder of this device is not asked to sign.");
    var birthDate = data.Holders[device.Holder].BirthDate;
    if (birthDate.AddYears(session.MinimumAge) > DateTime.Today)
        return Error("SignerUnderAge", "The holder of this device is too young to sign.");

    var documentInfo = JsonSerializer.SerializeToNode(data.Organisations[session.Organisation]).AsObject();
    documentInfo["DocumentDescription"] = session.Description;
    return Results.Ok(new
    {
        DocumentVisualInfo = documentInfo,
        Digests = session.Digests(),
        ValidatedOnUtc = DateTime.UtcNow,
        IsConsentNeeded = session.Consent != null,
        ConsentData = session.Consent
    });
});

app.MapPost("/api/signing/sign", async (HttpRequest request) =>
{
    var (body, device, failure) = await ReadDeviceRequestAsync(request);
    if (failure != null)
        return failure;
    if (!data.SigningSessions.TryGetValue(Text(body, "SessionId") ?? "", out var session) || session.State != "Pending"
        || (session.Signer != null && session.Signer != device.Holder))
        return Error("InvalidRequestId", "The signing session cannot be signed.");
    // Without a PIN the session is only checked.
    if (Text(body, "NonceSignature") == null)
        return Results.Ok();
    var pinFailure = CheckPin(body, device);
    if (pinFailure != null)
        return pinFailure;

    var digests = session.Digests();
    var signatures = body.TryGetProperty("Signatures", out var list) && list.ValueKind == JsonValueKind.Array
        ? list.EnumerateArray().Select(s => s.GetBytesFromBase64()).ToList() : new List<byte[]>();
    if (signatures.Count != digests.Count || digests.Where((digest, i) => !Verify(device.PublicKey, digest, signatures[i])).Any())
        return Results.Conflict();
    session.State = "Signed";
    session.SignedBy = Text(body, "DeviceId");
    return Results.Ok();
});

app.MapPost("/api/signing/cancel", async (HttpRequest request) =>
{
    var (body, device, failure) = await ReadDeviceRequestAsync(request);
    if (failure != null)
        return failure;
    if (!data.SigningSessions.TryGetValue(Text(body, "SessionId") ?? "", out var session) || session.State != "Pending")
        return Error("InvalidSessionId", "The signing session is not open.");
    session.State = "Canceled";
    return Results.Ok();
});

// Stand-in controls for a trial: a fresh copy of a code of data.json (answered with the link a web site would
// show), and the lowest app version that needs no update.
app.MapPost("/stand-in/copy/{code}", (HttpRequest request, string code) =>
{
    var site = "https://" + request.Host + "/";
    if (data.ActivationCodes.TryGetValue(code, out var activation))
        return Results.Text(site + "activate/" + Add(data.ActivationCodes, new Activation { Holder = activation.Holder }, NewCode(32)));
    if (data.LoginRequests.TryGetValue(code, out var login))
        return Results.Text(site + "login/" + Add(data.LoginRequests, new LoginRequest { Organisation = login.Organisation }, NewCode(16)));
    if (data.SigningSessions.TryGetValue(code, out var session))
    {
        var copy = JsonSerializer.Deserialize<SigningSession>(JsonSerializer.Serialize(session));
        copy.State = "Pending";
        copy.SignedBy = null;
        return Results.Text(site + "sign/" + Add(data.SigningSessions, copy, NewCode(32)));
    }
    return Results.NotFound();
});

app.MapPut("/stand-in/minimum-app-version", async (HttpRequest request) =>
{
    var version = (await new StreamReader(request.Body).ReadToEndAsync()).Trim();
    if (!Version.TryParse(version, out _))
        return Results.BadRequest();
    data.MinimumAppVersion = version;
    return Results.Text(version);
});

app.Run();

// A signed body: {"Data": Base64 of the JSON body, "Signature": Base64 of its signature}.
static async Task<(JsonElement Body, byte[] Data, byte[] Signature)> ReadSignedAsync(HttpRequest request)
{
    var envelope = (await JsonDocument.ParseAsync(request.Body)).RootElement;
    var signedData = envelope.GetProperty("Data").GetBytesFromBase64();
    return (JsonDocument.Parse(signedData).RootElement, signedData, envelope.GetProperty("Signature").GetBytesFromBase64());
}

// An unknown (or blocked) device is answered 404, a signature that its key does not verify 409.
async Task<(JsonElement Body, Device Device, IResult Failure)> ReadDeviceRequestAsync(HttpRequest request)
{
    var (body, signedData, signature) = await ReadSignedAsync(request);
    if (!data.Devices.TryGetValue(Text(body, "DeviceId") ?? "", out var device))
        return (body, null, Results.NotFound());
    if (!Verify(device.PublicKey, signedData, signature))
        return (body, device, Results.Conflict());
    return (body, device, null);
}

// A wrong PIN counts down the device's tries; the last one blocks the device, which then is unknown.
IResult CheckPin(JsonElement body, Device device)
{
    if (Text(body, "NonceSignature") == device.Pin)
    {
        device.TriesLeft = Device.Tries;
        return null;
    }
    device.TriesLeft--;
    if (device.TriesLeft > 1)
        return Error("BadPin", "Wrong PIN.");
    if (device.TriesLeft == 1)
        return Error("BadPinLastTry", "Wrong PIN; one try left.");
    data.Devices.Remove(Text(body, "DeviceId"));
    return Error("BadPinBlocked", "Wrong PIN; the device is blocked.");
}

static bool Verify(string publicKey, byte[] signedData, byte[] signature)
{
    using var key = ECDsa.Create();
    try
    {
        key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
    }
    catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
    {
        return false;
    }
    // The device names the digest with its signature algorithm; any of the SHA-2 ones is accepted.
    return new[] { HashAlgorithmName.SHA256, HashAlgorithmName.SHA384, HashAlgorithmName.SHA512 }
        .Any(hash => key.VerifyData(signedData, signature, hash, DSASignatureFormat.Rfc3279DerSequence));
}

static IResult Error(string code, string message) => Results.BadRequest(new { Error = new { Code = code, Message = message } });

static string Text(JsonElement body, string name) =>
    body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

// Codes as the app's links carry them: 16 random bytes give 32 hex characters, 32 give 43 Base64url ones.
static string NewCode(int bytes) => bytes == 32 ? Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(bytes)) : Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes));

static string Add<T>(Dictionary<string, T> entries, T entry, string code)
{
    entries[code] = entry;
    return code;
}

class Data
{
    public string MinimumAppVersion { get; set; }
    public Dictionary<string, Holder> Holders { get; set; }
    public Dictionary<string, Activation> ActivationCodes { get; set; }
    public Dictionary<string, JsonObject> Organisations { get; set; }
    public Dictionary<string, LoginRequest> LoginRequests { get; set; }
    public Dictionary<string, SigningSession> SigningSessions { get; set; }
    public Dictionary<string, Device> Devices { get; } = new Dictionary<string, Device>();
}

class Holder
{
    public string GivenName { get; set; }
    public string Surname { get; set; }
    public DateTime BirthDate { get; set; }
}

class Activation
{
    public string Holder { get; set; }
    public bool Used { get; set; }
    public string VerificationCode { get; set; }
}

class Device
{
    public const int Tries = 3;
    public string PublicKey { get; set; }
    public string Pin { get; set; }
    public string Holder { get; set; }
    public int TriesLeft { get; set; } = Tries;
}

class LoginRequest
{
    public string Organisation { get; set; }
    public string VerificationCode { get; set; }
    public string Device { get; set; }
}

class SigningSession
{
    public string Organisation { get; set; }
    public string Description { get; set; }
    public List<string> Documents { get; set; }
    public string Consent { get; set; }
    public string Signer { get; set; }
    public int MinimumAge { get; set; }
    public string State { get; set; } = "Pending";
    public string SignedBy { get; set; }

    // One SHA-256 digest per document text.
    public List<byte[]> Digests() => Documents.Select(text => SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToList();
}
