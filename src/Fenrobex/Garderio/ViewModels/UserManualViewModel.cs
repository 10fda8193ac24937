using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.MobileAPI.Utils.Helpers;
using Fenrobex.Garderio.Services;
using Mobile.Interfaces.Navigation;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// Downloads the user manual under the name the server gives it.
    /// </summary>
    public class UserManualViewModel : FileDownloadViewModel
    {
        public UserManualViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "NAVODILA";
        }

        protected override FileData GetFile(string cookie)
        {
            return SvcLocator.MobileAPI.GetFile(cookie, FileNameList.UserManual);
        }
    }
}
