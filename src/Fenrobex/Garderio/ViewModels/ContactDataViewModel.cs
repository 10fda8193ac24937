/*
 * Shows the contact data page under a fixed title. Its only command opens a string parameter as a
 * URI with the system launcher. The IsBusy flag blocks overlapping launches, and failures, such as
 * an invalid URI string, go to the exception service.
 */
using Mobile.Core.Exceptions;
using Mobile.Interfaces.Navigation;
using Fenrobex.Garderio.Services;
using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    public class ContactDataViewModel : BaseViewModel
    {
        public ICommand NavigateCommand { get; }

        public ContactDataViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "KONTAKTNI PODATKI";

            NavigateCommand = new Command<string>(NavigateCommand_OnExecuteAsync);
        }

        /// <summary>
        /// No data is loaded on initialisation; the page relies only on the title set in the
        /// constructor.
        /// </summary>
        public override async Task Initialize(object parameter = null)
        {
        }

        private async void NavigateCommand_OnExecuteAsync(Object obj)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // Command parameters that are not strings do nothing; IsBusy is still set and then
                // reset.
                if (obj is string url)
                {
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

        public override void Cleanup()
        {
            base.Cleanup();
        }
    }
}
