/*
 * XML models for a login reply and for members with their products. LoginResponse reads an
 * OutputParameters element with every value as a string, the last-access date included. Member
 * holds a code, a description and a list of POSEL products, and both Member and Product derive
 * display text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models
{
    [XmlRootAttribute(ElementName = "OutputParameters")]
    public class LoginResponse : BaseModel
    {
        [XmlElementAttribute(ElementName = "STATUS")]
        public string STATUS { get; set; }
        /// <summary>
        /// UserProfileData.Cookie reads this value and passes it to later mobile API calls.
        /// </summary>
        [XmlElementAttribute(ElementName = "COOKIE")]
        public string COOKIE { get; set; }
        [XmlElementAttribute(ElementName = "DAVCNA_STEVILKA")]
        public string DAVCNA_STEVILKA { get; set; }
        [XmlElementAttribute(ElementName = "NAZIV")]
        public string NAZIV { get; set; }
        [XmlElementAttribute(ElementName = "ZADNJI_DOSTOP_VRSTA")]
        public string ZADNJI_DOSTOP_VRSTA { get; set; }
        [XmlElementAttribute(ElementName = "ZADNJI_DOSTOP_DATUM")]
        public string ZADNJI_DOSTOP_DATUM { get; set; }
        [XmlElementAttribute(ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }
    }

    [XmlRootAttribute(ElementName = "CLANICA")]
    public class Member : BaseModel
    {
        [XmlElementAttribute(ElementName = "SIFRA")]
        public string Code { get; set; }
        [XmlElementAttribute(ElementName = "CLANICA_OPIS")]
        public string Description { get; set; }

        [XmlElementAttribute(ElementName = "POSEL")]
        public List<Product> Products { get; set; }

        /// <summary>
        /// Descriptions over 28 characters are cut to 28, trailing spaces, commas and dots are
        /// trimmed, and "..." is added. For example, "Green River Savings Unions, Main Office"
        /// becomes "Green River Savings Unions...". A null or shorter description is returned
        /// unchanged.
        /// </summary>
        public string DisplayString => this.Description?.Length > 28 ? string.Concat(this.Description.PadRight(28).Substring(0, 28).TrimEnd(" ,.".ToCharArray()), "...") : this.Description;

    }

    [XmlRootAttribute(ElementName = "POSEL")]
    public class Product : BaseModel
    {
        [XmlElementAttribute(ElementName = "ID_POSEL")]
        public int Id { get; set; }
        [XmlElementAttribute(ElementName = "OPIS_KRATKI")]
        public string Description { get; set; }
        [XmlElementAttribute(ElementName = "OZNAKA_POSLA")]
        public string Tag { get; set; }

        /// <summary>
        /// Joins the description and tag with a hyphen; a null Tag gives, for example, "Loan-".
        /// </summary>
        public string DisplayString => this.Description + "-" + this.Tag;
    }
}
