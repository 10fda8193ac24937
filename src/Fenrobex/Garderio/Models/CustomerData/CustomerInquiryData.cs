/*
 * Wrapper element whose only child is the customer record.
 */
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    [XmlRoot(ElementName = "POIZVEDBA_KOMITENTA")]
    public class CustomerInquiryData
    {
        [XmlElement(ElementName = "KOMITENT")]
        public CustomerData Customer { get; set; }
    }
}
