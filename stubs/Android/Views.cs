// Stands in for Android.Views, Android.Widget, Android.Graphics, Android.Text and Android.Util of
// Xamarin.Android's Mono.Android: views inflated from the app's layout XML, drawn as lines of text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Widget;
using StandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128, Fullscreen = 1024, Secure = 8192
    }

    public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }

    public partial class Window : Java.Lang.Object
    {
        internal WindowManagerFlags Flags;
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    public partial class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; }
        internal string IdName, OnClickName;
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public event EventHandler Click;

        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        public View FindViewById(int id) => Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;
        internal virtual bool Clickable => Click != null || OnClickName != null;

        // A Click handler replaces the layout's android:onClick, as SetOnClickListener does.
        internal virtual void PerformClick()
        {
            if (Click != null) { Click(this, EventArgs.Empty); return; }
            if (OnClickName == null) return;
            var m = Context.GetType().GetMethod(OnClickName, new[] { typeof(View) });
            if (m == null || m.GetCustomAttribute<Java.Interop.ExportAttribute>() == null)
                throw new Java.Lang.IllegalStateException("Could not find method " + OnClickName + "(View) in a parent or ancestor Context for android:onClick attribute defined on view class " + GetType().Name);
            try { m.Invoke(Context, new object[] { this }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal void Render(StringBuilder sb, List<Activity.Target> targets)
        {
            if (Visibility == ViewStates.Visible) Draw(sb, targets);
        }

        internal virtual void Draw(StringBuilder sb, List<Activity.Target> targets)
        {
            if (Clickable) Number(sb, targets, "(" + (IdName ?? OnClickName ?? "view") + ")");
        }

        internal void Number(StringBuilder sb, List<Activity.Target> targets, string label)
        {
            targets.Add(new Activity.Target { Label = label, Id = IdName, Act = PerformClick });
            sb.Append('[').Append(targets.Count).Append("] ").AppendLine(label);
        }
    }

    public partial class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        /// <summary>
        /// Does not check whether the child already has a parent and simply moves its Parent,
        /// whereas Android's addView throws IllegalStateException for such a child.
        /// </summary>
        public void AddView(View child) { Children.Add(child); child.Parent = this; }
        public void RemoveView(View view) { if (Children.Remove(view)) view.Parent = null; }
        internal override View Find(int id) => base.Find(id) ?? Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        internal override void Draw(StringBuilder sb, List<Activity.Target> targets)
        {
            base.Draw(sb, targets);
            foreach (var c in Children.ToList()) c.Render(sb, targets);
        }
    }

    public partial class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        readonly Context context;
        internal LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        // The layout is the app assembly's embedded resource named "layout/<Name>.xml" or "layout.<Name>.xml"
        // (or ending so after a '.' or '/'), <Name> being the constant's name in the app's Resource.Layout.
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string name = Res.Name("Layout", resource) ?? throw new InflateException("Resource ID #0x" + resource.ToString("x") + " is not a layout");
            var app = Phone.App;
            string file = app.GetManifestResourceNames().FirstOrDefault(n => ("." + n.Replace('/', '.').Replace('\\', '.'))
                .EndsWith(".layout." + name + ".xml", StringComparison.OrdinalIgnoreCase))
                ?? throw new InflateException("layout/" + name + ".xml is not embedded in " + app.GetName().Name);
            XElement xml;
            using (var s = app.GetManifestResourceStream(file)) xml = XElement.Load(s);
            var view = Build(xml);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Build(XElement e)
        {
            string kind = e.Name.LocalName.Split('.').Last();
            // A tag with an unknown class name becomes a plain container here; Android's inflater
            // fails with InflateException when it cannot find the view class.
            View v = kind switch
            {
                "Button" => new Button(context),
                "EditText" => new EditText(context),
                "TextView" => new TextView(context),
                "ImageView" or "ImageButton" => new ImageView(context),
                _ => new ViewGroup(context), // LinearLayout, FrameLayout, ScrollView, any other: a container
            };
            string id = (string)e.Attribute(A + "id");
            if (id != null && id.Contains('/'))
            {
                v.IdName = id.Substring(id.IndexOf('/') + 1);
                v.Id = Res.Value("Id", v.IdName) ?? 0;
            }
            v.OnClickName = (string)e.Attribute(A + "onClick");
            string visibility = (string)e.Attribute(A + "visibility");
            v.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            // Text and hint are taken literally, so a reference such as @string/name shows as
            // written, where Android resolves it to the string resource.
            if (v is TextView t) { t.Text = (string)e.Attribute(A + "text") ?? ""; t.Hint = (string)e.Attribute(A + "hint"); }
            if (v is ViewGroup g) foreach (var c in e.Elements()) g.AddView(Build(c));
            return v;
        }
    }

    public class InflateException : Android.Util.AndroidRuntimeException
    {
        public InflateException(string message) : base(message) { }
    }

    // Names and values of the app's own Resource.<Kind> constants (found in the app assembly by name).
    static class Res
    {
        static readonly Dictionary<(Assembly, string), Dictionary<string, int>> cache = new Dictionary<(Assembly, string), Dictionary<string, int>>();

        static Dictionary<string, int> Table(string kind)
        {
            var app = Phone.App;
            lock (cache)
            {
                if (cache.TryGetValue((app, kind), out var t)) return t;
                var type = app.GetTypes().FirstOrDefault(x => x.Name == kind && x.DeclaringType?.Name == "Resource" && x.DeclaringType.DeclaringType == null);
                t = new Dictionary<string, int>();
                foreach (var f in type?.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)) ?? new FieldInfo[0])
                    t[f.Name] = (int)f.GetValue(null);
                return cache[(app, kind)] = t;
            }
        }

        public static string Name(string kind, int value) => Table(kind).FirstOrDefault(kv => kv.Value == value).Key;
        public static int? Value(string kind, string name) => Table(kind).TryGetValue(name, out var v) ? v : null;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public partial class TextView : View
    {
        ISpanned formatted;
        public TextView(Context context) : base(context) { }
        public string Text { get; set; } = "";
        public string Hint { get; set; }
        public IMovementMethod MovementMethod { get; set; }
        public ISpanned TextFormatted { get => formatted; set { formatted = value; Text = value?.ToString() ?? ""; } }
        string Link => (formatted as Html.Spanned)?.Link;
        internal override bool Clickable => base.Clickable || (Link != null && MovementMethod != null);

        // With a link movement method a tap follows the link (a failure is only logged, as URLSpan does) and
        // then the view's own click runs.
        internal override void PerformClick()
        {
            if (Link != null && MovementMethod != null)
                try { Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(Link))); }
                catch (ActivityNotFoundException e) { Phone.Log("URLSpan: Activity was not found for intent, " + e.Message); }
            base.PerformClick();
        }

        internal override void Draw(StringBuilder sb, List<Activity.Target> targets)
        {
            string text = Text + (Link != null ? " <" + Link + ">" : "");
            if (Clickable) Number(sb, targets, text);
            else if (Text != "") sb.AppendLine(text);
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { }
        internal override void Draw(StringBuilder sb, List<Activity.Target> targets) => Number(sb, targets, Text != "" ? Text : "(" + (IdName ?? OnClickName) + ")");
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        internal override void Draw(StringBuilder sb, List<Activity.Target> targets) =>
            sb.Append(IdName ?? Hint ?? "field").Append(": ").AppendLine(Text == "" && Hint != null ? "(" + Hint + ")" : Text);
    }

    public partial class ImageView : View
    {
        Bitmap bitmap;
        public ImageView(Context context) : base(context) { }
        public void SetImageBitmap(Bitmap bm) => bitmap = bm;
        internal override void Draw(StringBuilder sb, List<Activity.Target> targets)
        {
            base.Draw(sb, targets);
            if (bitmap != null) sb.AppendLine(bitmap.Width > 0 ? "[image " + bitmap.Width + "x" + bitmap.Height + "]" : "[image " + bitmap.ByteCount + " bytes]");
        }
    }

    public enum ToastLength { Short, Long }

    public partial class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The duration is ignored in this stub; on Android it sets how long the toast stays on
        /// screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Phone.Toast(text);
    }
}

