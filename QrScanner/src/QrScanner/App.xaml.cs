/*
 * Starts the app: the constructor builds every style, color and page template in code, then
 * OnStart sets up crash and analytics reporting, migrates stored credentials, checks whether the
 * device is rooted and builds the first navigation stack. A TaskCompletionSource set at the end of
 * OnStart keeps OnAppLinkRequestReceived waiting until startup has finished. It also makes the
 * handler drop the link when startup ended on an error page. Each incoming link is then classified
 * into a FlowStage together with its token and routed by whether the device holds a token.
 */
using Activation;
using App.Activation;
using App.Onboarding;
using App.Resources;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.Configuration;
using QrScanner.Models;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using QrScanner.Views.Effects;
using System;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Application = Xamarin.Forms.Application;

namespace QrScanner
{

    public class App : Application
    {
        /// <summary>
        /// Completed with true after a normal start and canceled on a rooted device or on any
        /// startup exception. A canceled task throws TaskCanceledException, an
        /// OperationCanceledException, to whoever awaits it, so a pending link request simply
        /// returns.
        /// </summary>
        private readonly TaskCompletionSource<bool> _initializationCompletionSource;

        public App()
        {
            // Runs before any page exists, because pages and the template look up styles and
            // colors by key from Resources.
            InitializeComponent();

            _initializationCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override async void OnStart()
        {
            var configurationRoot = AppConfig.GetConfiguration();

            var appCenter = configurationRoot.GetSection("AppCenter");

            // Builds one connection string holding both per-platform keys read from the
            // "AppCenter" configuration section, and enables both Analytics and Crashes.
            AppCenter.Start($"android={appCenter["AndroidSecret"]};" +
                            $"ios={appCenter["IOSSecret"]}",
                            typeof(Analytics), typeof(Crashes));

            try
            {
                // Runs first, so the token check that follows reads storage as it is after the
                // migration.
                await SecureStorageAccess.MigrateLegacyKeyAsync();
                var rootCheck = DependencyService.Get<IStatusProvider>();
                var activated = await SecureStorageAccess.HasTokenAsync();

                // On a rooted device the home page is never built. An activated device first runs
                // QrCodeParser.FinalizeAsync, then only the error page with the provider's message
                // is shown.
                if (rootCheck.IsDeviceRooted())
                {
                    if (activated)
                        await QrCodeParser.FinalizeAsync();

                    MainPage = SetupNavigation(new ErrorPage(rootCheck.GetRootedMessage()));
                    _initializationCompletionSource.SetCanceled();
                }
                else
                {
                    await SetLoadingMenu(activated);
                    _initializationCompletionSource.TrySetResult(true);
                }
            }
            catch (Exception ex)
            {
                // Any startup failure is reported and replaced by a generic error page, and the
                // completion source is canceled so that no link is handled.
                Crashes.TrackError(ex);
                MainPage = SetupNavigation(new ErrorPage());
                _initializationCompletionSource.SetCanceled();
            }
        }

        /// <summary>
        /// Builds the home page for the activation state; an activated device whose camera
        /// permission is already granted gets the scanner pushed on top. Only when the device is
        /// activated and a signer is available does it hold a loading page until there is internet.
        /// Otherwise it shows the stack at once and warns a single time when offline.
        /// </summary>
        private async Task SetLoadingMenu(bool activated)
        {
            var navigationPage = SetupNavigation(DeviceService.CreateHomePage(activated));

            if (activated)
            {
                var permissionCameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (permissionCameraStatus == PermissionStatus.Granted)
                    await navigationPage.PushAsync(new QrScannerPage(new ScanResultHandler()));
            }

            // CheckFeatureAvailableAsync short-circuits, so the signer is never queried when
            // activated is false.
            if (await CheckFeatureAvailableAsync(activated))
            {
                await navigationPage.PushAsync(new LoadingPage(null));
                MainPage = navigationPage;

                // Loops with no limit: each time the alert is dismissed, connectivity is checked
                // again, so the loading page stays until a connection exists.
                while (!await QrCodeParser.IsConnectedToTheInternet())
                {
                    await MainPage.DisplayAlert(AppResources.NoInternetTitle, AppResources.NoInternetMessage, AppResources.OK);
                }

                // The token is read again here. With a token, popping the loading page reveals the
                // scanner or the home page underneath; without one, the whole stack is replaced by
                // the not-activated home page.
                if (await SecureStorageAccess.HasTokenAsync())
                    await MainPage.Navigation.PopAsync();
                else
                    await NavigationExtensions.SetRootAsync(navigationPage.Navigation, new NotActivatedHomePage());
            }
            else
            {
                MainPage = navigationPage;

                // Only NetworkAccess.Internet skips the alert; constrained, local, none and
                // unknown access all show it.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    return;
                }

                await MainPage.DisplayAlert(AppResources.NoInternetTitle, AppResources.NoInternetMessage, AppResources.OK);
            }
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            try
            {
                // Only the completion matters; the result is discarded and a cancellation ends the
                // handler below.
                _ = await _initializationCompletionSource.Task;
            }
            catch (OperationCanceledException)
            {
                return;
            }

            // Clears the stack down to its root and shows a loading page, so every route below
            // starts from the same stack.
            await MainPage.Navigation.PopToRootAsync();
            await MainPage.Navigation.PushAsync(new LoadingPage(null));

            try
            {
                var activated = await SecureStorageAccess.HasTokenAsync();

                // Verifying and Completed are handled only on an activated device; unactivated
                // devices fall to the default, which resets the root to the home page.
                // VerifyingRetry is routed in either state, with the activation state passed
                // along.
                switch (UniversalLinkClassifier.Classify(uri, out var token))
                {
                    case FlowStage.Verifying when activated:
                        await HandleAuthenticationRouteAsync(uri, token);
                        break;
                    case FlowStage.VerifyingRetry:
                        await HandleScannerRouteAsync(uri, activated, token);
                        break;
                    case FlowStage.Completed when activated:
                        await HandleSignRouteAsync(uri, token);
                        break;
                    default:
                        await NavigationExtensions.SetRootAsync(MainPage.Navigation, DeviceService.CreateHomePage(activated));
                        break;
                }
            }
            catch (ProbeException)
            {
                // A ProbeException gets the connection-failure screen; every other exception is
                // reported to Crashes and shows a generic error page.
                await DeviceService.ShowConnectionFailureAsync(MainPage.Navigation);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);

                await NavigationExtensions.PushAndReplaceRootAsync(MainPage.Navigation, new ErrorPage());
            }
        }

