/*
 * Client side of a mobile service that sends every call as an encrypted request through a
 * generated SOAP proxy. Init stores the connection info and creates the proxy, and that must
 * happen before any request method runs. Each request method builds request XML with
 * RequestHelper.MakeRequest, always putting LANG and MOBILE_DEVICE first, then sends it through
 * SendRequest. It turns any error code other than OK into an ExceptionMessage, decrypts the reply
 * with ParseResponse and reads one named value from it. GetClientVersion is the one method that
 * uses the unencrypted SendPlainRequest/ParsePlainResponse pair, and GetAPIVersion calls the proxy
 * directly.
 */
#nullable enable
using System;
using System.Data;
using Fenrobex.Garderio.Data.MobileAPI;
using Fenrobex.Garderio.Droid.MobileAPIWS;
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.MobileAPI.Utils.Const;
using Fenrobex.Garderio.MobileAPI.Utils.Helpers;


namespace Fenrobex.Garderio.Droid.Implementations
{
    /// <summary>
    /// Razred za Mobile API (.NET web service)
    /// </summary>
    public class MobileAPI : IMobileAPI
    {
        /// <summary>
        /// Generated SOAP proxy. It stays null until Init gets non-null info or Reset runs, and
        /// Dispose and the finalizer set it back to null.
        /// </summary>
        private Fenrobex.Garderio.Droid.MobileAPIWS.MobileAPI? _ws = null;
        /// <summary>
        /// Connection settings read on every request: url in Init, language and mobileDevice as the
        /// first two parameters, and secretKey and publicKey in SendRequest and ParseResponse.
        /// </summary>
        private MobileAPIInfo? _apiInfo = null;
        

        /// <summary>
        /// Leaves both fields null, so any request method called before Init or Reset fails when it
        /// dereferences them through the null-forgiving operator.
        /// </summary>
        public MobileAPI()
        {
        }

        /// <summary>
        /// Same as calling the parameterless constructor and then Init.
        /// </summary>
        public MobileAPI(MobileAPIInfo? apiInfo)
        {
            Init(apiInfo);
        }

        /// <summary>
        /// Finalizer only drops the proxy reference.
        /// </summary>
        ~MobileAPI()
        {
            if(_ws != null)
                _ws = null;
        }

        /// <summary>
        /// Funkcija za nastavitev parametrov za povezavo na server
        /// </summary>
        /// <param name="apiInfo"></param>
        public void Init(MobileAPIInfo? apiInfo)
        {
            // A null apiInfo leaves no proxy, and each later request then fails on the null field.
            _apiInfo = apiInfo;
            _ws = (apiInfo != null) ? new MobileAPIWS.MobileAPI() : null;
            // The proxy keeps the endpoint set by its generated constructor unless url is
            // non-empty, for example when url is null or "".
            if (_ws != null && !string.IsNullOrEmpty(_apiInfo?.url))
                _ws.Url = _apiInfo.url;
        }

        /// <summary>
        /// Reset MobileAPI
        /// </summary>
        public void Reset()
        {
            // Unlike Init, this always creates a proxy and a new default info object. The proxy
            // keeps its generated default endpoint because no url is copied onto it.
            this._ws = new MobileAPIWS.MobileAPI();
            this._apiInfo = new MobileAPIInfo();
        }

        /// <summary>
        /// Dispose metoda
        /// </summary>
        public void Dispose()
        {
            // After this call, every method that uses the proxy fails until Init or Reset creates
            // a new one.
            if(_ws != null)
                _ws = null;
        }

        /// <summary>
        /// Pomožna funkcija za pošiljanje zahteve na strežnik
        /// </summary>
        /// <param name="sRequestXML">Vhodni request v obliki XML stringa kot ga vrne RequestHelper.MakeRequest</param>
        /// <returns></returns>
        private Result SendRequest(string sRequestXML)
        {
            // Converts the XML to bytes and encrypts them with Rijndael using the configured
            // secretKey and the shared SALT_PUBLIC constant. The returned Result is not checked
            // here, so each caller tests errorID itself.
            byte[] baRequestEnc = Crypto.RijndaelEncrypt(Crypto.String2ByteArray(sRequestXML), this._apiInfo!.secretKey!, StaticConst.SALT_PUBLIC);

            // The publicKey goes as a separate plain SOAP argument next to the encrypted payload.
            return _ws!.SendRequest(_apiInfo!.publicKey!, baRequestEnc);
        }

