// Stands in for Android.App (activities and their lifecycle, the back stack, dialogs, action-bar tabs,
// fragments) of Xamarin.Android's Mono.Android, run on the StandIn.Phone device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    public partial class Application : ContextWrapper
    {
        public static Context Context { get; internal set; }
    }

    public partial class Activity : ContextWrapper
    {
        internal sealed class Target { public string Label, Id; public Action Act; }

        View content;
        bool resumed, noTitle;
        ActionBar actionBar;
        FragmentManager fragments;
        Window window;
        string title;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        internal bool IsDestroyed;
        ActivityAttribute Attr => GetType().GetCustomAttribute<ActivityAttribute>(true);
        public string Title { get => title ?? Attr?.Label ?? GetType().Name; set => title = value; }
        public Application Application => (Application)Application.Context;
        public Window Window => window ??= new Window();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public FragmentManager FragmentManager => fragments ??= new FragmentManager(this);
        public ActionBar ActionBar => noTitle ? null : actionBar ??= new ActionBar(this);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            // Only the text of EditTexts that have an id comes back from the bundle. Android
            // restores the saved state of every view in the hierarchy that has an id.
            foreach (var e in Walk(content).OfType<EditText>().Where(e => e.Id != 0 && savedInstanceState.ContainsKey("android:view:" + e.Id)))
                e.Text = savedInstanceState.GetString("android:view:" + e.Id);
        }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState)
        {
            foreach (var e in Walk(content).OfType<EditText>().Where(e => e.Id != 0)) outState.PutString("android:view:" + e.Id, e.Text);
        }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            if (content != null) throw new Android.Util.AndroidRuntimeException("requestFeature() must be called before adding content");
            if (featureId == WindowFeatures.NoTitle) noTitle = true;
            return true;
        }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) => content = view;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => content?.Find(id);

        public void RunOnUiThread(Action action)
        {
            if (Phone.OnMainThread) action(); else Phone.Post(action);
        }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Phone.Post(() => Destroy(this));
        }

        static IEnumerable<View> Walk(View v) =>
            v == null ? Enumerable.Empty<View>() : new[] { v }.Concat((v as ViewGroup)?.Children.SelectMany(Walk) ?? Enumerable.Empty<View>());

        internal bool FixedOrientation => (Attr?.ScreenOrientation ?? ScreenOrientation.Unspecified) is ScreenOrientation.Portrait or ScreenOrientation.Landscape
            or ScreenOrientation.ReversePortrait or ScreenOrientation.ReverseLandscape or ScreenOrientation.SensorPortrait or ScreenOrientation.SensorLandscape;

        // ---- the screen (stand-in only) ----
        public virtual void RenderScreen(StringBuilder screen) => Render(screen, new List<Target>());

        internal void Render(StringBuilder sb, List<Target> targets)
        {
            if (actionBar != null && actionBar.NavigationMode == ActionBarNavigationMode.Tabs && actionBar.Tabs.Count > 0)
            {
                sb.Append("tabs:");
                foreach (var tab in actionBar.Tabs)
                {
                    var t = tab;
                    targets.Add(new Target { Label = t.Text, Act = () => actionBar.SelectTab(t) });
                    sb.Append(" [").Append(targets.Count).Append("] ").Append(t.Text).Append(t == actionBar.Selected ? "*" : "");
                }
                sb.AppendLine();
            }
            content?.Render(sb, targets);
        }

        public virtual bool Tap(string target)
        {
            var list = new List<Target>();
            Render(new StringBuilder(), list);
            bool Is(string s) => string.Equals(s, target, StringComparison.OrdinalIgnoreCase);
            var hit = int.TryParse(target, out var n) && n >= 1 && n <= list.Count ? list[n - 1]
                : list.FirstOrDefault(t => Is(t.Id)) ?? list.FirstOrDefault(t => Is(t.Label))
                ?? list.FirstOrDefault(t => t.Label != null && t.Label.Contains(target, StringComparison.OrdinalIgnoreCase));
            hit?.Act();
            return hit != null;
        }

        public virtual bool TypeText(string target, string text)
        {
            var field = Walk(content).OfType<EditText>().Where(e => e.Visibility == ViewStates.Visible)
                .FirstOrDefault(e => string.Equals(e.IdName, target, StringComparison.OrdinalIgnoreCase) || string.Equals(e.Hint, target, StringComparison.OrdinalIgnoreCase));
            if (field != null) field.Text = text;
            return field != null;
        }

        // ---- the device's activity manager (main thread) ----
        internal static void Start(Intent intent)
        {
            if (intent.Component != null) { Phone.Post(() => Launch(intent)); return; }
            string scheme = intent.Data?.Scheme?.ToLowerInvariant();
            // Only VIEW intents for http, https and tel resolve here, and every other implicit
            // intent throws ActivityNotFoundException. Android resolves implicit intents against
            // the intent filters of every installed app.
            if (intent.Action == Intent.ActionView && (scheme == "http" || scheme == "https")) Phone.HandOff("browser", intent.DataString);
            else if (intent.Action == Intent.ActionView && scheme == "tel") Phone.HandOff("dialer", intent.DataString);
            else throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }

        // An activity already running gets the intent (OnNewIntent) when its launch mode (or `link`) says so.
        internal static void Launch(Intent intent, bool reuse = false)
        {
            var mode = intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Standard;
            var same = Phone.Stack.LastOrDefault(a => a.GetType() == intent.Component);
            if (same != null && (reuse || mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance || (mode == LaunchMode.SingleTop && same == Phone.CurrentActivity)))
            {
                foreach (var above in Phone.Stack.Skip(Phone.Stack.IndexOf(same) + 1).Reverse().ToList()) Destroy(above);
                same.Pause(); same.OnNewIntent(intent); same.Resume();
                return;
            }
            // Only the current activity is paused here, and no OnStop follows; Android also stops
            // the activity that a new full-screen activity covers.
            Phone.CurrentActivity?.Pause();
            var activity = (Activity)System.Activator.CreateInstance(intent.Component, true);
            activity.Intent = intent;
            lock (Phone.Gate) Phone.Stack.Add(activity);
            activity.Create(null);
        }

        void Create(Bundle saved)
        {
            OnCreate(saved);
            OnStart();
            if (saved != null) OnRestoreInstanceState(saved);
            Resume();
        }

        void Pause() { if (resumed) { resumed = false; OnPause(); } }
        void Resume() { if (!resumed) { resumed = true; OnResume(); } }

        void TearDown()
        {
            Pause(); OnStop(); OnDestroy();
            IsDestroyed = true;
            foreach (var d in Phone.Dialogs.Where(d => d.Owner == this).ToList()) Phone.Close(d, null);
            Phone.Progress.RemoveAll(p => p.Owner == this);
        }

        static void Destroy(Activity a)
        {
            if (a.IsDestroyed || !Phone.Stack.Contains(a)) return;
            bool top = a == Phone.CurrentActivity;
            // The finishing activity is paused, stopped and destroyed before the activity below it
            // restarts and resumes. Android pauses the finishing activity, resumes the one below,
            // and only then stops and destroys the finishing one.
            a.TearDown();
            lock (Phone.Gate) Phone.Stack.Remove(a);
            var next = Phone.CurrentActivity;
            if (!top) return;
            if (next == null) Phone.Ended("(app closed)");
            else { next.OnRestart(); next.OnStart(); next.Resume(); }
        }

        // `rotate`: an activity that neither fixes its orientation nor handles the change itself is recreated
        // with its saved state.
        internal static bool Rotate(Activity a)
        {
            var attr = a.Attr;
            if (a.FixedOrientation) return false;
            Phone.Landscape = !Phone.Landscape;
            // Declaring Orientation alone is enough here to skip recreation. On Android, for apps
            // targeting API 13 or later, the activity is still recreated unless ScreenSize is
            // declared as well.
            if (((attr?.ConfigurationChanges ?? 0) & ConfigChanges.Orientation) != 0) return true;
            var state = new Bundle();
            a.OnSaveInstanceState(state);
            a.TearDown();
            var again = (Activity)System.Activator.CreateInstance(a.GetType(), true);
            again.Intent = a.Intent;
            lock (Phone.Gate) Phone.Stack[Phone.Stack.IndexOf(a)] = again;
            again.Create(state);
            return true;
        }
    }

    public partial class Dialog : Java.Lang.Object
    {
        internal readonly Activity Owner;
        internal string Title, Message;
        public Dialog(Context context) { Owner = context as Activity; }
        public bool IsShowing { get; protected set; }
        public void SetTitle(string title) => Title = title;
        /// <summary>
        /// The empty body means a plain Dialog never appears and IsShowing stays false in this
        /// stub. On Android, Show displays the dialog's window.
        /// </summary>
        public virtual void Show() { }
        public virtual void Dismiss() { }
    }

    public partial class AlertDialog : Dialog
    {
        internal readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler, int Which)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();
        Phone.Shown shown;
        public AlertDialog(Context context) : base(context) { }
        public void SetMessage(string message) => Message = message;

        public override void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            shown = Phone.ShowDialog(Title, Message, Buttons.Select(b => b.Text).ToArray(), chosen =>
            {
                IsShowing = false;
                var b = Buttons.FirstOrDefault(x => x.Text == chosen);
                b.Handler?.Invoke(this, new DialogClickEventArgs(b.Which));
            });
        }

        public override void Dismiss() { if (shown != null) Phone.Close(shown, null); }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, handler, -1)); return this; }
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public enum ProgressDialogStyle { Spinner, Horizontal }

    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        /// <summary>
        /// The indeterminate argument is ignored here, whereas Android applies it to the dialog's
        /// progress bar.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var d = new ProgressDialog(context);
            d.SetTitle(title); d.SetMessage(message); d.Show();
            return d;
        }

        /// <summary>
        /// The style is ignored in this stub, unlike Android, where it switches between a spinner
        /// and a horizontal bar.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public override void Show() { IsShowing = true; lock (Phone.Gate) if (!Phone.Progress.Contains(this)) Phone.Progress.Add(this); }
        public override void Dismiss() { IsShowing = false; lock (Phone.Gate) Phone.Progress.Remove(this); }
    }

    public enum ActionBarNavigationMode { Standard, List, Tabs }

    public partial class ActionBar : Java.Lang.Object
    {
        readonly Activity owner;
        internal readonly List<Tab> Tabs = new List<Tab>();
        internal Tab Selected;
        internal ActionBar(Activity owner) { this.owner = owner; }

        public ActionBarNavigationMode NavigationMode { get; set; }
        public int SelectedNavigationIndex => Selected == null ? -1 : Tabs.IndexOf(Selected);
        public Tab NewTab() => new Tab();
        public Tab GetTabAt(int index) => Tabs[index];
        /// <summary>
        /// This setter and the two display setters below do nothing here. On Android they change
        /// the action bar's background, title and home icon.
        /// </summary>
        public void SetStackedBackgroundDrawable(Drawable d) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetDisplayShowHomeEnabled(bool showHome) { }

        // Adding the first tab selects it.
        public void AddTab(Tab tab)
        {
            Tabs.Add(tab);
            if (Tabs.Count == 1) SelectTab(tab);
        }

        public void SelectTab(Tab tab)
        {
            if (NavigationMode != ActionBarNavigationMode.Tabs) { Selected = tab; return; }
            var ft = owner.FragmentManager.BeginTransaction();
            if (Selected == tab) tab.Raise(2, ft);
            else
            {
                var old = Selected;
                Selected = tab;
                old?.Raise(1, ft);
                tab.Raise(0, ft);
            }
            if (!ft.IsEmpty) ft.Commit();
        }

        public class Tab : Java.Lang.Object
        {
            public string Text { get; private set; }
            public Tab SetText(string text) { Text = text; return this; }
            public event EventHandler<TabEventArgs> TabSelected, TabUnselected, TabReselected;
            internal void Raise(int which, FragmentTransaction ft) =>
                (which == 0 ? TabSelected : which == 1 ? TabUnselected : TabReselected)?.Invoke(this, new TabEventArgs(ft));
        }

        public class TabEventArgs : EventArgs
        {
            public TabEventArgs(FragmentTransaction ft) { FragmentTransaction = ft; }
            public FragmentTransaction FragmentTransaction { get; }
        }
    }

    public partial class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public View View { get; internal set; }
        internal int Container;
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public void StartActivity(Intent intent)
        {
            if (Activity == null) throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to Activity");
            Activity.StartActivity(intent);
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        readonly Activity owner;
        readonly List<Fragment> added = new List<Fragment>();
        internal FragmentManager(Activity owner) { this.owner = owner; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Container == id || f.View?.Id == id);

        internal void Execute(List<(bool Add, int Container, Fragment Fragment)> ops)
        {
            if (owner.IsDestroyed) return;
            foreach (var (add, container, f) in ops)
                if (add)
                {
                    var parent = owner.FindViewById(container) as ViewGroup
                        ?? throw new Java.Lang.IllegalArgumentException("No view found for id " + container + " for fragment " + f.GetType().Name);
                    f.Activity = owner; f.Container = container;
                    // Only OnCreateView runs here, and the saved state passed is always null.
                    // Android also takes the fragment through attach, create, start and resume
                    // before it is shown.
                    f.View = f.OnCreateView(owner.LayoutInflater, parent, null);
                    if (f.View != null) parent.AddView(f.View);
                    added.Add(f);
                }
                else if (added.Remove(f))
                {
                    (f.View?.Parent)?.RemoveView(f.View);
                    f.View = null; f.Activity = null;
                }
        }
    }

    // Committed transactions run on the main thread after the code that commits them.
    public partial class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(bool, int, Fragment)> ops = new List<(bool, int, Fragment)>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        public bool IsEmpty => ops.Count == 0;
        public FragmentTransaction Add(int containerViewId, Fragment fragment) { ops.Add((true, containerViewId, fragment)); return this; }
        public FragmentTransaction Remove(Fragment fragment) { ops.Add((false, 0, fragment)); return this; }
        /// <summary>
        /// This always returns 0. Android returns the back-stack entry id, or a negative number
        /// when the transaction is not added to the back stack.
        /// </summary>
        public int Commit() { Phone.Post(() => manager.Execute(ops)); return 0; }
    }
}

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public virtual void StartActivity(Intent intent) => Android.App.Activity.Start(intent);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual string PackageName => Phone.PackageName;
        public virtual Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager();
    }

    public partial class ContextWrapper : Context { }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public partial class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionMain = "android.intent.action.MAIN",
            CategoryDefault = "android.intent.category.DEFAULT",
            CategoryBrowsable = "android.intent.category.BROWSABLE", CategoryLauncher = "android.intent.category.LAUNCHER";
        internal Type Component;
        public Intent() { }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public Bundle Extras { get; private set; }
        Bundle E => Extras ??= new Bundle();
        public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
        public string GetStringExtra(string name) => Extras?.GetString(name);
        public override string ToString() => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
            + (Component != null ? "cmp=" + Component.FullName + " " : "") + "}";
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPathPrefix { get; set; }
        public bool AutoVerify { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5,
        SensorLandscape = 6, SensorPortrait = 7, ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10
    }

    [Flags]
    public enum ConfigChanges
    {
        Locale = 4, Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenLayout = 256, UiMode = 512,
        ScreenSize = 1024, SmallestScreenSize = 2048, Density = 4096
    }

    [Flags] public enum PackageInfoFlags { Activities = 1, MetaData = 128, Signatures = 64 }

    public partial class PackageInfo : Java.Lang.Object { public string PackageName { get; internal set; } }

    // Installed apps: the app itself and the device setting packages (comma-separated package names).
    public partial class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The flags are ignored and the result carries only the package name. On Android the flags
        /// decide which activities, metadata and signatures are filled in.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Phone.PackageName && !Phone.Setting("packages", "").Split(',').Select(p => p.Trim()).Contains(packageName))
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName };
        }

        public class NameNotFoundException : Android.Util.AndroidException { public NameNotFoundException(string name) : base(name) { } }
    }

    public enum LaunchMode { Standard, SingleTop, SingleTask, SingleInstance }
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public void PutInt(string key, int value) => map[key] = value;
        public void PutString(string key, string value) => map[key] = value;
        public int GetInt(string key) => map.TryGetValue(key, out var v) && v is int i ? i : 0;
        public string GetString(string key) => map.TryGetValue(key, out var v) ? v as string : null;
    }

    public enum BuildVersionCodes
    {
        Base = 1, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27,
        P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34
    }

    // Build values read from the device's settings: build.tags (default release-keys), sdk (default 30).
    public static partial class Build
    {
        public static string Tags => Phone.Setting("build.tags", "release-keys");
        public static string Model => Phone.Setting("model", "StandIn Phone");
        public static string Manufacturer => Phone.Setting("manufacturer", "StandIn");

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)int.Parse(Phone.Setting("sdk", "30"));
            public static string Release => Phone.Setting("release", "11");
        }
    }
}

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public string Scheme => System.Text.RegularExpressions.Regex.Match(text, "^([A-Za-z][A-Za-z0-9+.-]*):").Groups[1].Value is var s && s != "" ? s : null;
        public string Host => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.Host : null;
        public override string ToString() => text;
    }
}
