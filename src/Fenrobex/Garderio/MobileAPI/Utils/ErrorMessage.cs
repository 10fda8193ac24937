/*
 * Holds one error's number, user text, system text and GUID string, which ExceptionMessage carries
 * and ResponseValue fills from XML.
 */
namespace Fenrobex.Garderio.MobileAPI.Utils
{
    public class ErrorMessage
    {
        public int ErrorNumber
        {
            get; set;
        }

        public string UserMessage
        {
            get; set;
        }

        public string SystemMessage
        {
            get; set;
        }

        public string GUID
        {
            get; set;
        }
    }
}
