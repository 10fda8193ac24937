#nullable enable
using System;
using System.Data;
using Fenrobex.Garderio.MobileAPI.Utils;

namespace Fenrobex.Garderio.Data.MobileAPI
{

    /// <summary>
    /// In the shown implementation, every member except Init, Reset and GetAPIInfo makes a server
    /// call. A non-zero errorID throws ExceptionMessage instead of returning false.
    /// </summary>
    public interface IMobileAPI : IDisposable
    {

        /// <summary>
        /// A null apiInfo leaves the implementation without a service proxy, so requests fail until
        /// Init receives a value.
        /// </summary>
        void Init(MobileAPIInfo? apiInfo);
        /// <summary>
        /// Replaces the proxy with one at its default address and the info with a new, default
        /// MobileAPIInfo.
        /// </summary>
        void Reset();
        /// <summary>
        /// Pošlji predhodno pripravljen zahtevek
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="complaint"></param>
        /// <returns></returns>
        bool AddComplaint(string sCOOKIE, Complaint complaint);

        /// <summary>
        /// Preveri aktivacijsko kodo
        /// </summary>
        /// <param name="sACTIVATION_CODE"></param>
        /// <returns></returns>
        bool CheckActivationCode(string sACTIVATION_CODE);

        /// <summary>
        /// Confirm legal notice (go online)
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        bool ConfirmLegalNotice(string sCOOKIE);

        /// <summary>
        /// Pridobitev informacij o API
        /// </summary>
        /// <returns></returns>
        MobileAPIInfo? GetAPIInfo();
        /// <summary>
        /// Metoda za preverjanje verzije klienta; če je verzija premajhna. Če metoda vrne null gre za non-reportable napako. 
        /// </summary>
        /// <param name="os"></param>
        /// <param name="version"></param>
        /// <param name="build"></param>
        /// <param name="buildDate"></param>
        /// <returns></returns>
        VersionSupportInfo? GetClientVersion(string os, string version, string build, DateTime buildDate);

        /// <summary>
        /// Metoda za pridobitev zadnje verzije strežnika (popolnoma javna)
        /// Vrne verzijo v formatu x.y.z
        /// </summary>
        /// <returns></returns>
        String? GetAPIVersion();

        /// <summary>
        /// Metoda za pridobitev zadnje verzije strežnika
        /// </summary>
        /// <returns></returns>
        String? GetAPIVersionRequest();

        /// <summary>
        /// Get complaint list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="dtDATE_FROM"></param>
        /// <param name="dtDATE_TO"></param>
        /// <returns></returns>
        DataTable GetComplaintList(string sCOOKIE, DateTime dtDATE_FROM, DateTime dtDATE_TO);

        /// <summary>
        /// Get empty complaint for new complaint
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        Complaint? GetComplaintNew(string sCOOKIE);

        /// <summary>
        /// Get complaint pdf
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="nID_COMPLAINT"></param>
        /// <returns></returns>
        byte[] GetComplaintPDF(string sCOOKIE, int nID_COMPLAINT);

        /// <summary>
        /// Prebere besedilo zakonskih pogojev
        /// </summary>
        /// <returns></returns>
        string GetLegalNoticeText();

        /// <summary>
        /// Metoda za pridobitev prikaza plačil za določen časovni interval
        /// </summary>
        /// <param name="sCOOKIE">Cookie generiran ob loginu</param>
        /// <param name="dtDATE_FROM">Začetni datum</param>
        /// <param name="dtDATE_TO">Končni datum</param>
        /// <returns></returns>
        DataTable GetPaymentList(string sCOOKIE, DateTime dtDATE_FROM, DateTime dtDATE_TO);
        /// <summary>
        /// Metoda za pridobitev prikaza vpogledov za določen časovni interval
        /// </summary>
        /// <param name="sCOOKIE">Cookie generiran ob loginu</param>
        /// <param name="dtDATE_FROM">Začetni datum</param>
        /// <param name="dtDATE_TO">Končni datum</param>
        /// <returns></returns>
        string GetViewList(string sCOOKIE, DateTime dtDATE_FROM, DateTime dtDATE_TO);

        /// <summary>
        /// Začetni login s PIN-om, vrne odgovor s cookiejem (sejni ključ) 
        /// </summary>
        /// <param name="sPIN"></param>
        /// <returns></returns>
        ResponseValue SessionLogin_GetCookie(string sPIN);


        /// <summary>
        /// Do logout za sejo povezana s COOKIE
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        bool SessionLogOut(string sCOOKIE);
        /// <summary>
        /// Set PIN
        /// </summary>
        /// <param name="sPIN_OLD"></param>
        /// <param name="sPIN_NEW"></param>
        /// <returns></returns>
        bool SetPIN(string sPIN_OLD, string sPIN_NEW);

        /// <summary>
        /// Unregister mobile device
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        bool UnregisterDevice(string sCOOKIE);

        /// <summary>
        /// Get Customer data
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        string GetCustomerData(string sCOOKIE);
        /// <summary>
        /// Get customer bank list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        string GetBankList(string sCOOKIE);
        /// <summary>
        /// Get product list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="sBANK_CODE"></param>
        /// <returns></returns>
        string GetProductList(string sCOOKIE, string sBANK_CODE);

        /// <summary>
        /// Get request list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        string GetRequestList(string sCOOKIE);

        /// <summary>
        /// Check if period since the last creation date of the Garderio data PDF > =12 months
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        bool IsAnnualPayment(string sCOOKIE);

        /// <summary>
        /// Get Garderio data pdf
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="nID_GARDERIO_DATA_PDF"></param>
        /// <returns></returns>
        byte[] GetGarderioDataPDF(string sCOOKIE, int nID_GARDERIO_DATA_PDF);

        /// <summary>
        /// Returns the server's file type, name and bytes. The bytes arrive as base64, and a
        /// malformed payload throws FormatException.
        /// </summary>
        FileData GetFile(string sCOOKIE, FileNameList fileName);

    }

}
