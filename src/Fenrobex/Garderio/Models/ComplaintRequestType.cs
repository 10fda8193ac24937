/*
 * Complaint request entry built the same way, passing id and name to CodePageItem.
 */
namespace Fenrobex.Garderio.Models
{
    public class ComplaintRequestType: CodePageItem
    {
        public ComplaintRequestType(int id, string name) : base(id, name) { }
    }
}
