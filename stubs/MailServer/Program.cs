// Stands in for the SMTP server pro.turbo-smtp.com:587 that EmailUsActivity sends the contact form through:
// EHLO, STARTTLS (the certificate from the settings), AUTH PLAIN/LOGIN accepting only the account of the
// settings, MAIL/RCPT/DATA, RSET/NOOP/QUIT; each accepted message is saved as <n>.eml in the mail folder.
// Usage: MailServer [settings.json]   (paths in the settings are relative to the settings file)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

/// <summary>
/// Main serves each TCP client on its own task, Session keeps the TLS, login, sender and recipient
/// count of one connection, and saveLock keeps sessions running at the same time from picking the
/// same file number; unlike a real mail server, no message is relayed or delivered.
/// </summary>
class Settings
{
    public string HostName { get; set; }
    public int Port { get; set; }
    public string Certificate { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
    public string MailFolder { get; set; }
}

static class Program
{
    static Settings settings;
    static X509Certificate2 certificate;
    static readonly object saveLock = new object();

    static async Task Main(string[] args)
    {
        string file = Path.GetFullPath(args.Length > 0 ? args[0] : "mailserver.json");
        settings = JsonSerializer.Deserialize<Settings>(File.ReadAllText(file));
        string folder = Path.GetDirectoryName(file);
        certificate = X509CertificateLoader.LoadPkcs12FromFile(Path.Combine(folder, settings.Certificate), null);
        settings.MailFolder = Path.Combine(folder, settings.MailFolder);
        Directory.CreateDirectory(settings.MailFolder);
        var listener = new TcpListener(IPAddress.Any, settings.Port);
        listener.Start();
        Console.WriteLine($"SMTP on port {settings.Port}, mail to {settings.MailFolder}");
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Serve(client));
        }
    }

    static async Task Serve(TcpClient client)
    {
        using (client)
        {
            try { await Session(client.GetStream()); }
            catch (Exception e) { Console.WriteLine("session ended: " + e.Message); }
        }
    }

    static async Task Session(Stream stream)
    {
        var reader = new StreamReader(stream, Encoding.Latin1);
        async Task Reply(string line)
        {
            var bytes = Encoding.Latin1.GetBytes(line + "\r\n");
            await stream.WriteAsync(bytes);
            await stream.FlushAsync();
        }
        bool tls = false, authenticated = false;
        string from = null;
        int recipients = 0;
        await Reply($"220 {settings.HostName} ESMTP");
        while (true)
        {
            string line = await reader.ReadLineAsync();
            if (line == null) return;
            string verb = line.Split(' ')[0].ToUpperInvariant();
            string rest = line.Length > verb.Length ? line.Substring(verb.Length + 1) : "";
            switch (verb)
            {
                case "EHLO":
                    await Reply($"250-{settings.HostName}");
                    await Reply(tls ? "250 AUTH PLAIN LOGIN" : "250 STARTTLS");
                    break;
                case "HELO":
                    await Reply($"250 {settings.HostName}");
                    break;
                case "STARTTLS":
                    if (tls) { await Reply("503 5.5.1 TLS already active"); break; }
                    await Reply("220 2.0.0 Ready to start TLS");
                    var ssl = new SslStream(stream);
                    await ssl.AuthenticateAsServerAsync(certificate);
                    stream = ssl;
                    reader = new StreamReader(stream, Encoding.Latin1);
                    tls = true; authenticated = false; from = null; recipients = 0;
                    break;
                case "AUTH":
                    if (!tls) { await Reply("530 5.7.0 Must issue a STARTTLS command first"); break; }
                    if (authenticated) { await Reply("503 5.5.1 Already authenticated"); break; }
                    var parts = rest.Split(' ');
                    string user, password;
                    if (parts[0].ToUpperInvariant() == "PLAIN")
                    {
                        string response = parts.Length > 1 ? parts[1] : null;
                        if (response == null) { await Reply("334 "); response = await reader.ReadLineAsync(); }
                        var fields = Decode(response)?.Split('\0');
                        if (fields == null || fields.Length != 3) { await Reply("501 5.5.2 Cannot decode response"); break; }
                        user = fields[1]; password = fields[2];
                    }
                    else if (parts[0].ToUpperInvariant() == "LOGIN")
                    {
                        string response = parts.Length > 1 ? parts[1] : null;
                        if (response == null) { await Reply("334 VXNlcm5hbWU6"); response = await reader.ReadLineAsync(); }
                        user = Decode(response);
                        await Reply("334 UGFzc3dvcmQ6");
                        password = Decode(await reader.ReadLineAsync());
                        if (user == null || password == null) { await Reply("501 5.5.2 Cannot decode response"); break; }
                    }
                    else { await Reply("504 5.5.4 Unrecognized authentication type"); break; }
                    authenticated = user == settings.UserName && password == settings.Password;
                    await Reply(authenticated ? "235 2.7.0 Authentication successful" : "535 5.7.8 Authentication credentials invalid");
                    break;
                case "MAIL":
                    if (!authenticated) { await Reply("530 5.7.0 Authentication required"); break; }
                    if (!rest.StartsWith("FROM:", StringComparison.OrdinalIgnoreCase)) { await Reply("501 5.5.4 Syntax: MAIL FROM:<address>"); break; }
                    from = rest.Substring(5); recipients = 0;
                    await Reply("250 2.1.0 Sender OK");
                    break;
                case "RCPT":
                    if (from == null) { await Reply("503 5.5.1 Need MAIL command"); break; }
                    // Any address after TO: is accepted without a check, and the count only gates
                    // DATA.
                    if (!rest.StartsWith("TO:", StringComparison.OrdinalIgnoreCase)) { await Reply("501 5.5.4 Syntax: RCPT TO:<address>"); break; }
                    recipients++;
                    await Reply("250 2.1.5 Recipient OK");
                    break;
                case "DATA":
                    if (recipients == 0) { await Reply("503 5.5.1 Need RCPT command"); break; }
                    await Reply("354 Start mail input; end with <CRLF>.<CRLF>");
                    var message = new StringBuilder();
                    while (true)
                    {
                        string data = await reader.ReadLineAsync();
                        if (data == null) return;
                        if (data == ".") break;
                        message.Append(data.StartsWith(".") ? data.Substring(1) : data).Append("\r\n");
                    }
                    string saved = Save(message.ToString());
                    from = null; recipients = 0;
                    await Reply("250 2.0.0 Message accepted as " + Path.GetFileName(saved));
                    break;
                case "RSET":
                    from = null; recipients = 0;
                    await Reply("250 2.0.0 OK");
                    break;
                case "NOOP":
                    await Reply("250 2.0.0 OK");
                    break;
                case "QUIT":
                    await Reply("221 2.0.0 Bye");
                    return;
                default:
                    await Reply("502 5.5.2 Command not recognized");
                    break;
            }
        }
    }

    static string Decode(string base64)
    {
        try { return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? "")); }
        catch (FormatException) { return null; }
    }

    /// <summary>
    /// Stores the message where a real server would deliver it: the number is the highest numeric
    /// .eml name plus one, other names counting as 0, so a folder holding 1.eml, 3.eml and
    /// notes.eml gets 4.eml, and an empty one gets 1.eml.
    /// </summary>
    static string Save(string message)
    {
        lock (saveLock)
        {
            int next = Directory.GetFiles(settings.MailFolder, "*.eml")
                .Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out int n) ? n : 0)
                .DefaultIfEmpty(0).Max() + 1;
            string path = Path.Combine(settings.MailFolder, next + ".eml");
            File.WriteAllText(path, message, Encoding.Latin1);
            Console.WriteLine("saved " + path);
            return path;
        }
    }
}
