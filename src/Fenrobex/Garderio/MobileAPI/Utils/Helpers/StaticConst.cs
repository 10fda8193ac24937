namespace Fenrobex.Garderio.MobileAPI.Utils.Helpers
{
    public static class StaticConst
    {
        /// <summary>
        /// Javna sol za šifriranje zahtev in odgovorov; aplikacija in strežnik morata imeti isto.
        /// </summary>
        public static readonly byte[] SALT_PUBLIC = new byte[] {
            0x47, 0x61, 0x72, 0x64, 0x65, 0x72, 0x69, 0x6F,
            0x2D, 0x4D, 0x41, 0x50, 0x49, 0x2D, 0x31, 0x37 };
    }
}
