namespace Fenrobex.Garderio.Enums
{
    /// <summary>
    /// Level of a row in the lender, product and event tree.
    /// </summary>
    public enum ClientProductListItemType
    {
        Bank,
        Product,
        Event
    }
}
