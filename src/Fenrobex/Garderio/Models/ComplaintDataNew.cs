/*
 * Root of a complaint XML payload: a "root" element whose repeated CLANICA children each become a
 * Member.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenrobex.Garderio.Models
{
    [XmlRootAttribute(ElementName = "root")]
    public class ComplaintDataNew : BaseModel
    {
        [XmlElementAttribute(ElementName = "CLANICA")]
        public List<Member> Members { get; set; }
    }
}
