/*
 * Checks the life cycle of sessions and activation through the phone: logout, deactivation with
 * and without an open session, a password change, an expired session, an unregistered device,
 * back-button dialogs and a lost connection. Each test works on a fresh AppHarness and checks the
 * screen text and, where it matters, what the server logged or stored for the device. NotActivated
 * is the start-page text that shows the app has fallen back to activation.
 */
extern alias server;
using System.Collections;
using System.Reflection;
using Xunit;
using MobileApiServer = server::Garderio.Server.MobileApiServer;

namespace Garderio.Tests
{
    public class SessionTests
    {
        const string NotActivated = "Vaša mobilna aplikacija še ni aktivirana!";

        [Fact]
        public void LogoutEndsSessionOnServerAndOpensLogin()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                app.Open("Odjava");
                // Logout returns to the password prompt with an empty field.
                Assert.Contains("[Geslo: ]", app.Do("tap ODJAVA"));
                Assert.Contains("SESSION_LOGOUT", app.Server.RequestTypes(app.Device.PublicKey));
                // The menu stays closed until the user logs in again.
                Assert.Contains("Za dostop do menija je potrebna prijava", app.Do("menu"));
            }
        }

        [Fact]
        public void DeactivationWithSessionUnregistersAndNextStartActivates()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                app.Open("Deaktivacija");
                var screen = app.Do("tap DEAKTIVIRAJ");
                Assert.Contains(NotActivated, screen);
                // Deactivation is expected to finish without an error message.
                Assert.DoesNotContain("Napaka", screen);
                Assert.Contains("UNREGISTER_DEVICE", app.Server.RequestTypes(app.Device.PublicKey));
                // A restart still shows the activation page, so the local settings are gone as
                // well.
                Assert.Contains(NotActivated, app.Start());
            }
        }

        [Fact]
        public void DeactivationWithoutSessionForgetsSettingsOnly()
        {
            using (var app = new AppHarness())
            {
                // Activate stops on the login success page without accepting the conditions, and
                // the restart leaves the app with no open session.
                app.Activate();
                app.Start();
                app.Open("Deaktivacija");
                Assert.Contains(NotActivated, app.Do("tap DEAKTIVIRAJ"));
                // Without a session nothing is sent to the server; only the phone's settings are
                // cleared.
                Assert.DoesNotContain("UNREGISTER_DEVICE", app.Server.RequestTypes(app.Device.PublicKey));
                Assert.Contains(NotActivated, app.Start());
            }
        }

        [Fact]
        public void ChangedPasswordReplacesOldOneAndWrongOldChangesNothing()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                app.Open("Menjava gesla");
                // A wrong old password with matching new ones shows the error and leaves the
                // server's PIN unchanged.
                Assert.Contains("Napačno geslo!", app.Do("type 1 Napacno123!", "type 2 NovoGeslo1!", "type 3 NovoGeslo1!", "tap POTRDI"));
                Assert.Equal(AppHarness.Password, app.Device.Pin);

                // After the message is dismissed only field 1 is retyped; the two new-password
                // fields keep their values.
                Assert.Contains("Geslo je uspešno spremenjeno.", app.Do("answer V redu", "type 1 " + AppHarness.Password, "tap POTRDI"));
                Assert.Equal("NovoGeslo1!", app.Device.Pin);

                // After a restart the old password no longer opens the app, while the new one
                // does.
                app.Start();
                Assert.Contains("Napačno geslo!", app.Do("type 1 " + AppHarness.Password, "tap POTRDI"));
                Assert.Contains("Identifikacija je uspela", app.Do("answer V redu", "type 1 NovoGeslo1!", "tap POTRDI"));
            }
        }

        [Fact]
        public void ExpiredSessionLogsOutToLogin()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                // The server forgets every session cookie, as when a session expires.
                ((IDictionary)typeof(MobileApiServer).GetField("_sessions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Server)).Clear();
                // The next call with the forgotten cookie shows the expired-session message, and
                // dismissing it leads to the password prompt.
                Assert.Contains("Seja je potekla.", app.Open("Poizvedba o posamezniku"));
                Assert.Contains("[Geslo: ]", app.Do("answer V redu"));
            }
        }

        [Fact]
        public void UnknownDeviceDeactivatesToActivationStart()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                // Clearing the flag on the server side makes the device unknown to the server
                // without any step in the app.
                app.Device.Registered = false;
                Assert.Contains("Naprava ni registrirana.", app.Open("Poizvedba o posamezniku"));
                Assert.Contains(NotActivated, app.Do("answer V redu"));
                // The app has deactivated itself, so a restart begins at activation.
                Assert.Contains(NotActivated, app.Start());
            }
        }

        [Fact]
        public void BackOnCodePageCancelsActivation()
        {
            using (var app = new AppHarness())
            {
                app.Start();
                app.ScanQrCode();
                // Back on the activation code page asks whether to cancel, and answering yes
                // returns to the start page.
                Assert.Contains("Prekinem aktivacijo?", app.Do("back"));
                Assert.Contains(NotActivated, app.Do("answer DA"));
            }
        }

        [Fact]
        public void BackOnClientDetailsAsksToCloseInsteadOfGoingBack()
        {
            using (var app = new AppHarness())
            {
                app.ActivateAndStartSession();
                app.Open("Poizvedba o posamezniku");
                // On the client details page, back asks whether to close the app instead of going
                // to the previous page; answering no keeps both the page and the app open.
                Assert.Contains("Zaprem aplikacijo?", app.Do("back"));
                Assert.Contains("POIZVEDBA O POSAMEZNIKU", app.Do("answer NE"));
                Assert.False(app.Phone.Closed);
            }
        }

        [Fact]
        public void WithoutConnectionAnErrorSaysToCheckIt()
        {
            using (var app = new AppHarness())
            {
                app.Activate();
                app.Start();
                // With the network off, the wrong password never reaches the server, so the
                // connection error appears instead of the wrong-password message.
                var screen = app.Do("network off", "type 1 Napacno12", "tap POTRDI");
                Assert.Contains("** Napaka: Preverite internetno povezavo", screen);
                Assert.DoesNotContain("Napačno geslo!", screen);
            }
        }
    }
}
