/*
 * Dialog contract: a page is given at Initialize, and then alerts, confirm messages and action
 * sheets are shown as awaitable tasks.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Mobile.Interfaces.Dialog
{
    public interface IAppDialogService
    {
        void Initialize(Page dialogPage);

        Task DisplayAlert(string title, string message, string buttonOkText = null);

        Task<bool> DisplayMessage(string title, string message, string buttonOkText = null, string buttonCancelText = null);

        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
