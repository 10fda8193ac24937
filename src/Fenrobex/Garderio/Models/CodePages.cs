/*
 * Holds two fixed lookup lists of id-and-name pairs, one of complaint error types and one of
 * complaint request types, shared by the whole app as static readonly fields.
 */
using System.Collections.Generic;

namespace Fenrobex.Garderio.Models
{
    public static class CodePages
    {
        /// <summary>
        /// Each list opens with an entry of id -1, ahead of ids 1 to 3.
        /// </summary>
        public static readonly List<ComplaintErrorType> ComplaintErrorTypes = new List<ComplaintErrorType>
        {
            new ComplaintErrorType ( -1, "izberi"),
            new ComplaintErrorType ( 1, "nepopolni"),
            new ComplaintErrorType ( 2, "netočni"),
            new ComplaintErrorType ( 3, "neažurni"),
        };

        public static readonly List<ComplaintRequestType> ComplaintRequestTypes = new List<ComplaintRequestType>
        {
            new ComplaintRequestType ( -1, "izberi"),
            new ComplaintRequestType ( 1, "popravi"),
            new ComplaintRequestType ( 2, "dopolni"),
            new ComplaintRequestType ( 3, "izbriše")
        };
    }
}