namespace Android.Graphics
{
    public partial class Bitmap : Java.Lang.Object
    {
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public int ByteCount { get; internal set; }
    }

    // Reads the picture's size from its header (PNG, GIF, JPEG); other data is kept as its byte count.
    public static class BitmapFactory
    {
        /// <summary>
        /// Android returns null for data it cannot decode; this stub always returns a Bitmap, with
        /// zero width and height when no known header is found, and ByteCount is the input length,
        /// not the pixel memory size Android reports.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var d = new ArraySegment<byte>(data, offset, length);
            int Be(int i) => d[i] << 8 | d[i + 1];
            var bm = new Bitmap { ByteCount = length };
            if (length > 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            { bm.Width = Be(16) << 16 | Be(18); bm.Height = Be(20) << 16 | Be(22); }
            else if (length > 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            { bm.Width = d[6] | d[7] << 8; bm.Height = d[8] | d[9] << 8; }
            else if (length > 4 && d[0] == 0xFF && d[1] == 0xD8)
                for (int i = 2; i + 9 < length && d[i] == 0xFF;)
                {
                    byte m = d[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { bm.Height = Be(i + 5); bm.Width = Be(i + 7); break; }
                    i += 2 + Be(i + 2);
                }
            return bm;
        }
    }

    public struct Color
    {
        public byte A, R, G, B;
        public static Color ParseColor(string colorString)
        {
            // Android's parseColor also takes color names such as red and throws
            // IllegalArgumentException for lengths other than 7 or 9 characters; here names fail
            // with FormatException and most other lengths are accepted.
            uint v = Convert.ToUInt32(colorString.TrimStart('#'), 16);
            if (colorString.Length == 7) v |= 0xFF000000;
            return new Color { A = (byte)(v >> 24), R = (byte)(v >> 16), G = (byte)(v >> 8), B = (byte)v };
        }
    }
}

namespace Android.Graphics.Drawables
{
    public partial class Drawable : Java.Lang.Object { }
    public partial class ColorDrawable : Drawable { public ColorDrawable(Android.Graphics.Color color) { Color = color; } public Android.Graphics.Color Color { get; } }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }

