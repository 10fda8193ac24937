/*
 * Sets up the master-detail shell. The constructor loads the XAML, adds custom style sheets from
 * the resource service, then queues detail navigation and a menu reload on the main thread. The
 * back key is intercepted on root and activation pages so the user is asked to confirm before the
 * app closes or activation is abandoned.
 */
namespace Fenrobex.Garderio.Views
{
    using System;
    using System.Threading.Tasks;
    using GalaSoft.MvvmLight.Ioc;
    using Microsoft.AppCenter.Crashes;
    using Mobile.Interfaces.Platform;
    using Mobile.Interfaces.Resources;
    using Services;
    using Xamarin.Forms;
    using Xamarin.Forms.StyleSheets;
    using Xamarin.Forms.Xaml;
    using Enums;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
                foreach (var styleSheet in SimpleIoc.Default.GetInstance<IApplicationResourceService>().GetCustomStyleSheets())
                {
                    Resources.Add(styleSheet);
                }
                InitDetails();
                // The menu needs the same start as after a session change.
                Device.BeginInvokeOnMainThread(async () => await InitMenu());

            }, endSessionOnError: true);
        }

        public void InitDetails()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Unactivated device goes to ActivationStartPage; activated with an active session
                // goes to LoginSuccessPage; activated without a session goes to LoginPage.
                var startingPage = App.UserProfileData.CheckIfDeviceActivated() ? App.UserProfileData.IsSessionActive ? AppPages.LoginSuccessPage : AppPages.LoginPage : AppPages.ActivationStartPage;
                await SvcLocator.NavigationService.NavigateTo(startingPage);
                // Runs only after the awaited navigation, so the starting page is already on the
                // stack when the middle pages are removed.
                SvcLocator.NavigationService.RemoveMiddlePages();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Assumes Detail is a NavigationPage; the checks below read its CurrentPage directly.
            var currentNavPage = Detail as NavigationPage;

            if (currentNavPage.CurrentPage is ActivationStartPage
                || currentNavPage.CurrentPage is LoginPage
                || currentNavPage.CurrentPage is ClientDetailsPage
                || currentNavPage.CurrentPage is LoginSuccessPage)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var result = await DisplayAlert("Izhod", "Zaprem aplikacijo?", "DA", "NE");
                    if (result)
                    {
                        SimpleIoc.Default.GetInstance<IPlatformUtils>()?.CloseApplication();
                    }
                });

                // Returning true stops the default back navigation; the alert runs later on the
                // main thread.
                return true;
            }

            if (currentNavPage.CurrentPage is ActivationEnterCodePage || currentNavPage.CurrentPage is ActivationEnterPasswordPage)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var result = await DisplayAlert("Aktivacija", "Prekinem aktivacijo?", "DA", "NE");
                    if (result)
                    {
                        // Pops first, then resets the profile and rebuilds navigation and the
                        // menu.
                        await SvcLocator.NavigationService.PopToCustomRoot();
                        App.UserProfileData.Reset();
                        App.UserProfileData.ReinitializeNavigationAndMenu();
                    }
                });

                return true;
            }

            // Other pages keep the normal back behaviour.
            return base.OnBackButtonPressed();
        }

        public async Task InitMenu()
        {
            await (Master as MenuPage).ReInitialize();
        }

        private void toolbarItemMenu_Clicked(object sender, EventArgs e)
        {
            // Toggles the master menu open or closed on each click.
            IsPresented = !IsPresented;
        }
    }
}
