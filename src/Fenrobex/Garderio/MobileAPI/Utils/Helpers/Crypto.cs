using System.Security.Cryptography;
using System.Text;

namespace Fenrobex.Garderio.MobileAPI.Utils.Helpers
{
    /// <summary>
    /// Šifriranje zahtev, odgovorov in nastavitev. Ključ in IV izpeljemo iz gesla in soli, zato
    /// mora dešifriranje uporabiti isto geslo in isto sol.
    /// </summary>
    public static class Crypto
    {
        public static byte[] RijndaelEncrypt(byte[] data, string password, byte[] salt)
        {
            using (var rijndael = CreateRijndael(password, salt))
            using (var encryptor = rijndael.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Napačno geslo da napačen ključ; odstranjevanje polnila (PKCS7) takrat vrže
        /// CryptographicException.
        /// </summary>
        public static byte[] RijndaelDecrypt(byte[] data, string password, byte[] salt)
        {
            using (var rijndael = CreateRijndael(password, salt))
            using (var decryptor = rijndael.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static byte[] String2ByteArray(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        public static string ByteArray2String(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// SHA-256 UTF-8 bajtov besedila kot šestnajstiški niz (64 znakov, male črke).
        /// </summary>
        public static string ToSHA256(string text)
        {
            using (var sha = SHA256.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in sha.ComputeHash(String2ByteArray(text)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        private static Rijndael CreateRijndael(string password, byte[] salt)
        {
            // 256-bitni ključ in 128-bitni IV iz istega toka izpeljanih bajtov
            using (var derive = new Rfc2898DeriveBytes(password, salt, 1000))
            {
                var rijndael = Rijndael.Create();
                rijndael.BlockSize = 128;
                rijndael.Mode = CipherMode.CBC;
                rijndael.Padding = PaddingMode.PKCS7;
                rijndael.Key = derive.GetBytes(32);
                rijndael.IV = derive.GetBytes(16);
                return rijndael;
            }
        }
    }
}