    public static class Html
    {
        internal sealed class Spanned : Java.Lang.Object, ISpanned
        {
            /// <summary>
            /// Only one link is kept per text; Android's Html.fromHtml keeps a span for each link
            /// and for styling tags, and makes paragraph breaks for p tags, which this stub drops.
            /// </summary>
            public string Text, Link;
            public override string ToString() => Text;
        }

        // Keeps the text (tags dropped, white space collapsed, entities decoded) and the first link's address.
        public static ISpanned FromHtml(string source) => new Spanned
        {
            Text = System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(source, "<br\\s*/?>", "\n"), "<[^>]*>", "")).Trim(),
            Link = Regex.Match(source, "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase) is var m && m.Success ? System.Net.WebUtility.HtmlDecode(m.Groups[1].Value) : null,
        };
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Util
{
    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string message) : base(message) { }
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) : base(message) { }
    }

    public static class Patterns
    {
        // Android's EMAIL_ADDRESS pattern.
        public static readonly Java.Util.Regex.Pattern EmailAddress = Java.Util.Regex.Pattern.Compile(
            "[a-zA-Z0-9+._%\\-]{1,256}@[a-zA-Z0-9][a-zA-Z0-9\\-]{0,64}(\\.[a-zA-Z0-9][a-zA-Z0-9\\-]{0,25})+");
    }
}