        private async Task HandleAuthenticationRouteAsync(Uri link, string token)
        {
            var response = await SigningLookup.VerifyOrganizationAsync(link, token);

            // A null verification response means the organization could not be resolved, so the
            // activation error message is shown instead of the login confirmation.
            if (response != null)
            {
                await NavigationExtensions.PushAndReplaceRootAsync(MainPage.Navigation,
                    new AuthenticationOrganizationPage(
                        new LoginConfirmationPage(response, link, GetOrigin(link))));
            }
            else
            {
                await NavigationExtensions.PushAndReplaceRootAsync(MainPage.Navigation,
                    new ErrorPage(AppResources.ActivationQrCodeUndefinedError));
            }
        }

        /// <summary>
        /// showScannerAlert carries the activation state. Activated devices verify the organization
        /// and discard the result; others try to fetch offline identity information from the link.
        /// Both end on the home page, and only activated devices are told to use the built-in
        /// scanner.
        /// </summary>
        private async Task HandleScannerRouteAsync(Uri link, bool showScannerAlert, string code)
        {
            if (showScannerAlert)
                await SigningLookup.VerifyOrganizationAsync(link, code);
            else
                await QrCodeParser.TryFetchOfflineIdentityInformation(link);

            await NavigationExtensions.SetRootAsync(MainPage.Navigation, DeviceService.CreateHomePage(showScannerAlert));

            if (showScannerAlert)
            {
                await MainPage.DisplayAlert(AppResources.ScanUsingInternalScannerTitle,
                    AppResources.ScanUsingInternalScannerMessage, AppResources.OK);
            }
        }

        private async Task HandleSignRouteAsync(Uri link, string token)
        {
            try
            {
                // Any exception here or from the session handler lands in the catch below and
                // shows a generic error page, without being reported to Crashes.
                var response = await UniversalLinkService.GetSigningInformationAsync(link, token);

                // The lambda is passed unrun; HandleSessionResult decides from ESigningResult
                // whether the signing page is pushed.
                await new SessionResultHandler(MainPage.Navigation, link)
                    .HandleSessionResult(response.ESigningResult,
                        () => NavigationExtensions.PushAndReplaceRootAsync(MainPage.Navigation,
                            new SigningOrganizationPage(
                                new SignDocumentViewModel(response.ValidationResult, link, GetOrigin(link)))));
            }
            catch
            {
                await NavigationExtensions.PushAndReplaceRootAsync(MainPage.Navigation, new ErrorPage());
            }
        }

        /// <summary>
        /// Reads one query parameter and compares it with fixed strings in order. Edge has two
        /// accepted values; a missing parameter gives null, which matches none of them and yields
        /// Unknown.
        /// </summary>
        private static UniversalLinkOrigin GetOrigin(Uri uri)
        {
            var origin = HttpUtility.ParseQueryString($"{uri.Query}")[StringTable.GetText0()];

            if (origin == StringTable.GetText1())
                return UniversalLinkOrigin.Chrome;
            if (origin == StringTable.GetText2())
                return UniversalLinkOrigin.Firefox;
            if (origin == StringTable.GetText4() || origin == StringTable.GetText5())
                return UniversalLinkOrigin.Edge;
            if (origin == StringTable.GetText6())
                return UniversalLinkOrigin.Opera;
            if (origin == StringTable.GetText3())
                return UniversalLinkOrigin.Samsung;
            if (origin == StringTable.GetText7())
                return UniversalLinkOrigin.DuckDuckGo;

            return UniversalLinkOrigin.Unknown;
        }

