// Stands in for the Android phone itself: its main (UI) thread, its screen and touch as text, its folder,
// settings and log. Commands: tap, type, scan, alert|dialog, back, rotate, link, wait, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace StandIn
{
    public static class Phone
    {
        internal sealed class Shown
        {
            public string Title, Message; public string[] Buttons; public Activity Owner;
            public TaskCompletionSource<string> Answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            public Action<string> Answered;
        }

        internal static readonly object Gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<(DateTime Due, Action Action)> delayed = new List<(DateTime, Action)>();
        static Thread thread;
        static bool running, busy;
        static int pending;
        static Dictionary<string, string> settings = new Dictionary<string, string>();
        static readonly List<string> news = new List<string>();
        static TaskCompletionSource<string> scan;
        static bool scanInPage;
        static string ended, note;
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<Shown> Dialogs = new List<Shown>();
        internal static readonly List<ProgressDialog> Progress = new List<ProgressDialog>();
        internal static bool Landscape;

        public static Type Launcher { get; private set; }
        public static Assembly App => Launcher?.Assembly;
        public static string Folder { get; private set; }
        public static string DataFolder { get; private set; }
        public static string PackageName => App?.GetName().Name.ToLowerInvariant();
        public static Activity CurrentActivity { get { lock (Gate) return Stack.LastOrDefault(); } }
        public static bool OnMainThread => Thread.CurrentThread == thread;
        public static bool Scanning { get { lock (Gate) return scan != null && !scan.Task.IsCompleted; } }

        public static void Boot(Type startActivity, string folder = null, IDictionary<string, string> settings = null)
        {
            Shutdown();
            Launcher = startActivity;
            Folder = Path.GetFullPath(folder ?? Path.Combine(".phone", startActivity.FullName));
            DataFolder = Path.Combine(Folder, "data", "data", PackageName);
            Directory.CreateDirectory(DataFolder);
            // A device folder may hold its own settings (key=value lines); the ones given here win.
            var all = new Dictionary<string, string>();
            var file = Path.Combine(Folder, "settings.txt");
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file).Where(l => l.Contains('=')))
                    all[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            foreach (var kv in settings ?? new Dictionary<string, string>()) all[kv.Key] = kv.Value;
            Phone.settings = all;
            lock (Gate) { ended = null; note = null; scan = null; pending = 0; Landscape = false; }
            running = true;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
            Post(() =>
            {
                Application.Context = new Application();
                Activity.Launch(new Intent(Application.Context, startActivity) { Action = Intent.ActionMain });
            });
            Settle();
        }

        public static void Shutdown()
        {
            var t = thread;
            lock (Gate)
            {
                running = false; Monitor.PulseAll(Gate);
                queue.Clear(); delayed.Clear(); news.Clear(); Stack.Clear(); Dialogs.Clear(); Progress.Clear();
            }
            if (t != null && t != Thread.CurrentThread) t.Join(5000);
            thread = null;
        }

        public static string Setting(string key, string fallback = null) =>
            settings.TryGetValue(key, out var v) ? v : fallback;

        // The device is offline when the setting network=off.
        public static bool Offline => Setting("network", "on") == "off";

        // The device path /x/y as a file of this machine: always inside Folder, never this machine's /.
        public static string DevicePath(string path) =>
            Path.Join(Folder, Path.GetFullPath("/" + (path ?? "").TrimStart('/')));

        public static void Log(string line)
        {
            lock (Gate) File.AppendAllText(Path.Combine(Folder, "log.txt"), DateTime.Now.ToString("HH:mm:ss ") + line + "\n");
        }

        // ---- the UI thread ----
        public static void Post(Action action)
        {
            lock (Gate) { queue.Enqueue(action); Monitor.PulseAll(Gate); }
        }

        public static void PostDelayed(Action action, int milliseconds)
        {
            lock (Gate) { delayed.Add((DateTime.UtcNow.AddMilliseconds(milliseconds), action)); Monitor.PulseAll(Gate); }
        }

        sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Phone.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => OnMain(() => { d(state); return 0; });
            public override void OperationStarted() => Interlocked.Increment(ref pending);
            public override void OperationCompleted() { Interlocked.Decrement(ref pending); lock (Gate) Monitor.PulseAll(Gate); }
            public override SynchronizationContext CreateCopy() => this;
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            while (true)
            {
                Action next = null;
                lock (Gate)
                {
                    while (next == null)
                    {
                        if (!running || thread != Thread.CurrentThread) return;
                        var now = DateTime.UtcNow;
                        foreach (var d in delayed.Where(d => d.Due <= now).OrderBy(d => d.Due).ToList()) { delayed.Remove(d); queue.Enqueue(d.Action); }
                        if (queue.Count > 0) next = queue.Dequeue();
                        else if (delayed.Count > 0) Monitor.Wait(Gate, Math.Max(1, (int)(delayed.Min(d => d.Due) - now).TotalMilliseconds + 1));
                        else Monitor.Wait(Gate);
                    }
                    busy = true;
                }
                // An exception from posted work is logged and replaces the screen with the crash
                // text, but this loop goes on running later posts. On Android, an uncaught
                // exception on the main thread ends the app's process.
                try { next(); }
                catch (Exception e) { Crash(e); }
                lock (Gate) { busy = false; Monitor.PulseAll(Gate); }
            }
        }

        static void Crash(Exception e)
        {
            Log("crash: " + e);
            lock (Gate)
            {
                ended = "(app crashed: " + e.GetType().FullName + ": " + e.Message + ")";
                Stack.Clear(); Dialogs.Clear(); Progress.Clear();
            }
        }

        internal static void Ended(string why) { lock (Gate) ended = why; }

        internal static T OnMain<T>(Func<T> f)
        {
            if (OnMainThread || thread == null) return f();
            T result = default; Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = f(); } catch (Exception e) { error = e; } done.Set(); });
                if (!done.Wait(30000)) throw new TimeoutException("the phone's main thread is busy");
            }
            if (error != null) throw error;
            return result;
        }

        static bool WaitingForUser => Dialogs.Count > 0 || (scan != null && !scanInPage && !scan.Task.IsCompleted);

        // Settled: nothing queued or running, no async operation pending (or the app waits for the user),
        // no delayed post due within 2 s; or 15 s passed.
        static void Settle()
        {
            var end = DateTime.UtcNow.AddSeconds(15);
            int quiet = 0;
            lock (Gate)
                while (quiet < 3 && DateTime.UtcNow < end && running)
                {
                    var soon = DateTime.UtcNow.AddSeconds(2);
                    bool idle = queue.Count == 0 && !busy && (Volatile.Read(ref pending) == 0 || WaitingForUser) && !delayed.Any(d => d.Due < soon);
                    quiet = idle ? quiet + 1 : 0;
                    Monitor.Wait(Gate, 20);
                }
        }

        // ---- the screen ----
        public static void Toast(string text) { lock (Gate) news.Add("toast: " + text); }

        public static void HandOff(string app, string uri)
        {
            lock (Gate) news.Add(app == "dialer" ? "dialer: " + uri : app + " opened " + uri);
        }

        public static Task<string> Dialog(string title, string message, params string[] buttons) =>
            ShowDialog(title, message, buttons, null).Answer.Task;

        internal static Shown ShowDialog(string title, string message, string[] buttons, Action<string> answered)
        {
            var d = new Shown { Title = title, Message = message, Buttons = buttons, Answered = answered, Owner = CurrentActivity };
            lock (Gate) { Dialogs.Add(d); Monitor.PulseAll(Gate); }
            return d;
        }

        // Closes a dialog with the chosen button's text (null: cancelled or dismissed).
        internal static void Close(Shown d, string button)
        {
            lock (Gate) if (!Dialogs.Remove(d)) return;
            d.Answered?.Invoke(button);
            d.Answer.TrySetResult(button);
        }

        // inPage: a camera view inside a page, which holds no pending work while it waits, so it does not count as waiting for the user.
        public static Task<string> Scan(bool inPage = false)
        {
            lock (Gate) { scanInPage = inPage; scan = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously); return scan.Task; }
        }

        // The camera closes without a result (its page left the screen).
        public static void CancelScan() { lock (Gate) scan?.TrySetResult(null); }

        public static string Screen() => OnMain(Render);

        static string Render()
        {
            var sb = new StringBuilder();
            var a = CurrentActivity;
            if (a == null) sb.AppendLine(ended ?? "(app not running)");
            else
            {
                sb.Append("== ").Append(a.Title).Append(" (").Append(a.GetType().FullName).Append(") ==");
                if ((a.Window.Flags & Android.Views.WindowManagerFlags.Secure) != 0) sb.Append(" [secure]");
                if (Landscape && !a.FixedOrientation) sb.Append(" [landscape]");
                sb.AppendLine();
                a.RenderScreen(sb);
            }
            lock (Gate)
            {
                foreach (var p in Progress) sb.AppendLine("(progress: " + p.Message + ")");
                var d = Dialogs.LastOrDefault();
                if (d != null)
                {
                    sb.AppendLine("-- " + d.Title + " --");
                    if (!string.IsNullOrEmpty(d.Message)) sb.AppendLine(d.Message);
                    sb.AppendLine(string.Join("  ", d.Buttons.Select((b, i) => "(" + (i + 1) + ") " + b)));
                }
                if (scan != null && !scan.Task.IsCompleted) sb.AppendLine("[camera: scanning]");
                if (note != null) sb.AppendLine("?? " + note);
                foreach (var n in news) sb.AppendLine(n);
            }
            return sb.ToString();
        }

        // ---- touch ----
        public static string Do(string command)
        {
            command = (command ?? "").Trim();
            int space = command.IndexOf(' ');
            string verb = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            string arg = space < 0 ? "" : command.Substring(space + 1).Trim();
            lock (Gate) { news.Clear(); note = null; }
            if (verb == "quit") { Shutdown(); return "(phone off)\n"; }
            if (verb == "wait") Thread.Sleep(int.TryParse(arg, out var ms) ? ms : 1000);
            else Post(() => Command(verb, arg));
            Settle();
            return Screen();
        }

        static void Note(string text) { lock (Gate) note = text; }

        static void Command(string verb, string arg)
        {
            Shown top; lock (Gate) top = Dialogs.LastOrDefault();
            var a = CurrentActivity;
            switch (verb)
            {
                case "tap":
                    if (top != null) Answer(top, arg);
                    else if (a == null || !a.Tap(arg)) Note("nothing to tap: " + arg);
                    break;
                case "type":
                    int space = arg.IndexOf(' ');
                    string field = space < 0 ? arg : arg.Substring(0, space), text = space < 0 ? "" : arg.Substring(space + 1);
                    if (a == null || !a.TypeText(field, text)) Note("no field to type in: " + field);
                    break;
                case "scan":
                    if (!Scanning) Note("the camera is not open");
                    else scan.TrySetResult(arg == "" ? null : arg);
                    break;
                case "alert":
                case "dialog":
                    if (top == null) Note("no dialog open");
                    else Answer(top, arg);
                    break;
                case "back":
                    // Back closes an open dialog, then the camera (the scan gives nothing), then goes to the activity.
                    if (top != null) Close(top, null);
                    else if (Scanning) scan.TrySetResult(null);
                    else if (a != null) a.OnBackPressed();
                    else Note("the app is not running");
                    break;
                case "rotate":
                    if (a == null) Note("the app is not running");
                    else if (!Activity.Rotate(a)) Note("the activity keeps its orientation");
                    break;
                case "link":
                    // The system opens the app's launcher activity with a VIEW intent.
                    Activity.Launch(new Intent(Application.Context, Launcher) { Action = Intent.ActionView, Data = Android.Net.Uri.Parse(arg) }, true);
                    break;
                default:
                    Note("unknown command '" + verb + "' (tap, type, scan, alert, dialog, back, rotate, link, wait, quit)");
                    break;
            }
        }

        static void Answer(Shown d, string button)
        {
            int i = int.TryParse(button, out var n) ? n - 1 : Array.FindIndex(d.Buttons, b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
            if (i < 0 || i >= d.Buttons.Length) Note("the dialog has no button " + button);
            else Close(d, d.Buttons[i]);
        }

        public static void Run(TextReader input, TextWriter output)
        {
            output.Write(Screen());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                output.WriteLine("> " + line);
                output.Write(Do(line));
                output.Flush();
                if (line.Equals("quit", StringComparison.OrdinalIgnoreCase)) return;
            }
            Shutdown();
        }
    }
}
