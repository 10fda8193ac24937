/*
 * Root of the client data views XML: a "root" element that holds the view records.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.ClientDataViews
{
    [XmlRoot(ElementName = "root")]
    public class ClientDataViewsResponse
    {
        /// <summary>
        /// XmlElement on a list means the POIZVEDBA elements repeat directly under root, with no
        /// wrapper element.
        /// </summary>
        [XmlElement(ElementName = "POIZVEDBA")]
        public List<POIZVEDBA> POIZVEDBA { get; set; }
    }
}
