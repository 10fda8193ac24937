using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Services;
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
                app.Phone.Run(() => SvcLocator.NavigationService.NavigateTo(AppPages.UIControlsPage));
                var screen = app.Phone.Screen();
                Assert.Contains("UI KONTROLE", screen);
                Assert.Contains("[x]", screen);
                Assert.Contains("Select a monkey", screen);
                Assert.Contains("FONT: RobotoBold", screen);
            }
        }
    }
}
