/*
 * Body of the customer data reply, holding the customer record and the bankruptcy list.
 */
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    [XmlRoot(ElementName = "Body")]
    public class CustomerDataResponseBody
    {
        [XmlElement(ElementName = "POIZVEDBA_KOMITENTA")]
        public CustomerInquiryData CustomerInquiry { get; set; }

        /// <summary>
        /// This element is optional, so the property remains null when the customer has no
        /// bankruptcy list.
        /// </summary>
        [XmlElement(ElementName = "OSEBNI_STECAJ_SEZNAM")]
        public CustomerBankruptcies CustomerBankruptcies { get; set; }
    }
}
