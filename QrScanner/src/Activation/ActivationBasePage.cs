using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using QrScanner.Resources.Languages;
using QrScanner.Views;
using Xamarin.Forms;

namespace Activation
{
    /// <summary>
    /// The binding context of every PeachContentPage: title, message, back button and menu of the
    /// page template, a busy flag, and the hooks the page calls when it appears or back is pressed.
    /// </summary>
    public class ActivationBasePage : INotifyPropertyChanged
    {
        private string pageTitle;
        private string pageMessage;
        private bool hasBackButton;
        private MenuOptions menuOptions;
        private bool isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The navigation of the page that shows this context; set by the page.
        /// </summary>
        public INavigation Navigation { get; set; }

        public string PageTitle { get => pageTitle; set => PropertyChange(ref pageTitle, value); }

        public string PageMessage { get => pageMessage; set => PropertyChange(ref pageMessage, value); }

        public bool HasBackButton { get => hasBackButton; set => PropertyChange(ref hasBackButton, value); }

        public MenuOptions MenuOptions { get => menuOptions; set => PropertyChange(ref menuOptions, value); }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                if (PropertyChange(ref isBusy, value))
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsNotBusy)));
            }
        }

        public bool IsNotBusy => !IsBusy;

        /// <summary>
        /// The appearing hook: called by the page each time it appears.
        /// </summary>
        internal virtual void OnAppearing()
        {
        }

        /// <summary>
        /// The back-press hook: called by the page when a back press is passed on.
        /// </summary>
        internal virtual void OnBackPressed()
        {
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged when the value differs.
        /// </summary>
        protected bool PropertyChange<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        /// <summary>
        /// True when the device is online; otherwise the user is told and false is returned.
        /// </summary>
        internal async Task<bool> ConnectedToInternet()
        {
            if (await QrCodeParser.IsConnectedToTheInternet())
                return true;

            await Application.Current.MainPage.DisplayAlert(AppResources.NoInternetTitle, AppResources.NoInternetMessage, AppResources.OK);
            return false;
        }

        /// <summary>
        /// Runs a back-end step: an outdated app gets the update page, a network failure the
        /// connection alert.
        /// </summary>
        internal async Task RunGuardedAsync(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (ProbeException)
            {
                await DeviceService.PushMessagePageAsync(Navigation);
            }
            catch (Exception e) when (ExceptionExtensions.IsTransient(e))
            {
                await DeviceService.ShowConnectionFailureAsync(Navigation);
            }
        }
    }
}
