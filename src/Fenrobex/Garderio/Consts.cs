/*
 * Application-wide constants: a minimum date, the application title, a numeric code and two string
 * keys.
 */
using System;

namespace Fenrobex.Garderio
{
    public static class Consts
    {
        /// <summary>
        /// Static readonly rather than const, because a DateTime cannot be a compile-time constant.
        /// </summary>
        public static readonly DateTime DATE_TIME_MINIMUM_VALUE = new DateTime(2000, 1, 1);

        public static string ApplicationTitle = "Fenrobex Garderio";
        public const int CREATE_FILE = 1337;

        public const string SaveFileBegin = "SaveFileBegin";
        public const string SaveFileComplete = "SaveFileComplete";
    }
}