        /// <summary>
        /// Pomožna funkcija za parsanje odgovora sa strani strežnika
        /// </summary>
        /// <param name="abResponseEnc">Vrednost pridobljena iz vozlišča resultValue po uspešnem klicu metode SendRequest</param>
        /// <returns></returns>
        private ResponseValue ParseResponse(byte[] abResponseEnc)
        {
            // Reverses SendRequest with the same secretKey and salt. If Init swaps the info
            // between sending and parsing, the reply is decrypted with the new key. The decrypted
            // string is wrapped in ResponseValue so callers can look up named values with
            // GetValue.
            return new ResponseValue(Crypto.
                ByteArray2String(Crypto.RijndaelDecrypt(abResponseEnc, this._apiInfo!.secretKey!, StaticConst.SALT_PUBLIC)));
        }

        /// <summary>
        /// Pošiljanje zahtev brez varnostnega protokola
        /// </summary>
        /// <param name="sRequestXML"></param>
        /// <returns></returns>
        private Result SendPlainRequest(string sRequestXML)
        {
            var baRequest = Crypto.String2ByteArray(sRequestXML);
            // An empty publicKey and unencrypted bytes go to the same SOAP SendRequest operation
            // that the encrypted path uses.
            return _ws!.SendRequest(string.Empty, baRequest);
        }
        /// <summary>
        /// Parse plaint odgovora
        /// </summary>
        /// <param name="abResponse"></param>
        /// <returns></returns>
        private ResponseValue ParsePlainResponse(byte[] abResponse)
        {
            // Only converts the bytes back to a string; no key or salt is involved.
            return new ResponseValue(Crypto.ByteArray2String(abResponse));
        }

        /// <summary>
        /// Pridobitev informacij o API
        /// </summary>
        /// <returns>Objekt tipa MobileAPIInfo</returns>
        public MobileAPIInfo? GetAPIInfo()
        {
            // Returns the stored field as it stands, which is null before Init or after
            // Init(null).
            return _apiInfo;
        }

        /// <summary>
        /// Metoda za pridobitev zadnje verzije strežnika (popolnojavna)
        /// Vrne verzijo v formatu x.y.z
        /// </summary>
        /// <returns></returns>
        public string GetAPIVersion()
        {
            // Direct SOAP GetApiVersion call: there is no request XML, no encryption and no
            // errorID check.
            return this._ws!.GetApiVersion();
        }
        /// <summary>
        /// Metoda za pridobitev zadnje verzije strežnika
        /// </summary>
        /// <returns></returns>
        public string GetAPIVersionRequest()
        {
            // Fetches the same version through the encrypted channel with an empty parameter set
            // and reads the VERSION value.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_API_VERSION", ""));

            // Every request method follows this pattern: any code other than MobileErrorCode.OK
            // throws with the server's code and description, so a method only returns after a
            // successful call.
            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription, true);

            return this.ParseResponse(rResult.resultValue).GetValue("VERSION");
        }

        /// <summary>
        /// Get client version info
        /// </summary>
        /// <param name="os"></param>
        /// <param name="version"></param>
        /// <param name="build"></param>
        /// <param name="buildDate"></param>
        /// <returns></returns>
        public VersionSupportInfo? GetClientVersion(string os, string version, string build, DateTime buildDate)
        {
            // Stays null when no info has been set, in which case the server is never contacted.
            VersionSupportInfo? versionSupportInfo = null;

            if (this._apiInfo != null)
            {
                // The name and value arrays are given in the same order, one value per name. This
                // request needs only language and mobileDevice from the info, not the keys.
                var apiResult = this.SendPlainRequest(RequestHelper.MakeRequest("GET_CLIENT_VERSION",
                    new[] { "LANG", "MOBILE_DEVICE", "OS", "VERSION", "BUILD", "BUILD_DATE" },
                    new object[] { _apiInfo.language!, _apiInfo.mobileDevice!, os, version, build, buildDate }));

                if (apiResult.errorID != MobileErrorCode.OK)
                    throw new ExceptionMessage(apiResult.errorID, apiResult.errorDescription!, true);

                var parsedResponse = ParsePlainResponse(apiResult.resultValue);

                // Builds the result from the server's current and minimum version strings.
                versionSupportInfo = VersionSupportInfo.Create(
                    parsedResponse.GetValue("VERSION_CURRENT"),
                    parsedResponse.GetValue("VERSION_MINIMUM"));
            }

            return versionSupportInfo;
        }

