/*
 * Pairs an integer id with a name, both given to the constructor.
 */
namespace Fenrobex.Garderio.Models
{
    public class CodePageItem : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public CodePageItem(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }
    }
}
