/*
 * Deserialization target for the list of bankruptcy proceedings in the customer data body.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    [XmlRoot(ElementName = "OSEBNI_STECAJ_SEZNAM")]
    public class CustomerBankruptcies
    {
        /// <summary>
        /// Each repeated OSEBNI_STECAJ element becomes one list entry. The list stays null when the
        /// element is absent.
        /// </summary>
        [XmlElement(ElementName = "OSEBNI_STECAJ")]
        public List<CustomerBankruptcy> List { get; set; }
    }
}
