/*
 * Holds one view record with a session id, date, view type and activity. It is filled through the
 * four-value constructor or by Create, which copies the same four fields from a parsed POIZVEDBA
 * record.
 */
using Fenrobex.Garderio.Models.ClientDataViews;
using System;

namespace Fenrobex.Garderio.Models
{
    public class ClientDataView : BaseModel
    {
        public ClientDataView()
        {
        }

        public ClientDataView(int session, DateTime date, string type, string activity)
        {
            SessionId = session;
            ViewDate = date;
            ViewType = type;
            Activity = activity;
        }


        public int SessionId { get; set; }
        public DateTime ViewDate { get; set; }
        public string ViewType { get; set; }
        public string Activity { get; set; }

        /// <summary>
        /// Reads four fields of the given record into a new instance; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static ClientDataView Create(POIZVEDBA poizvedba)
        {
            return new ClientDataView
            {
                Activity = poizvedba.VRSTA_AKTIVNOSTI,
                ViewDate = poizvedba.DATUM_POIZVEDBE,
                SessionId = poizvedba.SESSION_ID,
                ViewType = poizvedba.VRSTA_VPOGLEDA
            };
        }

    }
}
