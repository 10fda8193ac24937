/*
 * Checks what a freshly started phone shows: the activation start page, the back-button close
 * dialog, and a page that can only be reached through the navigation service. It also confirms by
 * reflection that exactly one activity is marked as main launcher, and that it is the one the
 * harness starts by name.
 */
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Services;
using System.Linq;
using Xunit;

namespace Garderio.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewDeviceStartsOnActivation()
        {
            using (var app = new AppHarness())
            {
                var screen = app.Start();
                Assert.Contains("Vaša mobilna aplikacija še ni aktivirana!", screen);
                Assert.Contains("NADALJUJTE Z ZAJEMOM QR KODE", screen);

                // Collects every type in the app assembly whose ActivityAttribute has MainLauncher
                // set.
                var launchers = typeof(Fenrobex.Garderio.App).Assembly.GetTypes()
                    .Where(t => t.GetCustomAttributes(typeof(Android.App.ActivityAttribute), false).Any(a => ((Android.App.ActivityAttribute)a).MainLauncher));
                Assert.Equal(new[] { "MainLauncher" }, launchers.Select(t => t.Name));
            }
        }

        [Fact]
        public void BackOnStartPageAsksAndClosesOnDA()
        {
            using (var app = new AppHarness())
            {
                app.Start();
                Assert.Contains("Zaprem aplikacijo?", app.Do("back"));
                Assert.Contains("Vaša mobilna aplikacija še ni aktivirana!", app.Do("answer NE"));
                Assert.False(app.Phone.Closed);

                // Answering yes closes the app, and Phone.Closed then reports it.
                Assert.Contains("app closed", app.Do("back", "answer DA"));
                Assert.True(app.Phone.Closed);
            }
        }

        [Fact]
        public void UIControlsPageShowsItsControls()
        {
            using (var app = new AppHarness())
            {
                app.Start();
                // Phone.Run calls the navigation service from inside the app to open
                // UIControlsPage directly.
                app.Phone.Run(() => SvcLocator.NavigationService.NavigateTo(AppPages.UIControlsPage));
                var screen = app.Phone.Screen();
                Assert.Contains("UI KONTROLE", screen);
                Assert.Contains("[x]", screen);
                Assert.Contains("Select a monkey", screen);
                Assert.Contains("FONT: RobotoBold", screen);

                // A page whose binding context is a string rather than a model is pushed straight
                // onto the detail navigation; its content is expected to show, with no OnAppearing
                // text.
                app.Phone.Run(() => Fenrobex.Garderio.App.MasterDetailPage.Detail.Navigation.PushAsync(
                    new Fenrobex.Garderio.Views.BaseContentPage { BindingContext = "", Content = new Xamarin.Forms.Label { Text = "Brez modela" } }));
                screen = app.Phone.Screen();
                Assert.Contains("Brez modela", screen);
                Assert.DoesNotContain("OnAppearing", screen);
            }
        }
    }
}
