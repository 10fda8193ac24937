using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Fenrobex.Common.Resources;
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.Services;
using Fenrobex.Garderio.Services.User;
using Fenrobex.Garderio.Utils;
using Fenrobex.Garderio.Validators;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// Sets the entry password during device activation and, depending on the device's current
    /// status, registers, activates or confirms activation of the client.
    /// </summary>
    public class ActivationEnterPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Model containing credentials.
        /// </summary>
        public ActivationEnterPasswordModel Model { get; private set; }

        /// <summary>
        /// Connection status of the device.
        /// </summary>
        public ClientStatus? ClientStatus { get; set; }
        /// <summary>
        /// Not read by Continue; the API call is chosen from ClientStatus alone.
        /// </summary>
        public ActivationType ActivationType { get; set; }

        string _pass1;
        /// <summary>
        /// Otherwise last character is always missing.
        /// </summary>
        public string Pass1
        {
            get => _pass1;
            // Trimming here also strips any leading or trailing spaces the user typed, so they
            // never reach the server.
            set => SetProperty(ref _pass1, value?.Trim(), true);
        }

        string _pass2;
        /// <summary>
        /// Otherwise last character is always missing.
        /// </summary>
        public string Pass2
        {
            get => _pass2;
            set => SetProperty(ref _pass2, value?.Trim(), true);
        }

        public ICommand ContinueCommand { get; }

        public ActivationEnterPasswordViewModel()
        {
            this.Model = new ActivationEnterPasswordModel();

            this.ContinueCommand = new AsyncCommand(() => this.Continue());
        }

        /// <summary>
        /// This will be executed on pressing Continue button.
        /// </summary>
        public async Task Continue()
        {
            // Guards against a second tap or the keyboard Go action starting a parallel request.
            if (IsBusy)
                return;

            try
            {
                // Validation runs before IsBusy is set, so a rejected model never shows the busy
                // indicator.
                ValidatorService.ValidateException(this.Model);

                IsBusy = true;
                ClientStatusType clientStatusType;

                // A null status is treated like an unregistered device, so RegisterClientAsync is
                // called.
                if (ClientStatus is ClientStatus clientStatus)
                {
                    switch(clientStatus)
                    {
                        case Models.ClientStatus.RegisteredInVerification:
                        // A device still in verification is activated, not registered again.
                        case Models.ClientStatus.Registered:
                            clientStatusType = ClientStatusType.Registered;
                            break;

                        case Models.ClientStatus.Status1or4:
                            clientStatusType = ClientStatusType.Status1or4;
                            break;

                        default:
                            clientStatusType = ClientStatusType.NotRegistered;
                            break;
                    }
                }
                else
                    clientStatusType = ClientStatusType.NotRegistered;

                try
                {
                    // Only Pass1 is sent; Pass2 takes part only through whatever model validation
                    // checks.
                    var result = clientStatusType == ClientStatusType.NotRegistered ?
                        await App.ApiClientClass.RegisterClientAsync(App.CurrentUser.Username, this.Pass1) :
                        clientStatusType == ClientStatusType.Registered ?
                            await App.ApiClientClass.ActivateClientAsync(App.CurrentUser.Username, this.Pass1) :
                            await App.ApiClientClass.ConfirmActivateClientAsync(App.CurrentUser.Username, this.Pass1);

                    var message = Strings.ActivationOfDeviceMessage;

                    // Any false result maps to Status1or4 regardless of the call made, which then
                    // falls to the default branch below.
                    var newClientStatus = result ?
                        (clientStatusType == ClientStatusType.NotRegistered ? Models.ClientStatus.RegisteredInVerification :
                            clientStatusType == ClientStatusType.Registered ? Models.ClientStatus.Activated :
                                clientStatusType == ClientStatusType.Status1or4 ? Models.ClientStatus.Status1or4Activated : Models.ClientStatus.Activated) :
                                Models.ClientStatus.Status1or4;

                    switch(newClientStatus)
                    {
                        // Placed before the verification case so every unlisted status also
                        // records the poll time and appends the verification text.
                        default:
                        case Models.ClientStatus.RegisteredInVerification:
                            App.SettingsService.VerificationPoll = DateTime.Now;
                            // The label's colons are removed so it reads as a sentence inside the
                            // alert.
                            message += $"{Environment.NewLine}{Environment.NewLine}{Strings.LblVerificationPoll.Replace(":", string.Empty)}";
                            break;

                        case Models.ClientStatus.Activated:
                        case Models.ClientStatus.Status1or4Activated:
                            // Only activated states persist IsRegistered; a device in verification
                            // stays unregistered locally.
                            await App.DataBase.SaveOrReplaceAsync(new Models.Settings() { IsRegistered = true, ClientStatus = newClientStatus });
                            break;
                    }

                    await Application.Current.MainPage.DisplayAlertAsync(Strings.Activation, message, Strings.Ok);

                    await Application.Current.SetUserContentPage();
                }
                catch (Exception ex)
                {
                    // API and navigation failures end here and are not seen by the outer
                    // validation handler.
                    await Application.Current.MainPage.DisplayAlertAsync(Strings.Error, ex.GetInnerExceptionMessage(), Strings.Ok);
                    return;
                }
            }
            catch (ModelValidationException vex)
            {
                await App.DisplayAlertAsync(vex.MessageCollection.ConvertToMessageString());
                return;
            }
            finally
            {
                // Runs on every exit path, including the early returns in both catch blocks.
                IsBusy = false;
            }
        }
    }
}
