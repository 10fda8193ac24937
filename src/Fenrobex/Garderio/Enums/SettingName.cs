namespace Fenrobex.Garderio.Enums
{
    /// <summary>
    /// Names of the stored settings; MobileAPISettings is kept encrypted with the user's password.
    /// </summary>
    public enum SettingName
    {
        MobileAPISettings,
        MobileWSAddress
    }
}
