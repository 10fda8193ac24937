/*
 * Drives the activation start screen. ContinueCommand asks for camera permission, which the later
 * QR scan needs. If the permission is granted or its status is unknown, it checks the internet
 * connection and opens the scan page; any other status shows an alert instead. NavigateCommand
 * opens a string parameter as a URI with the system launcher. Both commands share the IsBusy
 * guard, so only one can run at a time, and both pass exceptions to the exception service.
 */
using GalaSoft.MvvmLight.Helpers;
using Microsoft.AppCenter.Analytics;
using Mobile.Core.Exceptions;
using Mobile.Interfaces.Navigation;
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Services;
using System;
using System.Dynamic;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    public class ActivationStartViewModel : BaseViewModel
    {
        public ICommand ContinueCommand { get; }
        public ICommand NavigateCommand { get; }

        public ActivationStartViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            ContinueCommand = new Command(ContinueCommand_OnExecuteAsync);
            NavigateCommand = new Xamarin.Forms.Command<string>(NavigateCommand_OnExecuteAsync);
        }

        private async void ContinueCommand_OnExecuteAsync(Object obj)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // The string argument is the explanation shown with the permission request.
                switch (await PermissionsHelper.GetPermission(Plugin.Permissions.Abstractions.Permission.Camera, "Za postopek aktivacije potrebujemo dostop do kamere"))
                {
                    case Plugin.Permissions.Abstractions.PermissionStatus.Granted:
                    // Unknown is handled like Granted, so the flow continues when the status
                    // cannot be determined.
                    case Plugin.Permissions.Abstractions.PermissionStatus.Unknown:
                        {
                            // Returning here still runs finally, so IsBusy is reset without
                            // navigating.
                            if (!CheckInternetConnection(true))
                                return;

                            Analytics.TrackEvent("User.Activation.Start");

                            await navigationService.NavigateTo(AppPages.ActivationScanQRCodePage);
                        }
                        break;

                    default:
                        {
                            // A null third argument is passed for the alert's button text.
                            await SvcLocator.DialogService.DisplayAlert("Aktivacija", "Brez dovoljenja za uporabo kamere aktivacija ni mogoča", null);
                        }
                        break;
                }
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

        private async void NavigateCommand_OnExecuteAsync(Object obj)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // Parameters that are not strings are ignored without error.
                if (obj is string url)
                {
                    // A malformed URL makes the Uri constructor throw, and that exception ends up
                    // in HandleException.
                    await Launcher.OpenAsync(new Uri(url));
                }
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
