// Stands in for the Garderio mobile API, the ASMX web service (MobileAPI.asmx, SOAP 1.1,
// namespace http://tempuri.org/) that Droid/MobileAPIWS/Reference.cs was generated from. It answers
// GetApiVersion and SendRequest for every request type Droid/Implementations/MobileAPI.cs sends,
// from its data file and its own state (devices, sessions, complaints, annual payment).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.MobileAPI.Utils.Const;
using Fenrobex.Garderio.MobileAPI.Utils.Helpers;

namespace Garderio.Server
{
    /// <summary>
    /// Registrirana mobilna naprava; PIN je null, dokler ga SET_PIN ne nastavi.
    /// </summary>
    public class Device
    {
        public string PublicKey { get; set; }
        public string SecretKey { get; set; }
        public string ActivationCode { get; set; }
        public string Pin { get; set; }
        public bool ActivationConfirmed { get; set; }
        public bool Registered { get; set; } = true;
        public bool LegalNoticeConfirmed { get; set; }
        public string LastAccessType { get; set; }
        public DateTime LastAccessDate { get; set; }
    }

    public class MobileApiServer
    {
        private const string Tns = "http://tempuri.org/";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly TimeSpan SessionIdle = TimeSpan.FromMinutes(20);
        private static readonly DateTime MinDate = new DateTime(2000, 1, 1);

        private readonly XElement _data;
        private readonly object _sync = new object();
        private readonly Dictionary<string, (Device Device, DateTime LastUsed)> _sessions = new Dictionary<string, (Device, DateTime)>();
        private readonly Dictionary<string, List<string>> _requests = new Dictionary<string, List<string>>();
        private readonly List<Dictionary<string, string>> _complaints = new List<Dictionary<string, string>>();
        private readonly Dictionary<string, string> _openComplaints = new Dictionary<string, string>();
        private HttpListener _listener;
        private Thread _thread;
        private int _inquiryId;
        private int _complaintNo;

        public MobileApiServer(string dataFile, int port = 0)
        {
            _data = XElement.Load(dataFile);
            Port = port != 0 ? port : FreePort();
            Devices = _data.Elements("Device").Select(d => new Device
            {
                PublicKey = (string)d.Attribute("publicKey"),
                SecretKey = (string)d.Attribute("secretKey"),
                ActivationCode = (string)d.Attribute("activationCode"),
                Pin = (string)d.Attribute("pin"),
                LastAccessType = (string)d.Attribute("lastAccessType"),
                LastAccessDate = (DateTime)d.Attribute("lastAccessDate"),
            }).ToList();

            // Vpogledi v datoteki so zapisani na dan recordedOn; premaknemo jih, da ostanejo enako stari.
            int shift = (DateTime.Today - (DateTime)_data.Element("Views").Attribute("recordedOn")).Days;
            foreach (var date in _data.Element("Views").Elements("POIZVEDBA").Elements("DATUM_POIZVEDBE"))
            {
                date.Value = XmlConvert.ToString(ParseDate(date.Value).AddDays(shift), XmlDateTimeSerializationMode.Unspecified);
            }
        }

        public static string DefaultDataFile => Path.Combine(Path.GetDirectoryName(new Uri(typeof(MobileApiServer).Assembly.CodeBase).LocalPath), "data.xml");

        public int Port { get; }

        public string Url => $"http://127.0.0.1:{Port}/MobileAPI.asmx";

        public List<Device> Devices { get; }

        public bool AnnualPaymentPaid { get; private set; }

        /// <summary>
        /// Besedilo QR kode, kot ga prebere MobileAPIInfo.Create.
        /// </summary>
        public string QrText(Device device) => $"u={Url};p={device.PublicKey};s={device.SecretKey}";

        /// <summary>
        /// Vrste zahtev, ki jih je strežnik prejel z javnim ključem (prazen ključ: nešifrirane zahteve), po vrsti.
        /// </summary>
        public List<string> RequestTypes(string publicKey)
        {
            lock (_sync)
            {
                return _requests.TryGetValue(publicKey ?? "", out var list) ? list.ToList() : new List<string>();
            }
        }

