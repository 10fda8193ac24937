/*
 * Complaint error entry whose constructor hands its id and name unchanged to CodePageItem.
 */
namespace Fenrobex.Garderio.Models
{
    public class ComplaintErrorType : CodePageItem
    {
        public ComplaintErrorType(int id, string name) : base(id, name) { }
    }
}
