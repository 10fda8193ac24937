/*
 * Stores app settings through the Settings plugin, with plain string and int values and encrypted
 * values. Encrypted values are serialized to JSON, then encrypted with a password and a salt that
 * SetEncryptionParameters derives from a SHA-256 hash. SetEncryptionParameters must be called
 * before SetEncrypted, GetDecrypted or ChangePassword, because they use that salt.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using Mobile.Interfaces.Settings;
using Mobile.Core.Serialization;
using Mobile.Core.Cryptography;
using Mobile.Core.Exceptions;

namespace Mobile.Core.Settings;


public class SettingService : ISettingService
{
    private static ISettings AppSettings => CrossSettings.Current;
    private byte[] _salt;

    public void SetEncryptionParameters(string fromValue)
    {
        string sha256Text = Fenrobex.Garderio.MobileAPI.Utils.Helpers.Crypto.ToSHA256(fromValue);

        // The salt is the byte form of the hash text, so the same input always gives the same
        // salt.
        _salt = Fenrobex.Garderio.MobileAPI.Utils.Helpers.Crypto.String2ByteArray(sha256Text);
    }

    public string Get(string settingName, string defaultValue = "")
    {
        return AppSettings.GetValueOrDefault(settingName, defaultValue);
    }
    /// <summary>
    /// The overload is chosen by the type of the default: Get("x", 0) reads an int and Get("x", "")
    /// reads a string.
    /// </summary>
    public int Get(string settingName, int defaultValue = -1)
    {
        return AppSettings.GetValueOrDefault(settingName, defaultValue);
    }
    public T GetDecrypted<T>(string settingName, string password)
    {
        string encryptedValue = AppSettings.GetValueOrDefault(settingName, "");
        if (string.IsNullOrWhiteSpace(encryptedValue))
        {
            // A missing or blank setting throws a BusinessException before decryption is tried.
            throw new BusinessException("Nastavitev ne obstaja");
        }
        string unencrypted = "";
        try
        {
            unencrypted = CryptoTools.Decrypt(encryptedValue, password, _salt);

        }
        catch (Exception exc)
        {
            // Any decryption failure, including corrupt Base64, is wrapped in one exception and
            // its cause is kept as the inner exception.
            throw new Exception("Napačno geslo!", exc);
        }

        return Serializer.DeserializeObjectJSON<T>(unencrypted);
    }

    public bool ChangePassword<T>(string settingName, string oldPass, string newPass)
    {
        // Decrypting with the old password comes first, so a wrong password throws before the
        // stored value is removed.
        var decrypted = GetDecrypted<T>(settingName, oldPass);
        AppSettings.Remove(settingName);

        SetEncrypted(settingName, newPass, decrypted);

        return true;
    }

    public void Set(string settingName, string value)
    {
        AppSettings.AddOrUpdateValue(settingName, value);
    }
    public void Set(string settingName, int value)
    {
        AppSettings.AddOrUpdateValue(settingName, value);
    }

    public void SetEncrypted(string settingName, string password, object value)
    {

        string toEncryptContent = Serializer.SerializeObjectJSON(value);

        string encrypted = CryptoTools.Encrypt(toEncryptContent, password, _salt);

        AppSettings.AddOrUpdateValue(settingName, encrypted);
    }
    public bool Exists(string settingName)
    {
        return AppSettings.Contains(settingName);
    }

    public void Remove(string settingName)
    {
        AppSettings.Remove(settingName);
    }

}
