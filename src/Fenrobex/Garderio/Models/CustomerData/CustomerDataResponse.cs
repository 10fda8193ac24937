/*
 * Top-level envelope of the customer data reply. MobileAPIMapper.ToCustomerData keeps only its
 * Body.
 */
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    [XmlRoot(ElementName = "Response")]
    public class CustomerDataResponse
    {
        [XmlElement(ElementName = "Header")]
        public CustomerDataResponseHeader Header { get; set; }

        [XmlElement(ElementName = "Body")]
        public CustomerDataResponseBody Body { get; set; }
    }
}
