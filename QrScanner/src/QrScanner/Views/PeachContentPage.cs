/*
 * Keeps app-wide font size resources in step with this page's size and connects it to an
 * ActivationBasePage. The constructor gives that page this page's Navigation and makes it the
 * binding context. OnAppearing and OnDisappearing subscribe and unsubscribe the resize handler.
 * The back command and the hardware back button both go through OnBackButtonPressed, which can
 * consume the press.
 */
using System;
using System.Linq;
using System.Web;
using System.Windows.Input;
using Activation;
using App.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QrScanner.Views
{
    public abstract class PeachContentPage : ContentPage
    {
        readonly ActivationBasePage activationPage;

        ICommand backCommand;


        /// <summary>
        /// Bindings on derived pages resolve against the activation page, not this page.
        /// </summary>
        internal PeachContentPage(ActivationBasePage page)
        {
            page.Navigation = this.Navigation;
            this.BindingContext = this.activationPage = page;

            BackCommand = new Command(RunBackCommand);
        }


        public ICommand BackCommand
        {
            get => backCommand;
            private set
            {
                if (value != backCommand)
                {
                    backCommand = value;
                    this.OnPropertyChanged(StringTable.GetText60());
                }
            }
        }


        async void RunBackCommand()
        {
            // This routes through the OnBackButtonPressed override; a true result means the press
            // was consumed.
            var handled = SendBackButtonPressed();

            if (!handled)
            {
                if (this.Navigation.NavigationStack.Count > 1)
                {
                    await this.Navigation.PopAsync();
                }
                else
                {
                    // With only the root page left, nothing can be popped, so the process main
                    // window is closed.
                    System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                }
            }
        }


        protected override void OnAppearing()
        {
            this.SizeChanged += SetContentFontSizes;
            // The first call covers a page that already has a size, since no SizeChanged may
            // follow.
            SetContentFontSizes();

            this.activationPage.OnAppearing();

            base.OnAppearing();
        }


        protected override void OnDisappearing()
        {
            // The handler is removed so a hidden page stops rewriting the shared Application
            // resources.
            this.SizeChanged -= SetContentFontSizes;

            base.OnDisappearing();
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true blocks back navigation when a pushed page has no back button.
            if (this.activationPage.HasBackButton || this.Navigation.NavigationStack.Count <= 1)
            {
                this.activationPage.OnBackPressed();

                return base.OnBackButtonPressed();
            }
            else
            {
                return true;
            }
        }


        void SetContentFontSizes(object sender, EventArgs args)
        {
            if (sender is PeachContentPage page)
            {
                page.SetContentFontSizes();
            }
        }


        void SetContentFontSizes()
        {
            var resources = Application.Current.Resources;
            var height = this.Height;

            // A height of 800 and width of 400 gives Math.Min(108, 160), which is 108. A height of
            // 0 or less leaves the resources unchanged.
            if (height >= 600f)
            {
                var width = this.Width;

                resources[StringTable.GetText28()] = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                resources[StringTable.GetText37()] = Math.Min(width * 0.27, height * 0.2);
                resources[StringTable.GetText36()] = 18d;
            }
            else if (height > 0f)
            {
                resources[StringTable.GetText28()] = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                // A height of 300 gives Math.Max(25, 20.1), which is 25.
                resources[StringTable.GetText37()] = Math.Max(25f, height * 0.067);
                resources[StringTable.GetText36()] = 12d;
            }
        }
    }
}
