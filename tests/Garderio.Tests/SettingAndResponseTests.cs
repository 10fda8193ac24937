/*
 * Tests two parts of the app on their own: the setting store, which encrypts values with a
 * password, and ResponseValue, which reads parameters or an error out of a server reply. The
 * assembly attribute makes every test in this assembly run one at a time, and the setting test
 * sets the shared static Host.DataDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.MobileAPI.Utils.Const;
using Fenrobex.Garderio.MobileAPI.Utils.Helpers;
using Mobile.Core.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garderio.Tests
{
    public class SettingAndResponseTests
    {
        [Fact]
        public void EncryptedSettingOpensOnlyWithItsPassword()
        {
            Garderio.Stubs.Host.DataDir = Path.Combine(Path.GetTempPath(), "garderio-test-" + Guid.NewGuid().ToString("N"));
            var settings = new SettingService();
            // The encryption parameters must be set before any value is stored or read.
            settings.SetEncryptionParameters("device-1");
            settings.SetEncrypted("MobileAPISettings", "Geslo123!", new MobileAPIInfo { url = "http://127.0.0.1:1/MobileAPI.asmx", publicKey = "PK", secretKey = "SK" });

            var info = settings.GetDecrypted<MobileAPIInfo>("MobileAPISettings", "Geslo123!");
            Assert.Equal("PK", info.publicKey);
            Assert.Equal("SK", info.secretKey);

            settings.SetEncrypted("Names", "Geslo123!", new Dictionary<string, string> { ["ime"] = "Ana" });
            Assert.Equal("Ana", settings.GetDecrypted<Dictionary<string, string>>("Names", "Geslo123!")["ime"]);

            // A wrong password throws a plain Exception carrying the wrong-password text instead
            // of returning a decrypted object.
            var error = Assert.Throws<Exception>(() => settings.GetDecrypted<MobileAPIInfo>("MobileAPISettings", "Drugo123!"));
            Assert.Equal("Napačno geslo!", error.Message);
        }

        [Fact]
        public void ResponseValueReadsParametersAndError()
        {
            var reply = new ResponseValue("<Response><ResponseData>"
                + ResponseParameterHelper.MakeResponse(new[] { "STATUS", "COOKIE" }, "OK", "abc")
                + "</ResponseData></Response>");
            Assert.Equal("OK", reply.GetValue("STATUS"));
            Assert.Equal("abc", reply.GetValue("COOKIE"));
            // A parameter that is not in the reply reads as an empty string.
            Assert.Equal("", reply.GetValue("MISSING"));

            // The error is written with ToXML and read back from inside a Response element.
            var error = new ResponseValue("<Response>"
                + new ExceptionMessage(MobileErrorCode.PINWrong, "Napačen PIN", true).ToXML() + "</Response>").GetErrorMessage();
            Assert.Equal(MobileErrorCode.PINWrong, error.ErrorNumber);
            Assert.Equal("Napačen PIN", error.UserMessage);
        }
    }
}
