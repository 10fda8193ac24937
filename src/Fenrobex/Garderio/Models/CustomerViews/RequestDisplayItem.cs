/*
 * Maps a query-history reply to objects through XmlSerializer and turns single POIZVEDBA records
 * into display rows. RequestListResponse holds Header and Body. Body holds POIZVEDBA_KOMITENTA,
 * which groups records under four sibling wrappers, each a list of POIZVEDBA.
 * RequestDisplayItem.Create copies descriptive fields from one record, so a caller builds rows
 * from whichever wrappers it reads. Every field stays a string except DATUM_POIZVEDBE, which
 * becomes a DateTime.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models.CustomerViews
{
    /// <summary>
    /// User is filled from the CLANICA_OPIS description, not from the UPORABNIK fields.
    /// </summary>
    public class RequestDisplayItem : BaseModel
    {

        public string User { get; set; }
        public string Reason { get; set; }
        public string Type { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Copies CLANICA_OPIS, DATUM_POIZVEDBE, VZROK_POIZVEDBE_OPIS and VRSTA_POIZVEDBE_OPIS and
        /// drops every other field, ids included. A null request throws NullReferenceException.
        /// </summary>
        public static RequestDisplayItem Create(POIZVEDBA request)
        {
            return new RequestDisplayItem
            {
                User = request.CLANICA_OPIS,
                Date = request.DATUM_POIZVEDBE,
                Reason = request.VZROK_POIZVEDBE_OPIS,
                Type = request.VRSTA_POIZVEDBE_OPIS
            };
        }
    }

    /// <summary>
    /// Keeps TimeStamp and ID_POIZVEDBA as raw strings with no parsing.
    /// </summary>
    [XmlRootAttribute(ElementName = "Header")]
    public class Header
    {
        [XmlElementAttribute(ElementName = "ResponseType")]
        public string ResponseType { get; set; }
        [XmlElementAttribute(ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }
        [XmlElementAttribute(ElementName = "ID_POIZVEDBA")]
        public string ID_POIZVEDBA { get; set; }
    }

    /// <summary>
    /// DATUM_POIZVEDBE is a non-nullable DateTime, so a missing element yields DateTime.MinValue
    /// and an empty one makes deserialization fail. Every id, ID_SESSION included, remains a
    /// string.
    /// </summary>
    [XmlRootAttribute(ElementName = "POIZVEDBA")]
    public class POIZVEDBA
    {
        [XmlElementAttribute(ElementName = "ID_POIZVEDBA")]
        public string ID_POIZVEDBA { get; set; }
        [XmlElementAttribute(ElementName = "ID_KOMITENT")]
        public string ID_KOMITENT { get; set; }
        [XmlElementAttribute(ElementName = "DAVCNA_STEVILKA")]
        public string DAVCNA_STEVILKA { get; set; }
        [XmlElementAttribute(ElementName = "ID_UPORABNIK")]
        public string ID_UPORABNIK { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_AKTIVNOSTI")]
        public string VRSTA_AKTIVNOSTI { get; set; }
        [XmlElementAttribute(ElementName = "NAMEN_POIZVEDBE")]
        public string NAMEN_POIZVEDBE { get; set; }
        [XmlElementAttribute(ElementName = "PODNAMEN_POIZVEDBE_OPIS")]
        public string PODNAMEN_POIZVEDBE_OPIS { get; set; }
        [XmlElementAttribute(ElementName = "DATUM_POIZVEDBE")]
        public DateTime DATUM_POIZVEDBE { get; set; }
        [XmlElementAttribute(ElementName = "UPORABNIK_SIFRA")]
        public string UPORABNIK_SIFRA { get; set; }
        [XmlElementAttribute(ElementName = "UPORABNIK_OPIS")]
        public string UPORABNIK_OPIS { get; set; }
        [XmlElementAttribute(ElementName = "CLANICA_SIFRA")]
        public string CLANICA_SIFRA { get; set; }
        [XmlElementAttribute(ElementName = "CLANICA_OPIS")]
        public string CLANICA_OPIS { get; set; }
        [XmlElementAttribute(ElementName = "NAMEN_POIZVEDBE_OPIS")]
        public string NAMEN_POIZVEDBE_OPIS { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_POSLA_SKUPINA")]
        public string VRSTA_POSLA_SKUPINA { get; set; }
        [XmlElementAttribute(ElementName = "ID_POIZVEDBA_DOMEU")]
        public string ID_POIZVEDBA_DOMEU { get; set; }
        [XmlElementAttribute(ElementName = "ID_SESSION")]
        public string ID_SESSION { get; set; }
        [XmlElementAttribute(ElementName = "VZROK_POIZVEDBE_OPIS")]
        public string VZROK_POIZVEDBE_OPIS { get; set; }
        [XmlElementAttribute(ElementName = "VRSTA_POIZVEDBE_OPIS")]
        public string VRSTA_POIZVEDBE_OPIS { get; set; }
    }

    /// <summary>
    /// This wrapper and the three that follow share one shape, a list of POIZVEDBA, and differ only
    /// by element name.
    /// </summary>
    [XmlRootAttribute(ElementName = "POIZVEDBE_CLANIC")]
    public class POIZVEDBE_CLANIC
    {
        [XmlElementAttribute(ElementName = "POIZVEDBA")]
        public List<POIZVEDBA> POIZVEDBA { get; set; }
    }

    [XmlRootAttribute(ElementName = "POIZVEDBE_DDK")]
    public class POIZVEDBE_DDK
    {
        [XmlElementAttribute(ElementName = "POIZVEDBA")]
        public List<POIZVEDBA> POIZVEDBA { get; set; }
    }

    [XmlRootAttribute(ElementName = "POIZVEDBE_FENROBEX_GARDERIO")]
    public class POIZVEDBE_FENROBEX_GARDERIO
    {
        [XmlElementAttribute(ElementName = "POIZVEDBA")]
        public List<POIZVEDBA> POIZVEDBA { get; set; }
    }

    [XmlRootAttribute(ElementName = "POIZVEDBE_ZAKONSKI_UPRAVICENEC")]
    public class POIZVEDBE_ZAKONSKI_UPRAVICENEC
    {
        [XmlElementAttribute(ElementName = "POIZVEDBA")]
        public List<POIZVEDBA> POIZVEDBA { get; set; }
    }

    /// <summary>
    /// A group missing from the XML leaves its property null, so readers must check each one before
    /// use.
    /// </summary>
    [XmlRootAttribute(ElementName = "POIZVEDBA_KOMITENTA")]
    public class POIZVEDBA_KOMITENTA
    {
        [XmlElementAttribute(ElementName = "POIZVEDBE_CLANIC")]
        public POIZVEDBE_CLANIC POIZVEDBE_CLANIC { get; set; }
        [XmlElementAttribute(ElementName = "POIZVEDBE_DDK")]
        public POIZVEDBE_DDK POIZVEDBE_DDK { get; set; }
        [XmlElementAttribute(ElementName = "POIZVEDBE_FENROBEX_GARDERIO")]
        public POIZVEDBE_FENROBEX_GARDERIO POIZVEDBE_FENROBEX_GARDERIO { get; set; }
        [XmlElementAttribute(ElementName = "POIZVEDBE_ZAKONSKI_UPRAVICENEC")]
        public POIZVEDBE_ZAKONSKI_UPRAVICENEC POIZVEDBE_ZAKONSKI_UPRAVICENEC { get; set; }
    }

    [XmlRootAttribute(ElementName = "Body")]
    public class Body
    {
        [XmlElementAttribute(ElementName = "POIZVEDBA_KOMITENTA")]
        public POIZVEDBA_KOMITENTA POIZVEDBA_KOMITENTA { get; set; }
    }

    [XmlRootAttribute(ElementName = "Response")]
    public class RequestListResponse
    {
        [XmlElementAttribute(ElementName = "Header")]
        public Header Header { get; set; }
        [XmlElementAttribute(ElementName = "Body")]
        public Body Body { get; set; }
    }

}
