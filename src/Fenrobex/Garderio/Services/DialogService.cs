/*
 * Wraps Xamarin.Forms alerts and action sheets behind IAppDialogService and shows them on the page
 * stored by Initialize; that call must come first, because every method dereferences the stored
 * page.
 */
using Mobile.Interfaces.Dialog;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Fenrobex.Garderio.Services
{
    /// <summary>
    /// Alerts shown on the page given to Initialize.
    /// </summary>
    public class DialogService : IAppDialogService
    {
        private Page _dialogPage;

        public void Initialize(Page dialogPage)
        {
            _dialogPage = dialogPage;
        }

        public Task DisplayAlert(string title, string message, string buttonOkText = null)
        {
            return _dialogPage.DisplayAlert(title, message, buttonOkText ?? "OK");
        }

        public Task<bool> DisplayMessage(string title, string message, string buttonOkText = null, string buttonCancelText = null)
        {
            // Missing captions fall back to OK and Prekliči; the task returns true when the OK
            // button is chosen.
            return _dialogPage.DisplayAlert(title, message, buttonOkText ?? "OK", buttonCancelText ?? "Prekliči");
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return _dialogPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
