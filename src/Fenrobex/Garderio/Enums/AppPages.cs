namespace Fenrobex.Garderio.Enums
{
    /// <summary>
    /// Keys of the pages the navigation service knows; the menu passes them as text.
    /// </summary>
    public enum AppPages
    {
        AboutPage,
        ActivationEnterCodePage,
        ActivationEnterPasswordPage,
        ActivationScanQRCodePage,
        ActivationStartPage,
        ChangeDataRequestPage,
        ChangePasswordPage,
        ClientDataViewSearchPage,
        ClientDetailsPage,
        ContactDataPage,
        DeactivatePage,
        FirstPage,
        LoginPage,
        LogoutPage,
        LoginSuccessPage,
        MainPage,
        MenuPage,
        PrintPDFPage,
        UserManualPage,
        UIControlsPage
    }
}