        /// <summary>
        /// Oddani zahtevki (ADD_COMPLAINT): vhodni parametri ter ID_KOM_REKLAMACIJA, STEVILKA_ZAHTEVKA_PRIKAZ in DATUM.
        /// </summary>
        public List<Dictionary<string, string>> Complaints
        {
            get
            {
                lock (_sync)
                {
                    return _complaints.Select(c => new Dictionary<string, string>(c)).ToList();
                }
            }
        }

        /// <summary>
        /// Letno plačilo je ob zagonu neporavnano; nastavi ga le klic testa.
        /// </summary>
        public void SetAnnualPaymentPaid(bool paid)
        {
            lock (_sync)
            {
                AnnualPaymentPaid = paid;
            }
        }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _listener?.Close();
            _thread?.Join(5000);
            _listener = null;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Listen()
        {
            var listener = _listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // Stop() zapre poslušalca
                }

                try
                {
                    Serve(context);
                }
                catch (Exception)
                {
                    // odjemalec je prekinil povezavo
                }
            }
        }

        /// <summary>
        /// SOAP 1.1, document/literal wrapped, kot odgovarja ASMX.
        /// </summary>
        private void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            // Anything but a POST to /MobileAPI.asmx gets an empty 404 in this stub. An ASMX
            // service would instead answer a GET of the .asmx path with its HTML help page, and a
            // GET with ?wsdl with its service description.
            if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.Equals("/MobileAPI.asmx", StringComparison.OrdinalIgnoreCase))
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }

            // Only the SOAP 1.1 SOAPAction header selects the operation here. A SOAP 1.2 call
            // carries its action in the Content-Type instead, and ASMX also accepts that form. In
            // this stub such a call arrives with an empty action and gets a soap:Client fault in a
            // SOAP 1.1 envelope.
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XElement answer;
            try
            {
                var body = XDocument.Load(context.Request.InputStream).Root.Element(XName.Get("Body", SoapNs));
                if (action == Tns + "GetApiVersion")
                {
                    answer = new XElement(T("GetApiVersionResponse"), new XElement(T("GetApiVersionResult"), (string)_data.Element("ApiVersion")));
                }
                else if (action == Tns + "SendRequest")
                {
                    var call = body.Element(T("SendRequest"));
                    var result = SendRequest((string)call.Element(T("publicKey")) ?? "", Convert.FromBase64String((string)call.Element(T("request")) ?? ""));
                    answer = new XElement(T("SendRequestResponse"), new XElement(T("SendRequestResult"),
                        new XElement(T("errorID"), result.ErrorId),
                        result.Description == null ? null : new XElement(T("errorDescription"), result.Description),
                        result.Value == null ? null : new XElement(T("resultValue"), Convert.ToBase64String(result.Value))));
                }
                else
                {
                    throw new InvalidOperationException($"Server did not recognize the value of HTTP Header SOAPAction: {action}.");
                }
                response.StatusCode = 200;
            }
            catch (Exception e)
            {
                answer = new XElement(XName.Get("Fault", SoapNs),
                    new XElement("faultcode", "soap:" + (e is InvalidOperationException ? "Client" : "Server")),
                    new XElement("faultstring", e.Message), new XElement("detail"));
                response.StatusCode = 500;
            }

            var envelope = new XElement(XName.Get("Envelope", SoapNs), new XAttribute(XNamespace.Xmlns + "soap", SoapNs),
                new XElement(XName.Get("Body", SoapNs), answer));
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private static XName T(string name) => XName.Get(name, Tns);

        /// <summary>
        /// Poišče napravo po javnem ključu, dešifrira in prebere zahtevo, odgovori in odgovor šifrira.
        /// Napake vrne kot errorID (MobileErrorCode) in errorDescription.
        /// </summary>
        private (int ErrorId, string Description, byte[] Value) SendRequest(string publicKey, byte[] request)
        {
            lock (_sync)
            {
                try
                {
                    Device device = null;
                    bool plain = publicKey.Length == 0;
                    if (!plain)
                    {
                        device = Devices.FirstOrDefault(d => d.Registered && d.PublicKey == publicKey)
                            ?? throw Error(MobileErrorCode.PublicKeyDoesNotExists, "Naprava ni registrirana. Prosimo, ponovno aktivirajte aplikacijo.");
                    }

                    byte[] requestBytes;
                    try
                    {
                        requestBytes = plain ? request : Crypto.RijndaelDecrypt(request, device.SecretKey, StaticConst.SALT_PUBLIC);
                    }
                    catch (CryptographicException)
                    {
                        throw Error(MobileErrorCode.PublicKeyInvalid, "Zahteve ni mogoče prebrati. Prosimo, ponovno aktivirajte aplikacijo.");
                    }

                    var xml = XElement.Parse(Crypto.ByteArray2String(requestBytes));
                    string type = (string)xml.Element("RequestType") ?? "";
                    var input = (xml.Element("InputParameters")?.Elements() ?? Enumerable.Empty<XElement>())
                        .ToDictionary(e => e.Name.LocalName, e => e.Value);

                    if (!_requests.ContainsKey(publicKey))
                    {
                        _requests[publicKey] = new List<string>();
                    }
                    _requests[publicKey].Add(type);

                    if (plain && type != "GET_CLIENT_VERSION")
                    {
                        throw Error(MobileErrorCode.PublicKeyInvalid, "Manjka javni ključ naprave.");
                    }

                    object[] output = Handle(type, input, device);
                    var names = output.Where((x, i) => i % 2 == 0).Cast<string>().ToArray();
                    var values = output.Where((x, i) => i % 2 == 1).Select(x => x ?? "").ToArray();
                    byte[] reply = Crypto.String2ByteArray("<Response><ResponseData>" + ResponseParameterHelper.MakeResponse(names, values) + "</ResponseData></Response>");

                    return (MobileErrorCode.OK, null, plain ? reply : Crypto.RijndaelEncrypt(reply, device.SecretKey, StaticConst.SALT_PUBLIC));
                }
                catch (ExceptionMessage e)
                {
                    return (e.GetErrorNumber(), e.GetUserMessage(), null);
                }
                catch (Exception e)
                {
                    return (MobileErrorCode.SystemError, "Sistemska napaka: " + e.Message, null);
                }
            }
        }

        private static ExceptionMessage Error(int errorNumber, string message) => new ExceptionMessage(errorNumber, message, true);

        private static string Param(Dictionary<string, string> input, string name) => input.TryGetValue(name, out var value) ? value : "";

        private static DateTime ParseDate(string text) => XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.Unspecified);

        private static string Now() => XmlConvert.ToString(DateTime.Now, "yyyy-MM-ddTHH:mm:ss");

        private static object[] Ok() => new object[] { "STATUS", "OK" };

        /// <summary>
        /// Odgovor na zahtevo kot zaporedje imen in vrednosti izhodnih parametrov.
        /// </summary>
        private object[] Handle(string type, Dictionary<string, string> input, Device device)
        {
            var customer = _data.Element("Customer");
            var komitent = customer.Element("KOMITENT");
            switch (type)
            {
                case "GET_CLIENT_VERSION":
                    var version = _data.Element("ClientVersion");
                    return new object[] { "VERSION_CURRENT", (string)version.Attribute("current"), "VERSION_MINIMUM", (string)version.Attribute("minimum") };
                case "GET_API_VERSION":
                    return new object[] { "VERSION", (string)_data.Element("ApiVersion") };
                case "GET_LEGAL_NOTICE_TEXT":
                    return new object[] { "LEGAL_NOTICE_TEXT", (string)_data.Element("LegalNotice") };
                case "CHECK_ACTIVATION_CODE":
                    string code = Param(input, "ACTIVATION_CODE");
                    if (device.Pin != null)
                        throw Error(MobileErrorCode.ActivationCodeOnlyOnceTime, "Aktivacijska koda je že bila uporabljena.");
                    if (code.Length == 0)
                        throw Error(MobileErrorCode.ActivationCodeMissing, "Vpišite aktivacijsko kodo.");
                    if (code != device.ActivationCode)
                        throw Error(MobileErrorCode.ActivationCodeInvalid, "Aktivacijska koda ni pravilna.");
                    device.ActivationConfirmed = true;
                    return Ok();
                case "SET_PIN":
                    string pinOld = Param(input, "PIN_OLD"), pinNew = Param(input, "PIN_NEW");
                    if (device.Pin == null && !device.ActivationConfirmed)
                        throw Error(MobileErrorCode.ActivationWaiting, "Aktivacijska koda še ni potrjena.");
                    if (pinOld != (device.Pin ?? ""))
                        throw Error(MobileErrorCode.PINOldInvalid, "Staro geslo ni pravilno.");
                    if (pinNew.Trim().Length == 0)
                        throw Error(MobileErrorCode.PINInvalid, "Novo geslo ni v pravilni obliki.");
                    device.Pin = pinNew;
                    return Ok();
                case "SESSION_LOGIN":
                    if (device.Pin == null || device.Pin != Param(input, "PIN"))
                        throw Error(MobileErrorCode.PINWrong, "Napačno geslo.");
                    string cookie = Guid.NewGuid().ToString("N");
                    _sessions[cookie] = (device, DateTime.Now);
                    var login = new object[] { "STATUS", "OK", "COOKIE", cookie,
                        "DAVCNA_STEVILKA", (string)komitent.Element("DAVCNA_STEVILKA"),
                        "NAZIV", $"{(string)komitent.Element("IME")} {(string)komitent.Element("PRIIMEK")}",
                        "ZADNJI_DOSTOP_VRSTA", device.LastAccessType,
                        "ZADNJI_DOSTOP_DATUM", device.LastAccessDate.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                        "TimeStamp", Now() };
                    device.LastAccessType = "mobilna aplikacija";
                    device.LastAccessDate = DateTime.Now;
                    return login;
            }

            string sessionCookie = CheckSession(device, Param(input, "COOKIE"));
            switch (type)
            {
                case "SESSION_LOGOUT":
                    _sessions.Remove(sessionCookie);
                    return Ok();
                case "UNREGISTER_DEVICE":
                    device.Registered = false;
                    foreach (var key in _sessions.Where(s => s.Value.Device == device).Select(s => s.Key).ToList())
                        _sessions.Remove(key);
                    return Ok();
                case "CONFIRM_LEGAL_NOTICE":
                    device.LegalNoticeConfirmed = true;
                    return Ok();
                case "GET_CUSTOMER_DATA":
                    return new object[] { "CUSTOMER_DATA_XML", Reply(type, new XElement("POIZVEDBA_KOMITENTA", komitent), customer.Element("OSEBNI_STECAJ_SEZNAM")) };
                case "GET_BANK_LIST":
                    return new object[] { "BANK_LIST_XML", Xml(new XElement("root", Banks().Select(b => new XElement("BANKA", b.Element("SIFRA"), b.Element("OPIS"))))) };
                case "GET_PRODUCT_LIST":
                    var bank = Banks().FirstOrDefault(b => (string)b.Element("SIFRA") == Param(input, "BANK_CODE"))
                        ?? throw Error(MobileErrorCode.NotFound, "Banka ne obstaja.");
                    return new object[] { "PRODUCT_LIST_XML", Reply(type, new XElement("POIZVEDBA_KOMITENTA", bank.Elements("POSEL"))) };
                case "GET_REQUEST_LIST":
                    return new object[] { "REQUEST_LIST_XML", Reply(type, _data.Element("POIZVEDBA_KOMITENTA")) };
                case "GET_VIEW_LIST":
                    var inViewPeriod = Period(input);
                    var views = _data.Element("Views").Elements("POIZVEDBA").Where(v => inViewPeriod(ParseDate((string)v.Element("DATUM_POIZVEDBE"))));
                    return new object[] { "VIEW_LIST_XML", Xml(new XElement("root", views)) };
                case "GET_PAYMENT_LIST":
                    var inPaymentPeriod = Period(input);
                    var payments = Table("PLACILO", "DATUM", typeof(DateTime), "ZNESEK", typeof(decimal), "OPIS", typeof(string));
                    foreach (var p in _data.Element("Payments").Elements("PLACILO").Where(p => inPaymentPeriod(ParseDate((string)p.Element("DATUM")))))
                        payments.Rows.Add(ParseDate((string)p.Element("DATUM")), (decimal)p.Element("ZNESEK"), (string)p.Element("OPIS"));
                    return new object[] { "PAYMENT_LIST", Xml(payments) };
                case "GET_COMPLAINT_LIST":
                    var inComplaintPeriod = Period(input);
                    var complaints = Table("ZAHTEVEK", "ID_KOM_REKLAMACIJA", typeof(int), "STEVILKA_ZAHTEVKA_PRIKAZ", typeof(string), "DATUM", typeof(DateTime),
                        "CLANICA", typeof(string), "ID_POSEL", typeof(int), "TIP_NAPAKE", typeof(int), "OPIS", typeof(string));
                    foreach (var c in _complaints.Where(c => inComplaintPeriod(ParseDate(c["DATUM"]))))
                        complaints.Rows.Add(int.Parse(c["ID_KOM_REKLAMACIJA"]), c["STEVILKA_ZAHTEVKA_PRIKAZ"], ParseDate(c["DATUM"]),
                            c["CLANICA"], int.Parse(c["ID_POSEL"]), int.Parse(c["TIP_NAPAKE"]), c["OPIS"]);
                    return new object[] { "COMPLAINT_LIST", Xml(complaints) };
                case "GET_COMPLAINT_NEW":
                    string number = Guid.NewGuid().ToString("N");
                    _openComplaints[number] = $"{DateTime.Today.Year}-{++_complaintNo:D5}";
                    return new object[] { "STEVILKA_ZAHTEVKA", number, "STEVILKA_ZAHTEVKA_PRIKAZ", _openComplaints[number],
                        "CLANICA_POSEL_XML", Xml(new XElement("root", _data.Element("Members").Elements("CLANICA"))) };
                case "ADD_COMPLAINT":
                    string requestNumber = Param(input, "STEVILKA_ZAHTEVKA");
                    if (!_openComplaints.TryGetValue(requestNumber, out var display))
                        throw Error(MobileErrorCode.NotFound, "Zahtevek s to številko ne obstaja ali je že oddan.");
                    _openComplaints.Remove(requestNumber);
                    var complaint = input.Where(p => p.Key != "COOKIE").ToDictionary(p => p.Key, p => p.Value);
                    complaint["ID_KOM_REKLAMACIJA"] = (_complaints.Count + 1).ToString();
                    complaint["STEVILKA_ZAHTEVKA_PRIKAZ"] = display;
                    complaint["DATUM"] = Now();
                    _complaints.Add(complaint);
                    return Ok();
                case "GET_COMPLAINT_PDF":
                    var filed = _complaints.FirstOrDefault(c => c["ID_KOM_REKLAMACIJA"] == Param(input, "ID_KOM_REKLAMACIJA"))
                        ?? throw Error(MobileErrorCode.NotFound, "Zahtevek ne obstaja.");
                    return new object[] { "PDF", Convert.ToBase64String(Pdf.Make(new[] {
                        "Zahtevek za popravek podatkov st. " + filed["STEVILKA_ZAHTEVKA_PRIKAZ"],
                        "Datum: " + ParseDate(filed["DATUM"]).ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture),
                        $"Vlagatelj: {filed["IME"]} {filed["PRIIMEK"]}",
                        "Clanica: " + filed["CLANICA"], "Posel: " + filed["ID_POSEL"],
                        "Tip napake: " + filed["TIP_NAPAKE"], "Opis: " + filed["OPIS"], "E-posta: " + filed["EMAIL"] })) };
                case "IS_ANNUAL_PAYMENT":
                    return new object[] { "ANNUAL_PAYMENT", AnnualPaymentPaid ? "true" : "false" };
                case "GET_GARDERIO_DATA_PDF":
                    if (!AnnualPaymentPaid)
                        throw Error(MobileErrorCode.CustomErrorToUser, "Za prenos PDF datoteke morate imeti poravnano letno plačilo.");
                    var lines = new List<string> {
                        "Podatki v sistemu Garderio",
                        $"{(string)komitent.Element("IME")} {(string)komitent.Element("PRIIMEK")}, davcna st. {(string)komitent.Element("DAVCNA_STEVILKA")}",
                        $"{(string)komitent.Element("ULICA")} {(string)komitent.Element("HISNA_STEVILKA")}, {(string)komitent.Element("POSTNA_STEVILKA")} {(string)komitent.Element("KRAJ_POSTE")}" };
                    foreach (var b in Banks())
                    {
                        lines.Add((string)b.Element("OPIS"));
                        lines.AddRange(b.Elements("POSEL").Select(p => $"  {(string)p.Element("VRSTA_POSLA_OPIS")} {(string)p.Element("OZNAKA_POSLA")}"));
                    }
                    return new object[] { "FILE_DATA_B64", Convert.ToBase64String(Pdf.Make(lines)) };
                case "GET_FILE":
                    var file = _data.Element("Files").Elements("File").FirstOrDefault(f => (string)f.Attribute("name") == Param(input, "FILE_NAME"))
                        ?? throw Error(MobileErrorCode.NotFound, "Datoteka ne obstaja.");
                    return new object[] { "FILE_TYPE", (string)file.Attribute("type"), "FILE_NAME", (string)file.Attribute("fileName"), "FILE_DATA_B64", file.Value.Trim() };
                default:
                    throw Error(MobileErrorCode.InvalidRequestType, "Neznana vrsta zahteve.");
            }
        }

        /// <summary>
        /// Preveri piškotek seje te naprave in podaljša sejo.
        /// </summary>
        private string CheckSession(Device device, string cookie)
        {
            if (cookie.Length == 0)
                throw Error(MobileErrorCode.SessionCookieMissing, "Seja ni vzpostavljena. Prosimo, prijavite se.");
            if (!_sessions.TryGetValue(cookie, out var session) || session.Device != device || DateTime.Now - session.LastUsed > SessionIdle)
            {
                if (session.Device == device)
                    _sessions.Remove(cookie);
                throw Error(MobileErrorCode.SessionCookieExpired, "Seja je potekla. Prosimo, prijavite se ponovno.");
            }
            _sessions[cookie] = (device, DateTime.Now);
            return cookie;
        }

        /// <summary>
        /// Obdobje DATE_FROM..DATE_TO po dnevih; DATE_FROM mora biti vsaj 01.01.2000, DATE_TO ne pred njim.
        /// </summary>
        private static Func<DateTime, bool> Period(Dictionary<string, string> input)
        {
            DateTime from = ParseDateOrMin(Param(input, "DATE_FROM")), to = ParseDateOrMin(Param(input, "DATE_TO"));
            if (from < MinDate)
                throw Error(MobileErrorCode.DateFromInvalid, "Datum od mora biti vsaj 01.01.2000.");
            if (to < from)
                throw Error(MobileErrorCode.DateToInvalid, "Datum do ne sme biti pred datumom od.");
            return date => date.Date >= from.Date && date.Date <= to.Date;
        }

        private static DateTime ParseDateOrMin(string text)
        {
            try
            {
                return ParseDate(text);
            }
            catch (FormatException)
            {
                return DateTime.MinValue;
            }
        }

        private IEnumerable<XElement> Banks() => _data.Element("Banks").Elements("BANKA");

        /// <summary>
        /// Odgovor z glavo in telesom (Response/Header/Body), kot ga berejo modeli aplikacije.
        /// </summary>
        private string Reply(string type, params object[] body)
        {
            return Xml(new XElement("Response",
                new XElement("Header", new XElement("ResponseType", type), new XElement("TimeStamp", Now()), new XElement("ID_POIZVEDBA", ++_inquiryId)),
                new XElement("Body", body)));
        }

        private static string Xml(XElement element) => element.ToString(SaveOptions.DisableFormatting);

        private static DataTable Table(string name, params object[] columns)
        {
            var table = new DataTable(name);
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            return table;
        }

        /// <summary>
        /// DataTable s shemo, kot ga prebere DataTableSerializer.DeSerializeXMLToDataTable.
        /// </summary>
        private static string Xml(DataTable table)
        {
            using (var writer = new StringWriter())
            {
                table.WriteXml(writer, XmlWriteMode.WriteSchema);
                return writer.ToString();
            }
        }
    }
}
