/*
 * Encrypts a string into Base64 text and decrypts it back, using the helper Crypto class for byte
 * conversion and Rijndael encryption. The same password and salt must be passed to Decrypt as were
 * used with Encrypt, or the text cannot be restored.
 */
using System;
using Fenrobex.Garderio.MobileAPI.Utils.Helpers;

namespace Mobile.Core.Cryptography;

internal static class CryptoTools
{
    internal static string Encrypt(string content, string password, byte[] salt)
    {
        // The text is first turned into bytes by String2ByteArray, and ByteArray2String in Decrypt
        // is its matching reverse.
        var encrypted = Fenrobex.Garderio.MobileAPI.Utils.Helpers.Crypto.RijndaelEncrypt(Fenrobex.Garderio.MobileAPI.Utils.Helpers.Crypto.String2ByteArray(content), password, salt);

        // Base64 lets the encrypted bytes be stored as plain text in settings.
        return Convert.ToBase64String(encrypted);
    }


    public static string Decrypt(string base64EncodedContent, string pass, byte[] salt)
    {
        // Decoding base64 encoded string
        var encryptedContent = Convert.FromBase64String(base64EncodedContent);
        // Convert.FromBase64String above throws a FormatException for text that is not valid
        // Base64, before decryption is attempted.
        var decrypted = Fenrobex.Garderio.MobileAPI.Utils.Helpers.Crypto.RijndaelDecrypt(encryptedContent, pass, salt);
        return Fenrobex.Garderio.MobileAPI.Utils.Helpers.Crypto.ByteArray2String(decrypted);
    }

}
