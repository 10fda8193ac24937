/*
 * One client data view record as it is read from XML. ClientDataView.Create maps it into the app's
 * view model.
 */
using System;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.ClientDataViews
{
    [XmlRoot(ElementName = "POIZVEDBA")]
    public class POIZVEDBA
    {
        #region Public Properties

        [XmlElement(ElementName = "SESSION_ID")]
        public int SESSION_ID { get; set; }

        [XmlElement(ElementName = "DATUM_POIZVEDBE")]
        public DateTime DATUM_POIZVEDBE { get; set; }

        [XmlElement(ElementName = "VRSTA_VPOGLEDA")]
        public string VRSTA_VPOGLEDA { get; set; }

        [XmlElement(ElementName = "VRSTA_AKTIVNOSTI")]
        public string VRSTA_AKTIVNOSTI { get; set; }

        #endregion
    }
}
