/*
 * Drives the phone app end to end through AppHarness: Do sends text commands such as tap, type,
 * answer, menu and check, and the tests assert on the screen text it returns, while Server and
 * Device show what the mobile API recorded for this phone. Each test builds its own harness inside
 * a using block, so it is disposed at the end. Tests either walk activation step by step or call
 * Activate or ActivateAndStartSession to skip ahead. The last test passes a function that edits
 * the data text before the harness starts.
 */
using Xunit;

namespace Garderio.Tests
{
    public class ActivationLoginTests
    {
        [Fact]
        public void ActivationWithAWrongCodeFirst()
        {
            using (var app = new AppHarness())
            {
                app.Start();
                Assert.Contains("launched https://fenrobex.garderio.example", app.Do("tap fenrobex.garderio.example"));
                Assert.Contains("Aktivacijska šifra", app.ScanQrCode());

                // A five-character code keeps POTRDI disabled, while the wrong six-character code
                // at the next step can be submitted and gives the wrong-code error.
                Assert.Contains("(POTRDI) disabled", app.Do("type 1 K7M2Q"));
                Assert.Contains("** Napaka: Aktivacijska koda ni pravilna.", app.Do("type 1 ABC123", "tap POTRDI"));
                // The error dialog has to be dismissed with answer before further input; then the
                // device's real activation code is entered.
                app.Do("answer V redu", "type 1 " + app.Device.ActivationCode, "tap POTRDI");

                // Field 1 takes the new password and field 2 its repeat, and a short repeat keeps
                // POTRDI disabled.
                Assert.Contains("(POTRDI) disabled", app.Do("type 1 " + AppHarness.Password, "type 2 Geslo12"));
                Assert.Contains("Gesli se ne ujemata!", app.Do("type 2 Geslo1234", "tap POTRDI"));
                var screen = app.Do("answer V redu", "type 2 " + AppHarness.Password, "tap POTRDI");

                Assert.Contains("Identifikacija je uspela", screen);
                Assert.Contains("Uporabnik: Ana Kovač", screen);
                Assert.Contains("Davčna številka: 41739265", screen);
                // The device record's Pin ends up equal to the password chosen during activation.
                Assert.Equal(AppHarness.Password, app.Device.Pin);
            }
        }

        [Fact]
        public void LoginWithAWrongThenTheRightPassword()
        {
            using (var app = new AppHarness())
            {
                app.Activate();
                Assert.Contains("Prijava", app.Start());
                // Records how many requests this device's public key has made, so the check after
                // the wrong password shows it was refused with no new request.
                var requests = app.Server.RequestTypes(app.Device.PublicKey).Count;

                Assert.Contains("Napačno geslo!", app.Do("type 1 Napacno123", "tap POTRDI"));
                Assert.Equal(requests, app.Server.RequestTypes(app.Device.PublicKey).Count);

                var screen = app.Do("answer V redu", "type 1 " + AppHarness.Password, "tap POTRDI");
                Assert.Contains("Identifikacija je uspela", screen);
                // Logging in leaves NADALJUJ disabled until the conditions are accepted.
                Assert.Contains("(NADALJUJ) disabled", screen);
            }
        }

        [Fact]
        public void AcceptedConditionsStartTheSession()
        {
            using (var app = new AppHarness())
            {
                app.Activate();
                Assert.Contains("** Splošni pogoji: Splošni pogoji uporabe", app.Do("tap Strinjam se"));

                // Closing the conditions dialog, ticking box 1 and tapping NADALJUJ sends
                // CONFIRM_LEGAL_NOTICE, and the device is marked as having confirmed it.
                app.Do("answer Zapri", "check 1", "tap NADALJUJ");
                Assert.Contains("CONFIRM_LEGAL_NOTICE", app.Server.RequestTypes(app.Device.PublicKey));
                Assert.True(app.Device.LegalNoticeConfirmed);
            }
        }

        [Fact]
        public void MenuBeforeAndAfterLogin()
        {
            using (var app = new AppHarness())
            {
                app.Start();
                var menu = app.Do("menu");
                Assert.Contains("Za dostop do menija je potrebna prijava v aplikacijo!", menu);
                Assert.DoesNotContain("Deaktivacija", menu);

                // The same harness goes on from the logged-out menu to a started session, so both
                // menu states are seen in one app.
                app.ActivateAndStartSession();
                menu = app.Do("menu");
                Assert.Contains("Poizvedba o posamezniku", menu);
                Assert.DoesNotContain("Za dostop do menija", menu);

                Assert.Contains("O aplikaciji", app.Do("tap O programu"));
                Assert.Contains("Odjava", app.Open("Odjava"));
                Assert.Contains("Deaktivacija", app.Open("Deaktivacija"));
            }
        }

        [Fact]
        public void VersionBelowTheMinimumIsRefused()
        {
            // Raises the minimum version in the data from 1.2.0 to 2.0.0, so the app falls below
            // it.
            using (var app = new AppHarness(data => data.Replace("minimum=\"1.2.0|20\"", "minimum=\"2.0.0|1\"")))
            {
                app.Start();
                var screen = app.ScanQrCode();
                Assert.Contains("ni več podprta", screen);

                Assert.Contains("Vaša mobilna aplikacija še ni aktivirana!", app.Do("answer V redu"));
                // After the refusal, the MobileWSAddress setting, read inside Phone.Run, is still
                // empty.
                Assert.Equal("", app.Phone.Run(() => Fenrobex.Garderio.Services.SvcLocator.SettingService.Get("MobileWSAddress", "")));
            }
        }
    }
}
