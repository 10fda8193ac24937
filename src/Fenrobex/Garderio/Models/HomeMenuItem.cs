/*
 * Menu entry pairing a MenuItemType id with its displayed title.
 */
using Fenrobex.Garderio.Enums;

namespace Fenrobex.Garderio.Models
{
    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }

        public string Title { get; set; }
    }
}
