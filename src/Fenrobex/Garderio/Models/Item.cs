/*
 * Plain item with a string id, text and description.
 */
namespace Fenrobex.Garderio.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
}
