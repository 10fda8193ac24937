/*
 * Menu entry identifiers; with no explicit values, ClientDetails is 0 and About is 10.
 */
namespace Fenrobex.Garderio.Enums
{
    public enum MenuItemType
    {
        ClientDetails,
        PrintPDF,
        ClientDataViewSearch,
        ChangeDataRequest,
        ChangePassword,
        Deactivate,
        Logout,
        UserManual,
        ContactData,
        Conditions,
        About
    }
}
