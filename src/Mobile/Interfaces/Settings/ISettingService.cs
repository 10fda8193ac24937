/*
 * Settings store contract with plain string and int values plus password-encrypted values, and a
 * call that sets encryption parameters.
 */
namespace Mobile.Interfaces.Settings
{
    public interface ISettingService
    {
        void SetEncryptionParameters(string fromValue);
        bool Exists(string settingName);
        void Remove(string settingName);
        /// <summary>
        /// The defaults are "" for the string overload and -1 for the int overload when the caller
        /// passes none.
        /// </summary>
        string Get(string settingName, string defaultValue = "");
        int Get(string settingName, int defaultValue = -1);
        T GetDecrypted<T>(string settingName, string password);
        /// <summary>
        /// Takes both the old and new password for a setting stored with SetEncrypted and reports
        /// success as a bool.
        /// </summary>
        bool ChangePassword<T>(string settingName, string oldPass, string newPass);
        void Set(string settingName, string value);
        void Set(string settingName, int value);
        void SetEncrypted(string settingName, string password, object settingValue);
    }
}