        /// <summary>
        /// Get payment list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="dtDATE_FROM"></param>
        /// <param name="dtDATE_TO"></param>
        /// <returns></returns>
        public DataTable GetPaymentList(string sCOOKIE, DateTime dtDATE_FROM, DateTime dtDATE_TO)
        {

            // The dates go in as DateTime objects, and their text form is left to MakeRequest.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_PAYMENT_LIST",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE", "DATE_FROM", "DATE_TO" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE, dtDATE_FROM, dtDATE_TO }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            // The PAYMENT_LIST value is XML that is deserialized into a DataTable.
            return DataTableSerializer.DeSerializeXMLToDataTable(this.ParseResponse(rResult.resultValue).GetValue("PAYMENT_LIST"));
        }

        /// <summary>
        /// Get view list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="dtDATE_FROM"></param>
        /// <param name="dtDATE_TO"></param>
        /// <returns></returns>
        public string GetViewList(string sCOOKIE, DateTime dtDATE_FROM, DateTime dtDATE_TO)
        {

            // Unlike the payment and complaint lists, this returns the raw VIEW_LIST_XML string
            // without deserializing it.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_VIEW_LIST",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE", "DATE_FROM", "DATE_TO" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE, dtDATE_FROM, dtDATE_TO }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("VIEW_LIST_XML");
        }

        /// <summary>
        /// Preveri aktivacijsko kodo
        /// </summary>
        /// <param name="sACTIVATION_CODE"></param>
        /// <returns>TRUE, če je status OK, drugače FALSE; ob napaki ExceptionMessage</returns>
        public bool CheckActivationCode(string sACTIVATION_CODE)
        {
            // Needs no cookie, only language, device and the code.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("CHECK_ACTIVATION_CODE",
                new[] { "LANG", "MOBILE_DEVICE", "ACTIVATION_CODE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sACTIVATION_CODE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            // True only when STATUS is exactly "OK" (case-sensitive). Any other status gives
            // false, while a server error code throws instead.
            return this.ParseResponse(rResult.resultValue).GetValue("STATUS").Equals("OK");
        }

        /// <summary>
        /// Spremeni PIN novega uporabnika
        /// </summary>
        /// <param name="sPIN_OLD">Null ali String.Empty, če je nov uporabnik</param>
        /// <param name="sPIN_NEW"></param>
        /// <returns></returns>
        public bool SetPIN(string sPIN_OLD, string sPIN_NEW)
        {
            // Both PINs are passed through unchanged, so an empty or null old PIN reaches
            // MakeRequest as given.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("SET_PIN",
                new[] { "LANG", "MOBILE_DEVICE", "PIN_OLD", "PIN_NEW" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sPIN_OLD, sPIN_NEW }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("STATUS").Equals("OK");
        }

        public ResponseValue SessionLogin_GetCookie(string sPIN)
        {
            // Returns the whole parsed reply instead of one value, so the caller reads the session
            // cookie from it. That cookie is the sCOOKIE argument the other methods expect.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("SESSION_LOGIN",
                new[] { "LANG", "MOBILE_DEVICE", "PIN" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sPIN }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue);
        }

