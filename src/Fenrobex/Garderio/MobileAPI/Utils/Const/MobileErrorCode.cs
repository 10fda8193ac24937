namespace Fenrobex.Garderio.MobileAPI.Utils.Const
{
	/// <summary>
	/// Values mirror the ErrorNumber the server sends in /Response/Error, so existing numbers must
	/// not be changed.
	/// </summary>
	public class MobileErrorCode
	{
		/// <summary>
		/// -1 is also what ResponseValue.GetErrorMessage returns when a response carries no error
		/// number.
		/// </summary>
		public const int Unknown = -1;                  // netko je nekaj slabo programiral - not our fault
		public const int OK = 0;                        // ni napake

		public const int InvalidRequestType = 1;         // napačen HTTP request type GET/POST
		public const int PublicKeyInvalid = 2;          // javni ključ je vsebinsko invalidan
		public const int PublicKeyDoesNotExists = 3;    // javni ključ v bazi NE obstaja
        public const int SessionExpired = 4;            // seja potekla
        public const int PasswordInvalid = 5;           // prazno uporabniško geslo 
		public const int ActivationCodeMissing = 6;     // koda za aktivacijo manjka
		public const int ActivationCodeOnlyOnceTime = 7;// enkratni aktivacijski ključ
		public const int ActivationCodeInvalid = 8;     // koda za aktivacijo ni pravilna
		public const int ActivationBroken = 9;          // aktivacija je prekinjena
		public const int ActivationRetry = 10;          // ponovni poskus aktivacije
		public const int ActivationWaiting = 11;        // status acitacije je zagoten; čakamo na nadaljne instrukcije
		public const int MobileDeviceMissing = 12;      // opis mobilne naprave ne obstaja
		public const int MobileDeviceDifferent = 13;    // opis mobilne naprave se ne ujema
		public const int GsmNumberMissing = 14;         // številka GSM signala manjka
		public const int Expired = 15;                  // član mobilne banke je iztekel
		public const int PINInvalid = 16;               // PIN ni pravilno obliko
		public const int PINOldInvalid = 17;            // PIN ni pravilne oblike
		public const int PINWrong = 18;                 // PIN se ne ujema
		public const int SessionCookieMissing = 19;     // piškotek je manjkal
		public const int SessionCookieExpired = 20;     // seja je potekla
		public const int DateFromInvalid = 21;          // datum od je invalid, mora biti vsaj 01.01.2000
		public const int DateToInvalid = 22;            // datum do je invalid
		public const int SystemError = 23;              // sistemska napaka
		public const int CustomErrorToUser = 24;		// vrnimo efektivno napako v <Message>
		public const int AccountLocked = 25;
		public const int NotFound = 26;               // vračamo številko evidenčnji, ki ne obstaja
		/// <summary>
		/// Numbering jumps from 26 to 46; no constant here uses the values in between.
		/// </summary>
		public const int NoKomitentData = 46; //ni najti prejemnika(i)
        /// <summary>
        /// Error numbers grouped for deactivation. readonly only fixes the array reference; its
        /// elements can still be changed at run time.
        /// </summary>
        public static readonly int[] DeactivateErrorList = new int[] {
            MobileErrorCode.PublicKeyDoesNotExists
            ,MobileErrorCode.ActivationBroken
            ,MobileErrorCode.ActivationRetry
            ,MobileErrorCode.MobileDeviceMissing
            ,MobileErrorCode.ActivationCodeOnlyOnceTime
            ,MobileErrorCode.MobileDeviceDifferent
            ,MobileErrorCode.Expired
            ,MobileErrorCode.AccountLocked
        };

        /// <summary>
        /// Session errors grouped for logout; SessionExpired and SessionCookieExpired both appear,
        /// so either code falls in the same group.
        /// </summary>
        public static readonly int[] LogoutErrorList = new int[] {
            MobileErrorCode.SessionExpired
            ,MobileErrorCode.SessionCookieMissing
            ,MobileErrorCode.SessionCookieExpired
        };
    }
}
