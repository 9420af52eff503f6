/*
 * Builds a PIN entry page in code as a two-row grid, with title, message and detail labels stacked
 * in the first row and a bound PIN pad in the second. Colors come from page or application
 * resources, and leaving the page allows screen capture again.
 */
using Activation;
using App.Onboarding;
using App.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public class PinCodePage : PeachContentPage
	{
		internal PinCodePage(PageContext context)
			: base(context)
		{
			InitializeComponent();
		}

		protected override void OnDisappearing()
        {
			base.OnDisappearing();
			// Runs whenever the page leaves view, not only on close, so screen capture is allowed
			// again each time.
			DependencyService.Get<IConsentHandler>().AllowScreenCapture(true);
		}

		private void InitializeComponent()
		{
			var heightConverter = new GridLengthTypeConverter();

			var grid = new Grid { RowSpacing = 0d };
			grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)heightConverter.ConvertFromInvariantString(StringTable.GetText255()) });
			grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)heightConverter.ConvertFromInvariantString(StringTable.GetText211()) });

			// The title, error and message labels stack in the first row instead of overlapping.
			var header = new StackLayout { Spacing = 0d };
			grid.Children.Add(header);

			var titleLabel = new Label
			{
				Text = StringTable.GetText256(),
				Margin = new Thickness(20d, 20d, 20d, 10d)
			};
			header.Children.Add(titleLabel);

			var messageLabel = new Label();
			messageLabel.SetBinding(Label.TextProperty, StringTable.GetText257());
			messageLabel.TextColor = (Color)FindStaticResource(StringTable.GetText16());
			messageLabel.Margin = new Thickness(20d, 20d, 20d, 10d);
			messageLabel.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetText260());
			header.Children.Add(messageLabel);

			var detailLabel = new Label();
			detailLabel.SetBinding(Label.TextProperty, StringTable.GetText76());
			detailLabel.TextColor = (Color)FindStaticResource(StringTable.GetText15());
			detailLabel.Margin = new Thickness(20d, 20d, 20d, 10d);
			detailLabel.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetText260());
			header.Children.Add(detailLabel);

			var pinPad = new PinPadView();
			pinPad.SetBinding(PinPadView.PinValidatorProperty, StringTable.GetText203());
			pinPad.VerticalOptions = LayoutOptions.EndAndExpand;
			pinPad.HorizontalOptions = LayoutOptions.CenterAndExpand;
			pinPad.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetText260());
			Grid.SetRow(pinPad, 1);
			grid.Children.Add(pinPad);

			var busyIndicator = new ActivityIndicator();
			Grid.SetRowSpan(busyIndicator, 2);
			busyIndicator.Color = (Color)FindStaticResource(StringTable.GetText18());
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, StringTable.GetText261());
			busyIndicator.HorizontalOptions = LayoutOptions.Center;
			busyIndicator.VerticalOptions = LayoutOptions.Center;
			grid.Children.Add(busyIndicator);

			Content = grid;
		}

		private object FindStaticResource(string key)
		{
			// Page resources win; application resources are only the fallback.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			return Application.Current.Resources[key];
		}
	}
}
