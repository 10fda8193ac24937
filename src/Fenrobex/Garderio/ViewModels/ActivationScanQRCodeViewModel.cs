/*
 * Turns a scanned QR code into the mobile API's connection settings. The scan result's text and
 * the device identifier string are combined by MobileAPIInfo.Create. The resulting url is stored
 * in settings, and the service is initialised from a copy. Any exception along the way, including
 * from a missing result, is passed to the exception service, and navigation is skipped.
 */
using GalaSoft.MvvmLight.Helpers;
using Microsoft.AppCenter.Analytics;
using Mobile.Core.Device;
using Mobile.Core.Exceptions;
using Mobile.Interfaces.Navigation;
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.Services;
using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace Fenrobex.Garderio.ViewModels
{
    public class ActivationScanQRCodeViewModel : BaseViewModel
    {
        public ICommand ScanCompletedCommand { get; }

        public ActivationScanQRCodeViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            ScanCompletedCommand = new Command<Result>(ScanCompletedCommand_OnExecuteAsync);
        }

        public override async Task Initialize(object parameter = null)
        {
            // Nothing needs loading, so this only completes asynchronously.
            await Task.Yield();
        }

        private async void ScanCompletedCommand_OnExecuteAsync(Result result)
        {
            // The guard prevents a second scan callback from starting a parallel activation while
            // one is in progress.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // A null result yields a null qrCode, which is still handed to Create.
                String qrCode = result?.Text;

                DeviceTool deviceTool = new DeviceTool();
                String mobileDevice = deviceTool.GetDeviceStringForIdentifier();

                MobileAPIInfo info = MobileAPIInfo.Create(qrCode, mobileDevice);

                SvcLocator.SettingService.Set(SettingName.MobileWSAddress.ToString(), info.url);

                // Init receives a copy, and the local reference is cleared right after, so this
                // method keeps no hold on the info.
                SvcLocator.MobileAPI.Init(info.Copy());

                info = null;

                Analytics.TrackEvent("User.Activation.ScanQR.OK");

                // This navigates through the locator's navigation service, not the injected
                // navigationService field.
                await SvcLocator.NavigationService.NavigateTo(AppPages.ActivationEnterCodePage);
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

        public override void Cleanup()
        {
            base.Cleanup();
        }
    }
}
