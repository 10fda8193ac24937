/*
 * Side menu view model: Initialize copies the session and activation state from the user profile
 * into two bindable flags. Every menu command goes through OpenPage. OpenPage closes the menu,
 * then either shows the general conditions or navigates by page name. IsBusy blocks a second tap
 * while navigation runs, and errors go to the exception service.
 */
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Services;
using Mobile.Interfaces.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// Side menu: the entries depend on the session and on whether the device is activated.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {
        bool _isSessionActive;
        public bool IsSessionActive
        {
            get => _isSessionActive;
            set => Set(nameof(IsSessionActive), ref _isSessionActive, value);
        }

        bool _isDeviceActivated;
        public bool IsDeviceActivated
        {
            get => _isDeviceActivated;
            set => Set(nameof(IsDeviceActivated), ref _isDeviceActivated, value);
        }

        public ICommand NavigateCommand { get; }
        public ICommand DeactivateCommand { get; }
        public ICommand LogoutCommand { get; }

        public MenuViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            // Entries bind a string parameter: either a page name or CONDITIONS.
            NavigateCommand = new Command<string>(async page => await OpenPage(page));
            // Deactivate and logout pass their enum names as strings, so they reach the same
            // name-based navigation as the other entries.
            DeactivateCommand = new Command(async () => await OpenPage(AppPages.DeactivatePage.ToString()));
            LogoutCommand = new Command(async () => await OpenPage(AppPages.LogoutPage.ToString()));
        }

        public override Task Initialize(object parameter = null)
        {
            // Both flags are read when Initialize runs; between runs they keep the values taken
            // then.
            IsSessionActive = App.UserProfileData.IsSessionActive;
            IsDeviceActivated = App.UserProfileData.CheckIfDeviceActivated();

            return base.Initialize(parameter);
        }

        /// <summary>
        /// CONDITIONS shows the legal notice; any other parameter is the name of a page.
        /// </summary>
        private async Task OpenPage(string page)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                // The menu is hidden before anything opens, also for the CONDITIONS entry.
                navigationService.HideMenu();

                if (page == "CONDITIONS")
                    await ShowGeneralConditions();
                else
                    await navigationService.NavigateTo(page);
            }
            catch (Exception ex)
            {
                await SvcLocator.ExceptionService.HandleException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
