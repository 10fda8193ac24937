/*
 * Customer record inside the KOMITENT element. Its properties map one to one onto XML elements.
 */
using System;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    [XmlRoot(ElementName = "KOMITENT")]
    public class CustomerData
    {
        #region Public Properties

        [XmlElement(ElementName = "OPOMBA_OPIS")]
        public string RemarkDescription { get; set; }

        [XmlElement(ElementName = "DAVCNA_STEVILKA")]
        public string TaxNumber { get; set; }

        /// <summary>
        /// Status is an int, so non-numeric text in STATUS_KOMITENTA fails deserialization of the
        /// whole response.
        /// </summary>
        [XmlElement(ElementName = "STATUS_KOMITENTA")]
        public int Status { get; set; }

        [XmlElement(ElementName = "IME")]
        public string Name { get; set; }

        [XmlElement(ElementName = "PREJSNJE_IME")]
        public string PreviousName { get; set; }

        [XmlElement(ElementName = "PRIIMEK")]
        public string Surname { get; set; }

        [XmlElement(ElementName = "PREJSNJI_PRIIMEK")]
        public string PreviousSurname { get; set; }

        [XmlElement(ElementName = "NASLAVLJANJE")]
        public string Addressing { get; set; }

        [XmlElement(ElementName = "TITULA")]
        public string Titula { get; set; }

        [XmlElement(ElementName = "HISNA_STEVILKA")]
        public string HouseNumber { get; set; }

        [XmlElement(ElementName = "ULICA")]
        public string Street { get; set; }

        [XmlElement(ElementName = "POSTNA_STEVILKA")]
        public string PostCode { get; set; }

        [XmlElement(ElementName = "NASELJE")]
        public string Settlement { get; set; }

        /// <summary>
        /// BirthDate and DateSignGarderio are non-nullable. If their elements are absent, the
        /// values remain default(DateTime), that is DateTime.MinValue, instead of null.
        /// </summary>
        [XmlElement(ElementName = "DATUM_ROJSTVA")]
        public DateTime BirthDate { get; set; }

        [XmlElement(ElementName = "KRAJ_ROJSTVA")]
        public string BirthCity { get; set; }

        /// <summary>
        /// CLANICA holds the code and CLANICA_OPIS holds its text. ZAPOSLITEV and ZAPOSLITEV_OPIS
        /// follow the same code-and-description pattern.
        /// </summary>
        [XmlElement(ElementName = "CLANICA")]
        public string MemberCode { get; set; }

        [XmlElement(ElementName = "CLANICA_OPIS")]
        public string MemberDescription { get; set; }

        [XmlElement(ElementName = "DRZAVA")]
        public string Country { get; set; }

        [XmlElement(ElementName = "KRAJ_POSTE")]
        public string PostName { get; set; }

        /// <summary>
        /// The _ZAC elements form a second address, separate from the address fields above, and
        /// each is kept as plain text.
        /// </summary>
        [XmlElement(ElementName = "POSTNA_STEVILKA_ZAC")]
        public string PostCodeTemp { get; set; }

        [XmlElement(ElementName = "KRAJ_POSTE_ZAC")]
        public string PostCityTemp { get; set; }

        [XmlElement(ElementName = "NASELJE_ZAC")]
        public string SettlementTemp { get; set; }

        [XmlElement(ElementName = "ULICA_ZAC")]
        public string StreetTemp { get; set; }

        [XmlElement(ElementName = "HISNA_STEVILKA_ZAC")]
        public string HouseNumberTemp { get; set; }

        [XmlElement(ElementName = "ZAPOSLITEV")]
        public string Employment { get; set; }

        [XmlElement(ElementName = "ZAPOSLITEV_OPIS")]
        public string EmploymentDescription { get; set; }

        [XmlElement(ElementName = "DATUM_PODPISA_GARDERIO")]
        public DateTime DateSignGarderio { get; set; }

        #endregion
    }
}
