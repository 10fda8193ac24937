using System.Data;
using System.IO;

namespace Fenrobex.Garderio.MobileAPI.Utils.Helpers
{
    public class DataTableSerializer
    {
        /// <summary>
        /// Prebere DataTable, ki ga je strežnik zapisal z DataTable.WriteXml(.., XmlWriteMode.WriteSchema).
        /// Prazen niz vrne prazno tabelo.
        /// </summary>
        public static DataTable DeSerializeXMLToDataTable(string sXML)
        {
            DataTable dataTable = new DataTable();

            if (string.IsNullOrEmpty(sXML))
            {
                return dataTable;
            }

            using (StringReader reader = new StringReader(sXML))
            {
                dataTable.ReadXml(reader);
            }

            return dataTable;
        }
    }
}
