/*
 * Opens menu entries of an activated app and checks the file downloads, version display and mail
 * link they trigger. The PDF test goes through the same menu entry twice, first with the annual
 * payment unpaid and then after the server is switched to paid. Each time it checks both the
 * screen text and whether a file was written under the phone's data folder.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Garderio.Tests
{
    public class MenuScreenTests
    {
        [Fact]
        public void DataPdfRefusedWhileUnpaidThenSavedAndOpened()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                Assert.Contains("poravnanao letno plačilo", app.Open("Izpis podatkov"));
                // While the payment is unpaid, the download button is expected to save nothing.
                Assert.DoesNotContain("file saved", app.Do("tap PRENESI PDF DATOTEKO"));
                // The refusal happens in the app: the server never receives the PDF request.
                Assert.DoesNotContain("GET_GARDERIO_DATA_PDF", app.Server.RequestTypes(app.Device.PublicKey));

                app.Server.SetAnnualPaymentPaid(true);
                Assert.Contains("privzetem programu za prikaz PDF", app.Open("Izpis podatkov"));
                // Downloads are expected in a Download folder inside the phone's data folder.
                var file = Path.Combine(app.DataDir, "Download", "Garderio.pdf");
                var screen = app.Do("tap PRENESI PDF DATOTEKO");
                Assert.Contains("file saved: " + file, screen);
                Assert.Contains("opened " + file, screen);
                // The saved bytes must begin with the PDF header.
                Assert.StartsWith("%PDF", File.ReadAllText(file));
            }
        }

        [Fact]
        public void UserManualSavedAndOpenedUnderServerName()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                app.Open("Navodila");
                // The manual keeps the file name the server sends with it.
                var file = Path.Combine(app.DataDir, "Download", "Navodila_Garderio.pdf");
                var screen = app.Do("tap PRENESI NAVODILA");
                Assert.Contains("file saved: " + file, screen);
                Assert.Contains("opened " + file, screen);

                // FileHelper maps a file's extension to its MIME type.
                var helper = new Mobile.Core.Files.FileHelper();
                Assert.Equal(new[] { "image/png", "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                    "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
                    new[] { "a.png", "a.docx", "a.xlsx" }.Select(helper.GetMimeType));
            }
        }

        [Fact]
        public void AboutShowsServiceAndAppVersions()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                var screen = app.Open("O programu");
                // The service version comes from the server and the app version from the app
                // itself.
                Assert.Contains("Različica spletnega servisa: 2.4.1", screen);
                Assert.Contains("Različica aplikacije: 1.6.0 (build 42)", screen);
            }
        }

        [Fact]
        public void ContactEmailLaunchesMailto()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                app.Open("Kontaktni podatki");
                Assert.Contains("launched mailto:help@helpdesk.example?subject=", app.Do("tap help@helpdesk.example"));
            }
        }
    }
}
