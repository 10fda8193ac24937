namespace Fenrobex.Garderio.MobileAPI.Utils
{
    /// <summary>
    /// Datoteke, ki jih vrne GET_FILE; ime člana se pošlje kot FILE_NAME.
    /// </summary>
    public enum FileNameList
    {
        UserManual
    }
}
