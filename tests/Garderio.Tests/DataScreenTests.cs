/*
 * Drives the activated app through its data screens and checks the screen text against the
 * server's default data. Each test opens a fresh harness, activates the app and starts a session,
 * opens one menu entry, then taps rows or headers and checks what appears, what disappears and in
 * which order. InOrder is the shared helper that turns an ordering requirement into position
 * checks on the screen string. The change-request test also reads back what the server stored and
 * what the app's own API returns.
 */
using System;
using System.Linq;
using Fenrobex.Garderio;
using Fenrobex.Garderio.Services;
using Xunit;

namespace Garderio.Tests
{
    public class DataScreenTests
    {
        /// <summary>
        /// Checks that every text is on the screen and that their first occurrences come in the
        /// given order.
        /// </summary>
        static void InOrder(string screen, params string[] texts)
        {
            // Ordinal IndexOf finds only the first occurrence of each text, so a repeated text
            // counts where it first shows up.
            var at = texts.Select(t => screen.IndexOf(t, StringComparison.Ordinal)).ToList();
            Assert.DoesNotContain(-1, at);
            // The positions must equal their own sorted copy: positions 5, 20, 12 sort to 5, 12,
            // 20, so the check fails, while equal positions pass.
            Assert.Equal(at.OrderBy(i => i), at);
        }

        [Fact]
        public void ClientDetailsWithABankExpandedToAnEvent()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                var screen = app.Open("Poizvedba o posamezniku");
                Assert.Contains("Ana Kovač, DŠ: 41739265", screen);
                Assert.Contains("RD: 22. 03. 1984, Celje", screen);
                Assert.Contains("Trubarjeva cesta 14a, 1000 Ljubljana, Slovenija", screen);
                Assert.Contains("začetek postopka: 10. 02. 2015 > konec postopka: 30. 09. 2017", screen);
                InOrder(screen, "Banka Lipa d.d.", "Hranilnica Breza d.d.", "Leasing Javor d.o.o.");

                // Tapping a bank row expands it to its products; the first product of the first
                // bank is expected to be listed as active with events.
                Assert.Contains("Stanovanjski kredit |  > od 14. 06. 2019 > aktiven z dogodki", app.Do("row Banka Lipa d.d."));
                InOrder(app.Do("row Stanovanjski kredit"), "Stanovanjski kredit", "Zamuda |  > 05. 02. 2024", "Poplačilo", "Limit na računu");
                // A second tap on the same product row is expected to collapse it, so its events
                // disappear again.
                Assert.DoesNotContain("Zamuda", app.Do("row Stanovanjski kredit"));
                // A second tap on the bank row collapses the bank, and its products go with it.
                Assert.DoesNotContain("Limit na računu", app.Do("row Banka Lipa d.d."));

                // Each section header is expected to fold its section away, hiding the text it
                // held.
                Assert.DoesNotContain("DŠ:", app.Do("tap Matični podatki"));
                Assert.DoesNotContain("Hranilnica Breza", app.Do("tap Podatki o poslih"));
                InOrder(app.Do("tap Poizvedbe po podatkih"), "01. 12. 2026 > obravnava", "20. 11. 2026", "03. 08. 2026",
                    "15. 06. 2026 > vloga za kredit | poizvedba dajalca", "27. 03. 2026 > izvršilni postopek");
            }
        }

        [Fact]
        public void ViewHistoryOfTheLastMonthAndAnEmptyRange()
        {
            // day(-3) gives the date three days before today, in the dd.MM.yyyy form the screen
            // shows.
            Func<int, string> day = d => DateTime.Today.AddDays(d).ToString("dd.MM.yyyy");
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                var screen = app.Open("Pregled vpogledov");
                // The default view covers one month back, so the entries 3, 15 and 27 days old
                // show newest first and the one 70 days old stays out.
                InOrder(screen, day(-3) + " 19:21:00 > pregled podatkov", day(-15) + " 18:42:10 > izpis PDF", day(-27) + " 07:55:00");
                Assert.DoesNotContain(day(-70), screen);
                Assert.DoesNotContain("(POTRDI)", screen);

                // Tapping the header opens the range form, which is expected to run from one month
                // ago to today.
                screen = app.Do("tap Pregled vpogledov");
                Assert.Contains("OD  {date: " + DateTime.Today.AddMonths(-1).ToString("dd.MM.yyyy") + "}", screen);
                Assert.Contains("DO  {date: " + day(0) + "}", screen);
                // A range with no entries shows the empty-list message instead of rows.
                screen = app.Do("date 1 01.01.2001", "date 2 01.02.2001", "tap POTRDI");
                Assert.Contains("Ni zapisov!", screen);

                // A range reaching back years brings in the entries 70 and 102 days old, after the
                // newer ones.
                screen = app.Do("tap Pregled vpogledov", "date 1 01.01.2020", "date 2 " + day(0), "tap POTRDI");
                InOrder(screen, day(-27), day(-70) + " 12:10:00", day(-102) + " 16:30:00");
                Assert.DoesNotContain("Ni zapisov!", screen);
            }
        }

        [Fact]
        public void ChangeDataRequestWithABadThenAGoodEmail()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                // The server is expected to number the first change request of the year as the
                // year followed by 00001.
                var number = DateTime.Today.Year + "-00001";
                Assert.Contains("Številka zahtevka: " + number, app.Open("Oddaja zahtevka za popravek"));
                // Opening the form makes the app ask the server for a new request, which is logged
                // under the device's public key.
                Assert.Contains("GET_COMPLAINT_NEW", app.Server.RequestTypes(app.Device.PublicKey));

                Assert.Contains("{Izberi: Matični podatki-}", app.Do("pick 1 Hranilnica Breza d.d.", "pick 2 Matični podatki"));
                // Picking again replaces bank, product and error type before the description is
                // typed; confirm is still expected to be disabled at this point.
                app.Do("pick 1 Banka Lipa d.d.", "pick 2 Stanovanjski kredit-SK-2019-0412", "pick 3 netočni", "type 1 Kredit je poplačan.");
                Assert.Contains("(POTRDI) disabled", app.Phone.Screen());

                // The app rejects a malformed e-mail before anything reaches the server, as the
                // empty complaint list then shows.
                Assert.Contains("E-pošta ni v pravilni obliki!", app.Do("type e-pošta ana.kovac@", "tap POTRDI"));
                Assert.Empty(app.Server.Complaints);
                // The message is dismissed and the e-mail corrected; confirm then shows the
                // request number.
                Assert.Contains("Vodimo ga pod št.: " + number, app.Do("answer V redu", "type e-pošta ana@kovac.online", "tap POTRDI"));
                Assert.Contains("Identifikacija je uspela", app.Do("answer Zapri"));

                var filed = app.Server.Complaints.Single();
                // The stored fields are matched key by key: bank tag, product id, error type,
                // description, e-mail and number.
                Assert.Equal(new[] { "01", "5101", "2", "Kredit je poplačan.", "ana@kovac.online", number },
                    new[] { "CLANICA", "ID_POSEL", "TIP_NAPAKE", "OPIS", "EMAIL", "STEVILKA_ZAHTEVKA_PRIKAZ" }.Select(k => filed[k]));
                // Phone.Run makes the call inside the app with the cookie the app holds, so the
                // app's own API sees the request filed today.
                Assert.Equal(number, app.Phone.Run(() => SvcLocator.MobileAPI.GetComplaintList(App.UserProfileData.Cookie,
                    DateTime.Today, DateTime.Today).Rows[0]["STEVILKA_ZAHTEVKA_PRIKAZ"]));
            }
        }
    }
}
