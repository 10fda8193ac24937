/*
 * Resolves services from the SimpleIoc default container on every property read; nothing is cached
 * here, so a property reads null until its type is registered.
 */
using Fenrobex.Garderio.Data.MobileAPI;
using GalaSoft.MvvmLight.Ioc;
using Mobile.Core.Monitoring;
using Mobile.Interfaces.Dialog;
using Mobile.Interfaces.Exceptions;
using Mobile.Interfaces.Monitoring;
using Mobile.Interfaces.Navigation;
using Mobile.Interfaces.Platform;
using Mobile.Interfaces.Settings;

namespace Fenrobex.Garderio.Services
{
    /// <summary>
    /// Shortcuts to the services registered in SimpleIoc; a service that is not registered yet is
    /// null.
    /// </summary>
    public static class SvcLocator
    {
        public static ISettingService SettingService => Get<ISettingService>();
        public static IMobileAPI MobileAPI => Get<IMobileAPI>();
        public static IExceptionHelper ExceptionService => Get<IExceptionHelper>();
        public static IPlatformUtils PlatformUtils => Get<IPlatformUtils>();
        public static IAppDialogService DialogService => Get<IAppDialogService>();
        public static IAppNavigationService NavigationService => Get<IAppNavigationService>();
        public static IActivityMonitor ActivityMonitor => Get<IActivityMonitor>();
        public static EndlessLoop EndlessLoop => Get<EndlessLoop>();

        /// <summary>
        /// IsRegistered is checked first, so an unregistered type yields null instead of reaching
        /// GetInstance; callers must allow for null.
        /// </summary>
        private static T Get<T>() where T : class
        {
            return SimpleIoc.Default.IsRegistered<T>() ? SimpleIoc.Default.GetInstance<T>() : null;
        }
    }
}
