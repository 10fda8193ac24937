/*
 * Bootstraps the app in its constructor by registering resource, navigation, dialog, exception,
 * setting and monitoring services in SimpleIoc.Default, each only when that interface is not
 * already registered, so an earlier registration is kept. It then builds MainPage and hands its
 * Detail navigation page to the navigation and dialog services. Static, lazily created locator and
 * user profile objects are shared across the app. The two ExecuteInTryCatch overloads wrap sync
 * and async work: they report the error to Crashes, show an alert through SvcLocator.DialogService
 * and, by default, end the user session on the main thread.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.Services;
using Fenrobex.Garderio.ViewModels;
using Fenrobex.Garderio.Views;
using Mobile.Core.Exceptions;
using Mobile.Core.Monitoring;
using Mobile.Core.Resources;
using Mobile.Core.Settings;
using Mobile.Interfaces.Dialog;
using Mobile.Interfaces.Exceptions;
using Mobile.Interfaces.Monitoring;
using Mobile.Interfaces.Navigation;
using Mobile.Interfaces.Resources;
using Mobile.Interfaces.Settings;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace Fenrobex.Garderio
{
    public partial class App : Application
    {
        /// <summary>
        /// Created on first read of Locator and then reused for the app's lifetime; the same
        /// pattern applies to _userProfileData.
        /// </summary>
        private static ViewModelLocator _locator;
        private static UserProfileData _userProfileData;

        /// <summary>
        /// The as-cast yields null whenever the current root page is not a MainPage, for example
        /// before the constructor assigns MainPage.
        /// </summary>
        public static MainPage MasterDetailPage => Application.Current.MainPage as MainPage;
        public static ViewModelLocator Locator => _locator ?? (_locator = new ViewModelLocator());
        public static UserProfileData UserProfileData => _userProfileData ?? (_userProfileData = new UserProfileData());

        public App()
        {
            // The whole bootstrap runs inside the sync wrapper, so an exception skips every later
            // step, including assigning MainPage, and is reported instead of thrown.
            ExecuteInTryCatch(() =>
            {
                IAppNavigationService navigationService;
                IAppDialogService dialogService;

                // Inicializacija servis-lokatorja
                CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

                // Registracija storitve: aplikacijski viri
                IApplicationResourceService resSvc = null;
                // The instance is kept in resSvc in both branches because the stylesheet import
                // near the end of the constructor needs it.
                if (!SimpleIoc.Default.IsRegistered<IApplicationResourceService>())
                {
                    resSvc = new ApplicationResourceService();
                    SimpleIoc.Default.Register<IApplicationResourceService>(() => resSvc);
                }
                else resSvc = SimpleIoc.Default.GetInstance<IApplicationResourceService>();

                // Initialize the application
                InitializeComponent();

                // Initialize navigation service
                if (!SimpleIoc.Default.IsRegistered<IAppNavigationService>())
                {
                    // Each Configure call maps an AppPages key to a page type; only
                    // ActivationStartPage, ClientDetailsPage and LoginPage pass the extra true
                    // argument.
                    navigationService = new NavigationService();
                    navigationService.Configure(Enums.AppPages.AboutPage, typeof(AboutPage));
                    navigationService.Configure(Enums.AppPages.ActivationEnterCodePage, typeof(ActivationEnterCodePage));
                    navigationService.Configure(Enums.AppPages.ActivationEnterPasswordPage, typeof(ActivationEnterPasswordPage));
                    navigationService.Configure(Enums.AppPages.ActivationScanQRCodePage, typeof(ActivationScanQRCodePage));
                    navigationService.Configure(Enums.AppPages.ActivationStartPage, typeof(ActivationStartPage), true);
                    navigationService.Configure(Enums.AppPages.ChangeDataRequestPage, typeof(ChangeDataRequestPage));
                    navigationService.Configure(Enums.AppPages.ChangePasswordPage, typeof(ChangePasswordPage));
                    navigationService.Configure(Enums.AppPages.ClientDataViewSearchPage, typeof(ClientDataViewSearchPage));
                    navigationService.Configure(Enums.AppPages.ClientDetailsPage, typeof(ClientDetailsPage), true);
                    navigationService.Configure(Enums.AppPages.ContactDataPage, typeof(ContactDataPage));
                    navigationService.Configure(Enums.AppPages.DeactivatePage, typeof(DeactivatePage));
                    navigationService.Configure(Enums.AppPages.FirstPage, typeof(FirstPage));
                    navigationService.Configure(Enums.AppPages.LoginPage, typeof(LoginPage), true);
                    navigationService.Configure(Enums.AppPages.LogoutPage, typeof(LogoutPage));
                    navigationService.Configure(Enums.AppPages.LoginSuccessPage, typeof(LoginSuccessPage));
                    navigationService.Configure(Enums.AppPages.MainPage, typeof(MainPage));
                    navigationService.Configure(Enums.AppPages.MenuPage, typeof(MenuPage));
                    navigationService.Configure(Enums.AppPages.PrintPDFPage, typeof(PrintPDFPage));
                    navigationService.Configure(Enums.AppPages.UserManualPage, typeof(UserManualPage));
                    navigationService.Configure(Enums.AppPages.UIControlsPage, typeof(UIControlsPage));

                    // Register navigation service
                    SimpleIoc.Default.Register<IAppNavigationService>(() => navigationService);
                }
                else
                    navigationService = SimpleIoc.Default.GetInstance<IAppNavigationService>();

                // Dialog Service
                if (!SimpleIoc.Default.IsRegistered<IAppDialogService>())
                {
                    // dialogService is needed below both by the exception helper and by
                    // Initialize, so the else branch fetches the registered instance.
                    dialogService = new DialogService();
                    SimpleIoc.Default.Register<IAppDialogService>(() => dialogService);
                }
                else
                    dialogService = SimpleIoc.Default.GetInstance<IAppDialogService>();

                // Registriranje Exception Handlerja - The exception handler is necessary when the application uses service classes to call
                // service endpoints. Register only if in not defined in derived projects
                if (!SimpleIoc.Default.IsRegistered<IExceptionHelper>())
                {
                    // The connectivity callback reports connected when the plugin is unsupported.
                    // SvcLocator.SettingService is resolved only when the last callback runs, so
                    // it finds the setting service registered just below.
                    var exceptionHelper = new ExceptionHelperBase(dialogService, () => CrossConnectivity.IsSupported ? CrossConnectivity.Current.IsConnected : true,
                         async () => await UserProfileData.EndSession(true), () => SvcLocator.SettingService.Remove(Enums.SettingName.MobileAPISettings.ToString()));
                    SimpleIoc.Default.Register<IExceptionHelper>(() => exceptionHelper);
                }

                // Register SettingService - version that does not use attributes to identify properties to persist
                if (!SimpleIoc.Default.IsRegistered<ISettingService>())
                {
                    // Encryption parameters are set from the device id before registration, so
                    // every resolved ISettingService already has them.
                    var settingService = new SettingService();
                    // postavi podatke za šifriranje
                    settingService.SetEncryptionParameters(CrossDeviceInfo.Current.Id);
                    SimpleIoc.Default.Register<ISettingService>(() => settingService);
                }

                // Start monitoring
                if (!SimpleIoc.Default.IsRegistered<IActivityMonitor>())
                {
                    // The loop is registered only inside the IActivityMonitor check, so if a
                    // monitor is already registered, no EndlessLoop is registered here either.
                    var endlessLoop = new EndlessLoop(500);
                    SimpleIoc.Default.Register<EndlessLoop>(() => endlessLoop);

                    var activityMonitor = new ActivityMonitor(1000);
                    SimpleIoc.Default.Register<IActivityMonitor>(() => activityMonitor);
                }

                // Uvoz osnovnega CSS stila
                resSvc.ImportCustomStyleSheetFromAssembly(GetType().Assembly);

                // Installing main page
                var mainPage = new MainPage();

                // Both services get the same Detail page and are initialized before MainPage is
                // assigned; if Detail is not a NavigationPage, the as-cast passes null to both.
                navigationService.Initialize(mainPage.Detail as NavigationPage);
                dialogService.Initialize(mainPage.Detail as NavigationPage);
                MainPage = mainPage;
            });
        }

        /// <summary>
        /// These lifecycle overrides only log an analytics event; they hold no state or session
        /// handling.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
            Analytics.TrackEvent("App.OnStart");
        }

        /// <summary>
        /// Logs the sleep event only.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps
            Analytics.TrackEvent("App.OnSleep");
        }

        /// <summary>
        /// Logs the resume event only.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes
            Analytics.TrackEvent("App.OnResume");
        }

        /// <summary>
        /// Swallows every exception: the caller continues as if the action succeeded, and by
        /// default the session end is queued on the main thread rather than run inline.
        /// </summary>
        public static void ExecuteInTryCatch(Action action, bool endSessionOnError = true)
        {
            try
            {
                // Invoke action
                action();
            }
            catch (Exception e)
            {
                // Trace exception
                Crashes.TrackError(e);
                // The alert task is discarded, so this method returns without waiting for the user
                // to close the alert.
                _ = SvcLocator.DialogService.DisplayAlert("Napaka", e.ToString(), "Zapri");

                // End session
                if (endSessionOnError) Device.BeginInvokeOnMainThread(async () => await UserProfileData.EndSession(true));
            }
        }

        /// <summary>
        /// Unlike the sync overload, this waits for the alert to be dismissed before queuing the
        /// session end. An exception thrown while showing the alert escapes to the caller.
        /// </summary>
        public static async Task ExecuteInTryCatch(Func<Task> action, bool endSessionOnError = true)
        {
            try
            {
                // Invoke action
                await action();
            }
            catch (Exception e)
            {
                // Trace exception
                Crashes.TrackError(e);
                await SvcLocator.DialogService.DisplayAlert("Napaka", e.ToString(), "Zapri");

                // End session
                if (endSessionOnError) Device.BeginInvokeOnMainThread(async () => await UserProfileData.EndSession(true));
            }
        }
    }
}
