/*
 * PDF download of the user's data, allowed only once the annual payment is settled. Initialize
 * asks the server whether it is settled and stores the answer in IsAnnualPayment, which serves as
 * CanDownload for the base download flow. GetFile then requests the PDF bytes under a fixed file
 * name, and Cleanup sets the flag back to false.
 */
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.Services;
using Mobile.Interfaces.Navigation;
using System;
using System.Threading.Tasks;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// The PDF with the user's data, which can be downloaded only once the annual payment is
    /// settled.
    /// </summary>
    public class PrintPDFViewModel : FileDownloadViewModel
    {
        public PrintPDFViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "IZPIS PODATKOV";
        }

        public override async Task Initialize(object parameter = null)
        {
            try
            {
                IsBusy = true;

                // Offline, the early return still runs finally; IsAnnualPayment keeps its previous
                // value, which is false after Cleanup, so downloads stay blocked.
                if (!CheckInternetConnection())
                    return;

                var cookie = App.UserProfileData.Cookie;
                IsAnnualPayment = await Task.Run(() => SvcLocator.MobileAPI.IsAnnualPayment(cookie));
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

        protected override bool CanDownload => IsAnnualPayment;

        protected override FileData GetFile(string cookie)
        {
            return new FileData
            {
                file_name = "Garderio.pdf",
                file_data = SvcLocator.MobileAPI.GetGarderioDataPDF(cookie, 0)
            };
        }

        public override void Cleanup()
        {
            // A reopened page blocks downloads until Initialize has asked the server again.
            IsAnnualPayment = false;
            base.Cleanup();
        }
    }
}
