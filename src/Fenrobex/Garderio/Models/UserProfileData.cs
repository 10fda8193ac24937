/*
 * Keeps the signed-in user's login reply and a session flag, and drives session start and end
 * against the mobile API. StartSession confirms the notice with the cookie, marks the session
 * active and rebuilds navigation. EndSession logs out when it can, clears the API and local state,
 * rebuilds navigation, and then stops the activity monitor in its finally block. Both methods read
 * the cookie from App.UserProfileData rather than from this instance, so they rely on that shared
 * object holding the login.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Fenrobex.Garderio.Services;
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Views;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Ioc;
using Mobile.Interfaces.Monitoring;

namespace Fenrobex.Garderio.Models
{
    public class UserProfileData : BaseModel, IDisposable
    {
        /// <summary>
        /// Counts the device as activated once a MobileAPISettings entry is stored, and returns
        /// false when no setting service is available.
        /// </summary>
        public bool CheckIfDeviceActivated()
        {
            if (SvcLocator.SettingService != null)
                return SvcLocator.SettingService.Exists(SettingName.MobileAPISettings.ToString());
            return false;
        }

        public LoginResponse LoginData { get; set; }

        /// <summary>
        /// Gives an empty string rather than null when there is no login data or no cookie, so
        /// callers can test it with IsNullOrEmpty.
        /// </summary>
        public string Cookie => LoginData?.COOKIE ?? "";

        public bool IsSessionActive { get; set; }

        public UserProfileData()
        {
        }


        public async Task StartSession()
        {

            try
            {
                SvcLocator.MobileAPI.ConfirmLegalNotice(App.UserProfileData.Cookie);
                // Set only after ConfirmLegalNotice returns; if that call throws, the session
                // stays inactive and the error goes to the exception service.
                IsSessionActive = true;
                Analytics.TrackEvent("User.Session.Start");
                ReinitializeNavigationAndMenu();
            }
            catch (Exception exc)
            {
                await SvcLocator.ExceptionService.HandleException(exc, true, true);
            }
        }
        public async Task EndSession(bool ignorePossibleException = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(App.UserProfileData.Cookie) && SvcLocator.PlatformUtils.HasDataConnection())
                {
                    // A logout the server refuses (expired session, unknown device) is ignored
                    // with ignorePossibleException, so the local state is still cleared.
                    try { SvcLocator.MobileAPI.SessionLogOut(App.UserProfileData.Cookie); }
                    catch (Exception) when (ignorePossibleException) { }
                }

                Analytics.TrackEvent("User.Session.End");
                SvcLocator.MobileAPI.Reset();
                Reset();
                ReinitializeNavigationAndMenu();
            }
            catch (Exception exc)
            {
                // Any other throw skips the remaining steps; with ignorePossibleException the
                // error is also not reported.
                if (!ignorePossibleException)
                    await SvcLocator.ExceptionService.HandleException(exc, true, true);
            }
            finally
            {
                var activityMonitor = SimpleIoc.Default.GetInstance<IActivityMonitor>();
                activityMonitor?.Stop();
            }

        }

        public void ReinitializeNavigationAndMenu()
        {
            // Cleanup runs before the pages are rebuilt. The menu init is posted to the main
            // thread, so it can finish after this method returns.
            App.Locator.Cleanup();
            var mainPage = App.MasterDetailPage;
            mainPage.InitDetails();
            Device.BeginInvokeOnMainThread(async () => await mainPage.InitMenu());
        }

        public void Dispose()
        {
            Reset();
        }


        /// <summary>
        /// Clears the login data and the session flag; Cookie then reads as empty.
        /// </summary>
        public void Reset()
        {
            LoginData = null;
            IsSessionActive = false;
        }

        public void SetLoginData(LoginResponse loginData)
        {
            LoginData = loginData;
        }
    }
}