        /// <summary>
        /// Do logout za sejo povezena s COOKIE
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public bool SessionLogOut(string sCOOKIE)
        {
            // Sends the cookie so the server can end that session. The result is true only for
            // STATUS "OK".
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("SESSION_LOGOUT",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("STATUS").Equals("OK");
        }

        /// <summary>
        /// Pridobi seznam pritožb in reklamacij
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="dtDATE_FROM"></param>
        /// <param name="dtDATE_TO"></param>
        /// <returns></returns>
        public DataTable GetComplaintList(string sCOOKIE, DateTime dtDATE_FROM, DateTime dtDATE_TO)
        {

            // Same shape as GetPaymentList. The COMPLAINT_LIST XML becomes a DataTable.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_COMPLAINT_LIST",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE", "DATE_FROM", "DATE_TO" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE, dtDATE_FROM, dtDATE_TO }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return DataTableSerializer.DeSerializeXMLToDataTable(this.ParseResponse(rResult.resultValue).GetValue("COMPLAINT_LIST"));
        }

        /// <summary>
        /// Preberi pdf datoteko pritožbe
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="nID_COMPLAINT"></param>
        /// <returns></returns>
        public byte[] GetComplaintPDF(string sCOOKIE, int nID_COMPLAINT)
        {

            // The complaint id is sent under the key ID_KOM_REKLAMACIJA.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_COMPLAINT_PDF",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE", "ID_KOM_REKLAMACIJA" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE, nID_COMPLAINT }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            // The PDF comes back Base64-encoded under PDF. Text that is not valid Base64 makes
            // Convert.FromBase64String throw a FormatException.
            return Convert.FromBase64String(this.ParseResponse(rResult.resultValue).GetValue("PDF"));
        }

        /// <summary>
        /// Prebere besedilo zakonskih pogojev
        /// </summary>
        /// <returns></returns>
        public string GetLegalNoticeText()
        {

            // Needs no cookie: only language and device are sent.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_LEGAL_NOTICE_TEXT",
                new[] { "LANG", "MOBILE_DEVICE" }, new object[] 
                    { _apiInfo!.language!, _apiInfo.mobileDevice! }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("LEGAL_NOTICE_TEXT");
        }

        /// <summary>
        /// Confirm Legal Notice
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public bool ConfirmLegalNotice(string sCOOKIE)
        {
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("CONFIRM_LEGAL_NOTICE",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("STATUS").Equals("OK");
        }

        /// <summary>
        /// Get complaint new
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public Complaint? GetComplaintNew(string sCOOKIE)
        {
            // Returns a Complaint that carries only the three server-assigned fields, and it is
            // never null even though the return type allows it.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_COMPLAINT_NEW",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            // Each field calls ParseResponse again, so the same reply is decrypted three times.
            return new Complaint {
                stevilka_zahtevka = this.ParseResponse(rResult.resultValue).
                    GetValue("STEVILKA_ZAHTEVKA"),
                stevilka_zahtevka_prikaz = this.ParseResponse(rResult.resultValue).
                    GetValue("STEVILKA_ZAHTEVKA_PRIKAZ"),
                clanica_posel_xml = this.ParseResponse(rResult.resultValue).
                    GetValue("CLANICA_POSEL_XML")
            };
        }

        /// <summary>
        /// Add Complaint
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public bool AddComplaint(string sCOOKIE, Complaint complaint)
        {

            // Sends 23 names and 23 values that must match by position. Adding a field means
            // inserting it at the same index in both arrays. The attachment must already be Base64
            // text in file_data_b64, and stevilka_zahtevka is the field that GetComplaintNew
            // fills.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("ADD_COMPLAINT",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE",
                "STEVILKA_ZAHTEVKA", "IME", "PRIIMEK", "CLANICA", "ID_POSEL", "TIP_NAPAKE", "NAMEN", "OPIS",
                   "FILE_NAME", "FILE_DATA_B64",
                "DRZAVA", "ULICA", "ULICA2", "HISNA_STEVILKA", "POSTNA_STEVILKA", "KRAJ_POSTE",
                "TELEFON", "EMAIL", "OBVESTILO_POSTA_DN", "OBVESTILO_EMAIL_DN"
                 },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE,
                complaint.stevilka_zahtevka,complaint.ime,complaint.priimek,complaint.clanica,complaint.id_posel,
                complaint.tip_napake,complaint.namen,complaint.opis,
                    complaint.file_name,complaint.file_data_b64,
                complaint.drzava,complaint.ulica,complaint.ulica2,complaint.hisna_stevilka,complaint.postna_stevilka,complaint.kraj_poste,
                complaint.telefon,complaint.email,complaint.obvestilo_posta_dn,complaint.obvestilo_email_dn
                }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("STATUS").Equals("OK");
        }

