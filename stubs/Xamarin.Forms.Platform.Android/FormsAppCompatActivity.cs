// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: runs the real Xamarin.Forms Application on the
// device stand-in's activity; the page shown is laid out on a 360 x 640 screen and printed as text, and touch and
// the back button reach its views.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using StandIn;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Xamarin.Forms.Application application;
        Page shownRoot, shownPage;
        readonly List<(string Label, Action Touch, Element View)> touchables = new List<(string, Action, Element)>();

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            this.application = application;
            Xamarin.Forms.Application.Current = application;
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage)) Phone.Post(ShowPage); };
            application.SendStart();
            Phone.Post(ShowPage);
            CheckForAppLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            CheckForAppLink(intent);
        }

        // A VIEW intent with a link opens it in the app, as Xamarin.Forms' Android activity does.
        void CheckForAppLink(Intent intent)
        {
            if (intent?.Action != Intent.ActionView || string.IsNullOrWhiteSpace(intent.DataString))
                return;
            application?.SendOnAppLinkRequestReceived(new Uri(intent.DataString));
        }

        public override void OnBackPressed()
        {
            // The page (a navigation page: its current page, then a pop) may take the back press; else the activity does.
            var root = application?.MainPage;
            if (root == null || !root.SendBackButtonPressed())
                base.OnBackPressed();
        }

        Page CurrentPage
        {
            get
            {
                var page = application?.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        // The renderers' part: the page that comes on the screen appears, the one that leaves disappears.
        void ShowPage()
        {
            var root = application?.MainPage;
            if (root != shownRoot)
            {
                shownRoot?.SendDisappearing();
                if (root is NavigationPage navigation)
                    navigation.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(NavigationPage.CurrentPage)) Phone.Post(ShowPage); };
                shownRoot = root;
                if (root != null)
                {
                    root.IsPlatformEnabled = true;
                    root.SendAppearing();
                }
            }
            var page = CurrentPage;
            if (page != shownPage)
            {
                shownPage?.SendDisappearing();
                shownPage = page;
                if (page != null)
                {
                    page.IsPlatformEnabled = true;
                    page.SendAppearing();
                }
            }
        }

        // Lays the page out on the screen and lists what it shows; touchable views get numbers.
        List<string> Lines()
        {
            touchables.Clear();
            var lines = new List<string>();
            var page = CurrentPage;
            if (page == null)
                return lines;
            EnablePlatform(page);
            page.Layout(new Rectangle(0, 0, Device.Info.ScaledScreenSize.Width, Device.Info.ScaledScreenSize.Height));
            LayOut(page);
            if (page.Parent is NavigationPage && NavigationPage.GetHasNavigationBar(page) && !string.IsNullOrEmpty(page.Title))
                lines.Add(page.Title);
            Walk(Covering(page) ?? page, lines);
            return lines;
        }

        // Where a view lies on the screen.
        static Rectangle OnScreen(VisualElement view)
        {
            var area = new Rectangle(view.X + view.TranslationX, view.Y + view.TranslationY, view.Width, view.Height);
            for (var parent = view.Parent as VisualElement; parent != null && !(parent is Page); parent = parent.Parent as VisualElement)
                area.Location = new Point(area.X + parent.X + parent.TranslationX, area.Y + parent.Y + parent.TranslationY);
            return area;
        }

        // A view laid out (width >= 0) shows only where at least a few points of it are on the screen's width.
        static bool Shown(VisualElement view)
        {
            if (!view.IsVisible || view.Width < 0 || view is Page)
                return view.IsVisible;
            var area = Rectangle.Intersect(OnScreen(view), new Rectangle(0, -1e6, Device.Info.ScaledScreenSize.Width, 2e6));
            return area.Width > 2 && area.Height > 2;
        }

        // The last-drawn opaque view that covers the whole screen (an open menu panel): what lies under it is not seen.
        static VisualElement Covering(Element element)
        {
            VisualElement found = null;
            foreach (var child in element.LogicalChildren.OfType<VisualElement>().Where(Shown))
            {
                var area = OnScreen(child);
                if (child.BackgroundColor.A >= 1 && area.Left <= 0 && area.Top <= 0 && area.Right >= Device.Info.ScaledScreenSize.Width && area.Bottom >= Device.Info.ScaledScreenSize.Height)
                    found = child;
                found = Covering(child) ?? found;
            }
            return found;
        }

        // Every layout lays its children out again (a text set since the last pass changes their size).
        static void LayOut(Element element)
        {
            (element as Layout)?.ForceLayout();
            (element as Page)?.ForceLayout();
            foreach (var child in element.LogicalChildren)
                LayOut(child);
        }

        static void EnablePlatform(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in element.LogicalChildren)
                EnablePlatform(child);
        }

        void Walk(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !Shown(visual))
                return;
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        if (tap != null)
                            Touchable(lines, text, () => { if (label.IsEnabled) tap.SendTapped(label); }, label);
                        else
                            lines.Add(text);
                    }
                    return;
                case Button button:
                    Touchable(lines, button.Text, () => { if (button.IsEnabled) button.SendClicked(); }, button);
                    return;
                case CheckBox checkBox:
                    Touchable(lines, checkBox.IsChecked ? "[x]" : "[ ]", () => { if (checkBox.IsEnabled) checkBox.IsChecked = !checkBox.IsChecked; }, checkBox);
                    return;
                case Entry entry:
                    Touchable(lines, $"{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}", () => entry.Focus(), entry);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        lines.Add("(working...)");
                    return;
                case Shapes.Ellipse dot:
                    // A row of dots (the digits of a PIN typed so far): filled or empty.
                    var mark = dot.Fill is SolidColorBrush fill && fill.Color.A > 0 ? "●" : "○";
                    if (lines.Count > 0 && lines[^1].Trim('●', '○', ' ') == "")
                        lines[^1] += " " + mark;
                    else
                        lines.Add(mark);
                    return;
                case Image image:
                    if (image.Source is UriImageSource source)
                        lines.Add($"(image {source.Uri})");
                    return;
            }
            if (tap != null)
            {
                // A touchable group is named by its texts, or else by what touching it does.
                var inner = new List<string>();
                foreach (var child in Children(element))
                    Walk(child, inner);
                Touchable(lines, inner.Count > 0 ? string.Join(" ", inner) : Name((View)element, tap), () => { if (((View)element).IsEnabled) tap.SendTapped((View)element); }, element);
                return;
            }
            foreach (var child in Children(element))
                Walk(child, lines);
        }

        // Children in reading order: a grid's by row and column.
        static IEnumerable<Element> Children(Element element)
        {
            var children = element.LogicalChildren.AsEnumerable();
            return element is Grid ? children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c)) : children;
        }

        void Touchable(List<string> lines, string label, Action touch, Element view)
        {
            touchables.Add((label, touch, view));
            lines.Add($"[{touchables.Count}] {label}" + (view is VisualElement { IsEnabled: false } ? " (disabled)" : ""));
        }

        // A view without text: its AutomationId, or the handler or bound command its touch runs (OpenMenuTapped: "Open menu").
        static string Name(View view, TapGestureRecognizer tap)
        {
            var name = view.AutomationId;
            if (name == null)
            {
                var handler = (Delegate)typeof(TapGestureRecognizer).GetField(nameof(TapGestureRecognizer.Tapped), BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(tap);
                var context = typeof(BindableObject).GetMethod("GetContext", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(tap, new object[] { TapGestureRecognizer.CommandProperty });
                var binding = context?.GetType().GetField("Binding")?.GetValue(context) as Binding;
                name = handler?.Method.Name ?? binding?.Path;
            }
            if (string.IsNullOrEmpty(name))
                return "(button)";
            foreach (var suffix in new[] { "Tapped", "Clicked", "Command" })
                if (name.EndsWith(suffix) && name.Length > suffix.Length)
                    name = name.Substring(0, name.Length - suffix.Length);
            var words = new StringBuilder();
            foreach (var c in name)
                words.Append(char.IsUpper(c) && words.Length > 0 ? " " + char.ToLowerInvariant(c) : c.ToString());
            return words.ToString();
        }

        public override void RenderScreen(StringBuilder screen)
        {
            if (application == null)
            {
                base.RenderScreen(screen);
                return;
            }
            foreach (var line in Lines())
                screen.AppendLine(line);
        }

        // Touch: the view with that text, else the one with that number.
        public override bool Tap(string target)
        {
            if (application == null)
                return base.Tap(target);
            Lines();
            var touchable = touchables.FirstOrDefault(t => string.Equals(t.Label, target, StringComparison.OrdinalIgnoreCase));
            if (touchable.Touch == null && int.TryParse(target, out var number) && number >= 1 && number <= touchables.Count)
                touchable = touchables[number - 1];
            touchable.Touch?.Invoke();
            return touchable.Touch != null;
        }

        // Typing into an entry: the one with that placeholder or id, or with that number.
        public override bool TypeText(string target, string text)
        {
            if (application == null)
                return base.TypeText(target, text);
            Lines();
            var entries = touchables.Select((t, i) => (Number: (i + 1).ToString(), Entry: t.View as Entry)).Where(t => t.Entry != null);
            var entry = entries.FirstOrDefault(t => t.Number == target || t.Entry.Placeholder == target || t.Entry.AutomationId == target || t.Entry.StyleId == target).Entry;
            if (entry == null)
                return false;
            entry.Text = text;
            entry.SendCompleted();
            return true;
        }
    }
}
