/*
 * A header view that exposes bindable back-button and menu settings and runs a slide-in menu
 * panel, moving `_menuPanel` along X inside its parent's absolute layout. Taps and pan gestures
 * all lead to one of two animations: `ReturnToStartPanel` slides the panel to 0 (open), and
 * `HideMenu` slides it to the parent's width (closed). Before either runs, `HandleMenuPanStarted`
 * must size the panel to the parent, place it off-screen and subscribe to parent resizes;
 * `HideMenu` undoes that subscription and the sizing. Other handlers confirm and report a problem,
 * or open service pages in the external browser.
 */
using Activation;
using QrScanner.Resources.Languages;
using QrScanner.Views.Converters;
using QrScanner.Views.Effects;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : ContentView
    {
        /// <summary>
        /// The default is false and the binding is one-way.
        /// </summary>
        public static readonly BindableProperty HasBackButtonProperty =
            BindableProperty.Create(nameof(HasBackButton), typeof(bool), typeof(NavigationBar), false,
                        BindingMode.OneWay, null);

        public static readonly BindableProperty MenuOptionsProperty =
            BindableProperty.Create(nameof(MenuOptions), typeof(MenuOptions), typeof(NavigationBar), null);

        public static readonly BindableProperty BackCommandProperty =
            BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(NavigationBar), null);

        private bool _menuVisible = false;
        private readonly ICommand _termsOfUseCommand;
        private readonly ICommand _privacyPolicyCommand;

        public NavigationBar()
        {
            InitializeComponent();
        }

        public bool HasBackButton
        {
            get { return (bool)GetValue(HasBackButtonProperty); }
            set { SetValue(HasBackButtonProperty, value); }
        }

        public MenuOptions MenuOptions
        {
            get { return (MenuOptions)GetValue(MenuOptionsProperty); }
            set { SetValue(MenuOptionsProperty, value); }
        }

        public ICommand BackCommand
        {
            get { return (ICommand)GetValue(BackCommandProperty); }
            set { SetValue(BackCommandProperty, value); }
        }

        public ICommand TermsOfUseCommand => _termsOfUseCommand;

        public ICommand PrivacyPolicyCommand => _privacyPolicyCommand;

        public bool MenuVisible
        {
            get => _menuVisible;
            set
            {
                // `PropertyChanged` is raised only on a real change, so setting the same value
                // again notifies nothing.
                if (value != _menuVisible)
                {
                    _menuVisible = value;
                    OnPropertyChanged(nameof(MenuVisible));
                }
            }
        }

        private async void OpenMenuTapped(object sender, System.EventArgs e)
        {
            // The parent must be a `VisualElement`, because its width and height drive the panel's
            // size and travel.
            var parent = (VisualElement)Parent;
            // Opening reuses the pan-start setup, which puts the panel at the parent's width. The
            // slide to 0 therefore always takes the full 250 ms.
            HandleMenuPanStarted(parent);
            await ReturnToStartPanel(parent.Width);
        }

        private async void CloseMenuTapped(object sender, System.EventArgs e)
        {
            await HideMenu((VisualElement)Parent);
        }

        private async void ReportProblemTapped(object sender, System.EventArgs e)
        {
            var confirm = await
                Application.Current.MainPage.DisplayAlert(
                    AppResources.Confirm,
                    AppResources.ConfirmBlockDevice,
                    AppResources.Yes,
                    AppResources.No);

            if (confirm)
            {
                // Navigation waits for the blocking call and for at least 100 ms, whichever takes
                // longer.
                await Task.WhenAll(
                    Task.Delay(100),
                    QrCodeParser.BlockDeviceAsync());

                await DeviceService.PushNotActivatedPageAsync(Navigation);
            }
        }

        private void MenuPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            var parent = (VisualElement)Parent;
            // Canceled and other statuses are ignored, so the panel stays where the drag left it.
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    HandleMenuPanStarted(parent);
                    break;
                case GestureStatus.Running:
                    HandleMenuPanRunning(parent, e);
                    break;
                case GestureStatus.Completed:
                    HandlePanCompleted(parent);
                    break;
            }
        }

        private void MenuPanelPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // The open panel starts at 0 and TotalX is the whole drag so far, as in
                    // HandleMenuPanRunning.
                    _menuPanel.TranslationX = System.Math.Max(0, e.TotalX);
                    break;
                case GestureStatus.Completed:
                    HandleMenuPanCompleted((VisualElement)Parent);
                    break;
            }
        }

        private void HandleMenuPanStarted(VisualElement parent)
        {
            var width = parent.Width;
            // Starting at `TranslationX` equal to the parent's width keeps the panel just off the
            // right edge until the drag or animation moves it in.
            _menuPanel.TranslationX = width;
            AbsoluteLayout.SetLayoutBounds(_menuPanel, new Rectangle(0, 0, width, parent.Height));

            MenuVisible = true;

            // While the menu is open the panel follows parent resizes; `HideMenu` removes this
            // handler.
            parent.SizeChanged += OnSizeChanged;
        }

        private void SnapMenuPanel(VisualElement parent, double closeFraction)
        {
            var width = parent.Width;
            // With width 300 and `closeFraction` 2/3 the limit is 200: a panel at 250 hides, and
            // one at 150 returns to 0. The animations are started but not awaited.
            if (_menuPanel.TranslationX > (width * closeFraction))
            {
                HideMenu(parent);
            }
            else
            {
                ReturnToStartPanel(width);
            }
        }

        private void HandleMenuPanRunning(VisualElement parent, PanUpdatedEventArgs e)
        {
            // `TotalX` is negative when dragging left. With width 300 and `TotalX` -120 the panel
            // sits at 180, and the clamp at 0 stops it passing the left edge.
            _menuPanel.TranslationX = System.Math.Max(0, parent.Width + e.TotalX);
        }

        private void HandlePanCompleted(VisualElement parent)
        {
            // An opening drag must bring the panel in by more than a third of the width, or it
            // slides back out.
            SnapMenuPanel(parent, 2.0 / 3);
        }

        private void HandleMenuPanCompleted(VisualElement parent)
        {
            // A closing drag must push the panel out by more than a third of the width, or it
            // springs back open.
            SnapMenuPanel(parent, 1.0 / 3);
        }


        private async Task ReturnToStartPanel(double width)
        {
            // The duration scales with the distance still to cover: at 150 of a 300 width the
            // slide takes 125 ms.
            await _menuPanel.TranslateTo(0, 0, (uint)(_menuPanel.TranslationX / width * 250), Easing.SinIn);
        }

        private async Task HideMenu(VisualElement parent)
        {
            var width = parent.Width;
            // The duration scales with the distance left to the right edge: from 0 it takes 250
            // ms, and from 150 of 300 it takes 125 ms.
            await _menuPanel.TranslateTo(width, 0, (uint)(((width - _menuPanel.TranslationX) / width) * 250), Easing.SinIn);
            parent.SizeChanged -= OnSizeChanged;
            // Collapsing the bounds to zero, after the slide ends, leaves the closed panel with no
            // area.
            AbsoluteLayout.SetLayoutBounds(_menuPanel, new Rectangle(0, 0, 0, 0));
        }

        private void OnSizeChanged(object sender, System.EventArgs e)
        {
            var parent = (VisualElement)sender;
            // This keeps the open panel covering the whole parent after a resize.
            AbsoluteLayout.SetLayoutBounds(_menuPanel, new Rectangle(0, 0, parent.Width, parent.Height));
        }

        private async void OpenDorlaRelDevicesTapped(object sender, System.EventArgs e)
        {
            // Each link handler opens its own `ServiceEndpoints` address outside the app.
            await Browser.OpenAsync(ServiceEndpoints.WebCodeUri, BrowserLaunchMode.External);
        }

        private async void OpenPrivacyPolicyTapped(object sender, System.EventArgs e)
        {
            await Browser.OpenAsync(ServiceEndpoints.WebActivationUri, BrowserLaunchMode.External);
        }

        private async void OpenTermsOfUseTapped(object sender, System.EventArgs e)
        {
            await Browser.OpenAsync(ServiceEndpoints.WebActivationFallbackUri, BrowserLaunchMode.External);
        }

        private async void OpenOpenDorlaRelTapped(object sender, System.EventArgs e)
        {
            await Browser.OpenAsync(ServiceEndpoints.WebBaseUri, BrowserLaunchMode.External);
        }
    }
}
