/*
 * Holds mobile API connection settings (URL, public and secret key, device and language) and
 * builds them from a separator-delimited string, which may first be Base64-decoded from UTF-8.
 * Create splits the string into attributes and assigns each value by the attribute's first letter.
 * Copy returns a separate instance with the same five values.
 */
using System;
using System.Text;

namespace Fenrobex.Garderio.MobileAPI.Utils
{
    public class MobileAPIInfo
    {
        public string publicKey { get; set; }
        public string secretKey { get; set; }
        public string url { get; set; }
        public string mobileDevice { get; set; }
        public string language { get; set; }

        public MobileAPIInfo Copy()
        {
            return new MobileAPIInfo
            {
                publicKey = this.publicKey,
                secretKey = this.secretKey,
                url = this.url,
                mobileDevice = this.mobileDevice,
                language = this.language,
            };
        }

        public static MobileAPIInfo CreateFromEncodedString(string fromBase64EncodedUTF8String, string mobileDevice = null)
        {
            var data = Convert.FromBase64String(fromBase64EncodedUTF8String);
            return Create(Encoding.UTF8.GetString(data), mobileDevice);
        }

        public static MobileAPIInfo Create(string fromString, string mobileDevice = null, string attrSeparator = ";", string keyValueSeparator = "=")
        {
            // Language is fixed to "SI" here, because no attribute in the input sets it.
            MobileAPIInfo info = new MobileAPIInfo()
            {
                language = "SI",
                mobileDevice = mobileDevice
            };

            // Empty segments are dropped, so "u=a;;p=b;" yields just two attributes.
            var arrAttr = fromString.Split(attrSeparator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach(var attr in arrAttr)
            {
                // The value is everything after the first separator, so "u=x=y" gives "x=y". If
                // there is no separator, IndexOf returns -1, which with the one-character default
                // separator gives index 0 and keeps the whole attribute.
                var value = attr.Substring(attr.IndexOf(keyValueSeparator) + keyValueSeparator.Length);
                // Only the first character is checked, case-sensitively, so any key starting with
                // u, p or s sets that field, and a later attribute overwrites an earlier one.
                if(attr.StartsWith("u"))
                {
                    info.url = value;
                }
                if (attr.StartsWith("p"))
                {
                    info.publicKey = value;
                }
                if (attr.StartsWith("s"))
                {
                    info.secretKey = value;
                }
            }

            return info;
        }

        public override string ToString()
        {
            return string.Format("url: {0} | pk: {1} | sk: {2} | dev: {3} | lang: {4}",url, publicKey, secretKey, mobileDevice, language);
        }
    }
}