        /// <summary>
        /// Unregister mobile device
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public bool UnregisterDevice(string sCOOKIE)
        {
            // Result is true only when STATUS is exactly "OK".
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("UNREGISTER_DEVICE",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("STATUS").Equals("OK");
        }

        /// <summary>
        /// Get Customer data
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public string GetCustomerData(string sCOOKIE)
        {
            // Returns the CUSTOMER_DATA_XML string as received, without parsing it.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_CUSTOMER_DATA",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("CUSTOMER_DATA_XML");
        }

        /// <summary>
        /// Get customer bank list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public string GetBankList(string sCOOKIE)
        {
            // Returns the BANK_LIST_XML string as received.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_BANK_LIST",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("BANK_LIST_XML");
        }

        /// <summary>
        /// Get product list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="sBANK_CODE"></param>
        /// <returns></returns>
        public string GetProductList(string sCOOKIE, string sBANK_CODE)
        {
            // Adds BANK_CODE to the usual language, device and cookie parameters and returns
            // PRODUCT_LIST_XML as received.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_PRODUCT_LIST",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE", "BANK_CODE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE, sBANK_CODE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("PRODUCT_LIST_XML");
        }

        /// <summary>
        /// Get Request list
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public string GetRequestList(string sCOOKIE)
        {
            // Returns REQUEST_LIST_XML as received.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_REQUEST_LIST",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return this.ParseResponse(rResult.resultValue).GetValue("REQUEST_LIST_XML");
        }


        /// <summary>
        /// Check if period since the last creation date of the Garderio data PDF > =12 months
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <returns></returns>
        public bool IsAnnualPayment(string sCOOKIE)
        {
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("IS_ANNUAL_PAYMENT",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            // Lowercasing makes the check case-insensitive, so "True" or "TRUE" gives true and any
            // other text gives false.
            return this.ParseResponse(rResult.resultValue).GetValue("ANNUAL_PAYMENT").ToLower().Equals("true");
        }


        /// <summary>
        /// Preberi pdf datoteko podatkov članice o poslu
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="nID_GARDERIO_DATA_PDF"></param>
        /// <returns></returns>
        public byte[] GetGarderioDataPDF(string sCOOKIE, int nID_GARDERIO_DATA_PDF)
        {
            // Unlike GetComplaintPDF, the Base64 data is read from FILE_DATA_B64 rather than PDF.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_GARDERIO_DATA_PDF",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE", "ID_GARDERIO_DATA_PDF" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE, nID_GARDERIO_DATA_PDF }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            return Convert.FromBase64String(this.ParseResponse(rResult.resultValue).GetValue("FILE_DATA_B64"));
        }


        /// <summary>
        /// Metoda za prenos datoteke
        /// </summary>
        /// <param name="sCOOKIE"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public FileData GetFile(string sCOOKIE, FileNameList fileName)
        {
            // The enum is sent as the text of its member name via ToString, not as its numeric
            // value.
            Result rResult = this.SendRequest(RequestHelper.MakeRequest("GET_FILE",
                new[] { "LANG", "MOBILE_DEVICE", "COOKIE", "FILE_NAME" },
                new object[] { _apiInfo!.language!, _apiInfo.mobileDevice!, sCOOKIE, fileName.ToString() }));

            if (rResult.errorID != MobileErrorCode.OK)
                throw new ExceptionMessage(rResult.errorID, rResult.errorDescription!, true);

            // Each of the three fields decrypts the reply again. The returned file_name is
            // whatever the server sends, not the requested enum name.
            return new FileData{
                file_type = this.ParseResponse(rResult.resultValue).GetValue("FILE_TYPE"),
                file_name = this.ParseResponse(rResult.resultValue).GetValue("FILE_NAME"),
                file_data = Convert.FromBase64String(this.ParseResponse(rResult.resultValue).
                    GetValue("FILE_DATA_B64"))

            };
        }
    }
}