        private static NavigationPage SetupNavigation(ContentPage rootContentPage)
        {
            // Every stack in the app is created here, so all of them carry the same localized
            // title.
            return new NavigationPage(rootContentPage) { Title = AppResources.Title };
        }

        internal static async Task<bool> CheckFeatureAvailableAsync(bool check)
        {
            // With check false the result is false without awaiting SignerFactory.
            return check && await SignerFactory.IsSignerAvailable();
        }

        /// <summary>
        /// Builds the resource dictionary by hand. Order matters: entries read back through
        /// resources[key], such as the brush made from an earlier color, must be added first, or
        /// the lookup throws. The label font size is a DynamicResource, so replacing that entry
        /// later resizes every label. The PeachContentPage style also applies to derived types,
        /// hides the system navigation bar and attaches the template built by BuildTemplate.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            var fontFamily = new OnPlatform<string> { Default = StringTable.GetText11() };
            fontFamily.Platforms.Add(new On { Platform = new[] { Device.Android }, Value = StringTable.GetText11() });
            fontFamily.Platforms.Add(new On { Platform = new[] { Device.iOS }, Value = StringTable.GetText12() });
            resources.Add(StringTable.GetText13(), fontFamily);

            resources.Add(StringTable.GetText14(), Color.White);
            resources.Add(StringTable.GetText15(), Color.White);
            resources.Add(StringTable.GetText16(), Color.FromHex("#FF4444"));
            resources.Add(StringTable.GetText17(), Color.FromHex("#25293E"));
            resources.Add(StringTable.GetText18(), Color.FromHex("#55E490"));
            resources.Add(StringTable.GetText27(), new SolidColorBrush((Color)resources[StringTable.GetText18()]));
            resources.Add(StringTable.GetText28(), 0d);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource(StringTable.GetText28()) });
            resources.Add(labelStyle);

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources[StringTable.GetText14()] });
            buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = resources[StringTable.GetText17()] });
            buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 10 });
            buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(20, 10, 20, 10) });
            buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = new FontSizeConverter().ConvertFromInvariantString(StringTable.GetText32()) });
            buttonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            buttonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(20) });
            resources.Add(StringTable.GetText35(), buttonStyle);

            var navigationPageStyle = new Style(typeof(NavigationPage));
            navigationPageStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources[StringTable.GetText17()] });
            navigationPageStyle.Setters.Add(new Setter { Property = NavigationPage.BarBackgroundColorProperty, Value = resources[StringTable.GetText18()] });
            resources.Add(navigationPageStyle);

            resources.Add(StringTable.GetText36(), 20d);
            resources.Add(StringTable.GetText37(), 80d);

            var pathStyle = new Style(typeof(Path));
            pathStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            pathStyle.Setters.Add(new Setter { Property = Shape.AspectProperty, Value = Stretch.Uniform });
            pathStyle.Setters.Add(new Setter { Property = Shape.StrokeThicknessProperty, Value = 0d });
            pathStyle.Setters.Add(new Setter { Property = Shape.FillProperty, Value = new BrushTypeConverter().ConvertFromInvariantString(StringTable.GetText41()) });
            pathStyle.Setters.Add(new Setter { Property = Path.DataProperty, Value = new PathGeometryConverter().ConvertFromInvariantString(StringTable.GetText42()) });
            resources.Add(StringTable.GetText43(), pathStyle);

            var pageTemplate = new ControlTemplate(BuildTemplate);
            resources.Add(StringTable.GetText44(), pageTemplate);

            var contentPageStyle = new Style(typeof(PeachContentPage)) { ApplyToDerivedTypes = true };
            contentPageStyle.Setters.Add(new Setter { Property = NavigationPage.HasBackButtonProperty, Value = false });
            contentPageStyle.Setters.Add(new Setter { Property = NavigationPage.HasNavigationBarProperty, Value = false });
            contentPageStyle.Setters.Add(new Setter { Property = TemplatedPage.ControlTemplateProperty, Value = pageTemplate });
            resources.Add(contentPageStyle);

            Resources = resources;
        }

        /// <summary>
        /// Called by the ControlTemplate for each templated page. It builds a three-row grid with
        /// the header in row 0, a curved strip in row 1 and the page content in row 2. It adds a
        /// custom navigation bar last, spanning all rows, so it is drawn above the others.
        /// </summary>
        private object BuildTemplate()
        {
            var root = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = (Color)Resources[StringTable.GetText17()]
            };
            // Bindings inside the template, such as the title and the navigation bar, resolve
            // against the object this binding takes from the templated page.
            root.SetBinding(BindableObject.BindingContextProperty,
                new Binding(StringTable.GetText209(), source: RelativeBindingSource.TemplatedParent));
            root.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GetText210()) });
            root.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GetText210()) });
            root.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GetText211()) });

            var presenter = new ContentPresenter();
            // The page's own content goes into the last row, below the header and the curve.
            Grid.SetRow(presenter, 2);
            root.Children.Add(presenter);

            var curveGrid = new Grid { ColumnSpacing = 0 };
            Grid.SetRow(curveGrid, 1);
            // Uses the same resource key as the header's top spacer, which InitializeComponent
            // sets to 20.
            curveGrid.SetDynamicResource(VisualElement.HeightRequestProperty, StringTable.GetText36());
            curveGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GetText211()) });
            // The curve is stretched to fill the middle column, while the side columns get flat
            // boxes of the header color.
            curveGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GetText212()) });
            curveGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GetText211()) });

            var curve = new Path
            {
                Fill = (Brush)Resources[StringTable.GetText27()],
                StrokeThickness = 0,
                Data = (Geometry)new PathGeometryConverter().ConvertFromInvariantString(StringTable.GetText213()),
                Aspect = Stretch.Fill
            };
            Grid.SetColumn(curve, 1);
            curveGrid.Children.Add(curve);

            var leftFill = new BoxView
            {
                Margin = new Thickness(-1, 0),
                BackgroundColor = (Color)Resources[StringTable.GetText18()]
            };
            Grid.SetColumn(leftFill, 0);
            curveGrid.Children.Add(leftFill);

            var rightFill = new BoxView
            {
                Margin = new Thickness(-1, 0),
                BackgroundColor = (Color)Resources[StringTable.GetText18()]
            };
            Grid.SetColumn(rightFill, 2);
            curveGrid.Children.Add(rightFill);

            root.Children.Add(curveGrid);

            var header = new Grid
            {
                ColumnSpacing = 0,
                BackgroundColor = (Color)Resources[StringTable.GetText18()]
            };
            Grid.SetRow(header, 0);
            header.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GetText210()) });
            header.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GetText210()) });
            header.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GetText210()) });
            // Applies the top safe-area padding to the header only, so the content rows below are
            // not shifted by it.
            header.Effects.Add(new SafeAreaTopPaddingEffect());

            var topSpacer = new BoxView();
            Grid.SetRow(topSpacer, 0);
            topSpacer.SetDynamicResource(VisualElement.HeightRequestProperty, StringTable.GetText36());
            header.Children.Add(topSpacer);

            var logoContainer = new ContentView
            {
                Content = new Path { Style = (Style)Resources[StringTable.GetText43()] }
            };
            Grid.SetRow(logoContainer, 1);
            // The logo height comes from the resource key that InitializeComponent sets to 80.
            logoContainer.SetDynamicResource(VisualElement.HeightRequestProperty, StringTable.GetText37());
            header.Children.Add(logoContainer);

            var title = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetText38()),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.GetText72()),
                TextColor = (Color)Resources[StringTable.GetText15()],
                FontFamily = (OnPlatform<string>)Resources[StringTable.GetText13()],
                Margin = new Thickness(0, 12, 0, 12)
            };
            Grid.SetRow(title, 2);
            // Uses a plain path binding, resolved through the BindingContext bound on the root
            // grid.
            title.SetBinding(Label.TextProperty, StringTable.GetText75());
            header.Children.Add(title);

            root.Children.Add(header);

            var navigationBar = new NavigationBar();
            Grid.SetRow(navigationBar, 0);
            // Spanning all three rows lets the bar lie over the header and content, and with
            // clipping turned off its children may draw outside its bounds.
            Grid.SetRowSpan(navigationBar, 3);
            navigationBar.SetBinding(NavigationBar.HasBackButtonProperty, StringTable.GetText59());
            navigationBar.SetBinding(NavigationBar.MenuOptionsProperty, StringTable.GetText63());
            // The back command binds straight to the templated page rather than through the
            // BindingContext.
            navigationBar.SetBinding(NavigationBar.BackCommandProperty,
                new Binding(StringTable.GetText60(), source: RelativeBindingSource.TemplatedParent));
            navigationBar.SetValue(Layout.IsClippedToBoundsProperty, false);
            root.Children.Add(navigationBar);

            return root;
        }

        private static GridLength ParseGridLength(string value)
        {
            // Goes through the same converter used for string grid sizes; a string it cannot parse
            // throws.
            return (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(value);
        }
    }
}
