using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;

namespace Fenrobex.Garderio.Services
{
    public static class PermissionsHelper
    {
        /// <summary>
        /// Asks for the permission when it is not granted yet; the rationale is shown first when the
        /// system says so.
        /// </summary>
        public static async Task<PermissionStatus> GetPermission(Permission permission, string rationale)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status == PermissionStatus.Granted)
                return status;

            if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(permission))
                await SvcLocator.DialogService.DisplayAlert("Dovoljenje", rationale, "V redu");

            var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
            return results.TryGetValue(permission, out status) ? status : PermissionStatus.Unknown;
        }
    }
}
