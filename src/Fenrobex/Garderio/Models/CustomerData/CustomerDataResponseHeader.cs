/*
 * Metadata header of the customer data reply, read as plain strings.
 */
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerData
{
    [XmlRoot(ElementName = "Header")]
    public class CustomerDataResponseHeader
    {
        #region Public Properties

        [XmlElement(ElementName = "ResponseType")]
        public string ResponseType { get; set; }

        /// <summary>
        /// TimeStamp is kept as text, so its format is never checked while deserializing.
        /// </summary>
        [XmlElement(ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }

        [XmlElement(ElementName = "ID_POIZVEDBA")]
        public string RequestId { get; set; }

        #endregion
    }
}
