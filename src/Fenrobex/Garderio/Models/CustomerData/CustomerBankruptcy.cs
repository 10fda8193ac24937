/*
 * One insolvency proceeding read from XML. It also has display-only properties that turn the type
 * code and the dates into Slovenian text.
 */
using System;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    [XmlRoot(ElementName = "OSEBNI_STECAJ")]
    public class CustomerBankruptcy
    {
        [XmlElement(ElementName = "TIP_POSTOPKA")]
        public string Type { get; set; }

        /// <summary>
        /// Get-only properties are ignored by XmlSerializer, so this text is computed each time it
        /// is read and never round-trips through XML.
        /// </summary>
        public string TypeDescription
        {
            get
            {
                // Only the two-character codes "01" to "05" match. Any other value, such as "1" or
                // null, yields null.
                switch (Type)
                {
                    case "01":
                        return "postopek prisilne poravnave";
                    case "02":
                        return "stečajni postopek nad pravno osebo";
                    case "03":
                        return "postopek osebnega stečaja";
                    case "04":
                        return "postopek stečaja zapuščine";
                    case "05":
                        return "postopek prisilne likvidacije";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The dates are nullable, so an absent element leaves null and the matching date in
        /// DateDescription shows " /".
        /// </summary>
        [XmlElement(ElementName = "DATUM_ZACETEK_POSTOPKA")]
        public DateTime? DateStart { get; set; }

        [XmlElement(ElementName = "DATUM_KONEC_POSTOPKA")]
        public DateTime? DateEnd { get; set; }

        public string DateDescription
        {
            // Example: 01.03.2020 and 15.09.2021 give "začetek postopka: 01. 03. 2020 > konec
            // postopka: 15. 09. 2021"; a missing date reads " /".
            get =>
                $"začetek postopka: {(DateStart.HasValue ? DateStart.Value.ToString("dd. MM. yyyy") : " /")}" +
                " > " +
                $"konec postopka: {(DateEnd.HasValue ? DateEnd.Value.ToString("dd. MM. yyyy") : " /")}";
        }
    }
}
