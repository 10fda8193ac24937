/*
 * Calls the server replacement directly through the app's Droid MobileAPI class, without any
 * screens. WithServer starts a server on its default data, points a fresh API at the first device
 * through its QR text, runs the test and stops the server. Most tests go through Login first,
 * because the activation code, the first PIN and the login must come in that order before a
 * session cookie exists. Failures arrive as ExceptionMessage, and ErrorOf reduces each one to its
 * error number so tests can compare codes from MobileErrorCode.
 */
extern alias server;
using System;
using System.Linq;
using System.Text;
using Fenrobex.Garderio.Data.MobileAPI;
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.MobileAPI.Utils.Const;
using Xunit;
using Api = Fenrobex.Garderio.Droid.Implementations.MobileAPI;
using MobileApiServer = server::Garderio.Server.MobileApiServer;

namespace Garderio.Tests
{
    /// <summary>
    /// The server replacement on a free loopback port, called through the app's Droid MobileAPI
    /// set up from the QR text the server prints.
    /// </summary>
    public class MobileApiTests
    {
        private const string Pin = "Geslo123!";

        /// <summary>
        /// The finally block stops the server even when an assertion fails, so no server outlives
        /// its test.
        /// </summary>
        private static void WithServer(Action<MobileApiServer, Api> test)
        {
            var server = new MobileApiServer(MobileApiServer.DefaultDataFile);
            server.Start();
            try
            {
                var api = new Api();
                // The API takes its address and keys from the same QR text the phone would scan,
                // plus a device name.
                api.Init(MobileAPIInfo.Create(server.QrText(server.Devices[0]), "test-device"));
                test(server, api);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>Activation code, PIN and login; returns the session cookie.</summary>
        private static string Login(MobileApiServer server, Api api)
        {
            api.CheckActivationCode(server.Devices[0].ActivationCode);
            // An empty old PIN sets the first PIN, which works only after the activation code has
            // been accepted.
            api.SetPIN("", Pin);
            return MobileAPIMapper.ToLoginResponse(api.SessionLogin_GetCookie(Pin)).COOKIE;
        }

        /// <summary>
        /// Assert.Throws requires exactly ExceptionMessage, not a subtype; the error number it
        /// carries is returned.
        /// </summary>
        private static int ErrorOf(Action call) => Assert.Throws<ExceptionMessage>(call).GetErrorNumber();

        /// <summary>
        /// ASCII decoding turns every byte above 127 into a question mark, so the PDF checks look
        /// only for plain ASCII text.
        /// </summary>
        private static string Text(byte[] bytes) => Encoding.ASCII.GetString(bytes);

        [Fact]
        public void ActivationLoginAndLogoutRoundTrip() => WithServer((server, api) =>
        {
            // The version check needs no activation and no login.
            var versions = api.GetClientVersion("Android", "1.5.0", "30", DateTime.Today);
            Assert.Equal(("1.6.0", 42, "1.2.0", 20), (versions.CurrentVersion.Version, versions.CurrentVersion.BuildNo, versions.MinimumVersion.Version, versions.MinimumVersion.BuildNo));
            // Calls made without a device key are logged under the empty key.
            Assert.Equal(new[] { "GET_CLIENT_VERSION" }, server.RequestTypes(""));

            Assert.True(api.CheckActivationCode(server.Devices[0].ActivationCode));
            Assert.True(api.SetPIN("", Pin));
            var login = MobileAPIMapper.ToLoginResponse(api.SessionLogin_GetCookie(Pin));
            Assert.Equal(("OK", "Ana Kovač", "41739265", "spletni portal", "28.11.2026 18:42:10"),
                (login.STATUS, login.NAZIV, login.DAVCNA_STEVILKA, login.ZADNJI_DOSTOP_VRSTA, login.ZADNJI_DOSTOP_DATUM));
            Assert.NotEmpty(login.COOKIE);
            // A second login reports the previous access as coming from the mobile app, because
            // the first login went through it.
            Assert.Equal("mobilna aplikacija", MobileAPIMapper.ToLoginResponse(api.SessionLogin_GetCookie(Pin)).ZADNJI_DOSTOP_VRSTA);

            Assert.True(api.SessionLogOut(login.COOKIE));
            // After logout the old cookie is refused as expired.
            Assert.Equal(MobileErrorCode.SessionCookieExpired, ErrorOf(() => api.GetBankList(login.COOKIE)));
        });

        [Fact]
        public void LegalNoticeReadAndConfirmed() => WithServer((server, api) =>
        {
            string cookie = Login(server, api);
            Assert.StartsWith("Splošni pogoji uporabe mobilne aplikacije Garderio.", api.GetLegalNoticeText());
            Assert.True(api.ConfirmLegalNotice(cookie));
            // The confirmation is stored on the server's device record.
            Assert.True(server.Devices[0].LegalNoticeConfirmed);
        });

        [Fact]
        public void CustomerDataReadByTheAppsModels() => WithServer((server, api) =>
        {
            string cookie = Login(server, api);
            var data = MobileAPIMapper.ToCustomerData(api.GetCustomerData(cookie));
            var customer = data.CustomerInquiry.Customer;
            Assert.Equal(("Ana", "Kovač", new DateTime(1984, 3, 22), "Celje"), (customer.Name, customer.Surname, customer.BirthDate, customer.BirthCity));
            Assert.Equal("postopek osebnega stečaja", data.CustomerBankruptcies.List.Single().TypeDescription);

            // Banks are identified by tag, and their products are fetched by that tag.
            Assert.Equal(new[] { "01", "02", "03" }, MobileAPIMapper.ToCustomerBankList(api.GetBankList(cookie)).Banks.Select(b => b.Tag));
            var products = MobileAPIMapper.ToBankProductList(api.GetProductList(cookie, "01"));
            Assert.Equal(new[] { "SK-2019-0412", "LIM-88310" }, products.Select(p => p.Tag));
            // The first product of the first bank carries two events.
            Assert.Equal(2, products[0].Events.Events.Count);

            var requests = MobileAPIMapper.ToRequestListResponse(api.GetRequestList(cookie));
            Assert.Equal(5, requests.Count);
            Assert.Equal(("Upravljavec sistema Garderio", new DateTime(2026, 12, 1, 8, 30, 0)), (requests[0].User, requests[0].Date));

            // The view list takes a date range; one month back holds three entries, newest first.
            var views = MobileAPIMapper.ToClientDataView(api.GetViewList(cookie, DateTime.Today.AddMonths(-1), DateTime.Today));
            Assert.Equal(3, views.Count);
            Assert.Equal(DateTime.Today.AddDays(-3), views[0].ViewDate.Date);
        });

        [Fact]
        public void ComplaintFiledListedAndPrinted() => WithServer((server, api) =>
        {
            string cookie = Login(server, api);
            // A new complaint is a template from the server with its display number already filled
            // in.
            var complaint = api.GetComplaintNew(cookie);
            Assert.Equal($"{DateTime.Today.Year}-00001", complaint.stevilka_zahtevka_prikaz);
            // Banks and their products arrive as XML inside the template and are read through the
            // app's mapper.
            var members = MobileAPIMapper.ToComplaintMembersAndProductsData(complaint.clanica_posel_xml).Members;
            Assert.Equal(new[] { 5101, 5102 }, members[0].Products.Select(p => p.Id));

            complaint.ime = "Ana";
            complaint.priimek = "Kovač";
            complaint.clanica = members[0].Code;
            complaint.id_posel = 5102;
            complaint.tip_napake = 2;
            complaint.opis = "Limit je zaprt.";
            complaint.email = "ana@example.com";
            Assert.True(api.AddComplaint(cookie, complaint));
            // Sending the same complaint a second time is answered with NotFound.
            Assert.Equal(MobileErrorCode.NotFound, ErrorOf(() => api.AddComplaint(cookie, complaint)));
            Assert.Equal("Limit je zaprt.", server.Complaints.Single()["OPIS"]);

            // The complaint list is filtered by date; filed today, it holds exactly this one row.
            var row = api.GetComplaintList(cookie, DateTime.Today, DateTime.Today).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal((complaint.stevilka_zahtevka_prikaz, 5102), ((string)row["STEVILKA_ZAHTEVKA_PRIKAZ"], (int)row["ID_POSEL"]));
            // The PDF is fetched by the row's id, not by the display number.
            var pdf = Text(api.GetComplaintPDF(cookie, (int)row["ID_KOM_REKLAMACIJA"]));
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains("Zahtevek za popravek podatkov st. " + complaint.stevilka_zahtevka_prikaz, pdf);

            var payments = api.GetPaymentList(cookie, new DateTime(2025, 1, 1), DateTime.Today);
            // The payment list for this range holds a single payment of 12.00.
            Assert.Equal(12.00m, (decimal)payments.Rows.Cast<System.Data.DataRow>().Single()["ZNESEK"]);
        });

        [Fact]
        public void FilesAndVersions() => WithServer((server, api) =>
        {
            string cookie = Login(server, api);
            Assert.False(api.IsAnnualPayment(cookie));
            // While the annual payment is unpaid, the server refuses the data PDF with an error
            // meant for the user.
            Assert.Equal(MobileErrorCode.CustomErrorToUser, ErrorOf(() => api.GetGarderioDataPDF(cookie, 0)));
            server.SetAnnualPaymentPaid(true);
            Assert.True(api.IsAnnualPayment(cookie));
            Assert.Contains("Ana Kovac, davcna st. 41739265", Text(api.GetGarderioDataPDF(cookie, 0)));

            // FileNameList names which server file to return; the manual arrives with its type and
            // file name.
            var manual = api.GetFile(cookie, FileNameList.UserManual);
            Assert.Equal(("application/pdf", "Navodila_Garderio.pdf"), (manual.file_type, manual.file_name));
            Assert.StartsWith("%PDF-", Text(manual.file_data));

            Assert.Equal("2.4.1", api.GetAPIVersion());
            // Both version calls are expected to return the same value.
            Assert.Equal("2.4.1", api.GetAPIVersionRequest());
        });

        [Fact]
        public void UnregisteredDeviceIsRefused() => WithServer((server, api) =>
        {
            string cookie = Login(server, api);
            // Unregistering clears the Registered flag on the server's device record.
            Assert.True(api.UnregisterDevice(cookie));
            Assert.False(server.Devices[0].Registered);
            // From then on even calls that need no session are refused, because the server no
            // longer knows the device key.
            Assert.Equal(MobileErrorCode.PublicKeyDoesNotExists, ErrorOf(() => api.GetLegalNoticeText()));
            Assert.Equal(MobileErrorCode.PublicKeyDoesNotExists, ErrorOf(() => MobileAPIMapper.ToLoginResponse(api.SessionLogin_GetCookie(Pin))));
        });

        [Fact]
        public void ServerErrorsArriveWithTheirCode() => WithServer((server, api) =>
        {
            var wrongCode = Assert.Throws<ExceptionMessage>(() => api.CheckActivationCode("AAAAAA"));
            Assert.Equal((MobileErrorCode.ActivationCodeInvalid, "Aktivacijska koda ni pravilna."), (wrongCode.GetErrorNumber(), wrongCode.GetUserMessage()));
            // Setting a PIN before the activation code has been accepted gives ActivationWaiting.
            Assert.Equal(MobileErrorCode.ActivationWaiting, ErrorOf(() => api.SetPIN("", Pin)));

            string cookie = Login(server, api);
            // An activation code works only once.
            Assert.Equal(MobileErrorCode.ActivationCodeOnlyOnceTime, ErrorOf(() => api.CheckActivationCode(server.Devices[0].ActivationCode)));
            Assert.Equal(MobileErrorCode.PINWrong, ErrorOf(() => api.SessionLogin_GetCookie("Drugo123!")));
            Assert.Equal(MobileErrorCode.PINOldInvalid, ErrorOf(() => api.SetPIN("Drugo123!", "Novo1234!")));
            // A from-date too far back is refused.
            Assert.Equal(MobileErrorCode.DateFromInvalid, ErrorOf(() => api.GetViewList(cookie, new DateTime(1999, 12, 31), DateTime.Today)));
            // A to-date earlier than the from-date is refused.
            Assert.Equal(MobileErrorCode.DateToInvalid, ErrorOf(() => api.GetPaymentList(cookie, DateTime.Today, DateTime.Today.AddDays(-1))));
            // An empty cookie is reported as missing, not as expired.
            Assert.Equal(MobileErrorCode.SessionCookieMissing, ErrorOf(() => api.GetCustomerData("")));

            var stranger = new Api();
            // A hand-built QR text with unknown keys gives an API the server does not recognize.
            stranger.Init(MobileAPIInfo.Create($"u={server.Url};p=unknown;s=unknown", "test-device"));
            Assert.Equal(MobileErrorCode.PublicKeyDoesNotExists, ErrorOf(() => stranger.GetLegalNoticeText()));
        });
    }
}
