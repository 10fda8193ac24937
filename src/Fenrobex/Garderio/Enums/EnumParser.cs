/*
 * Converts strings to enum values by name, case-insensitively unless told otherwise. ToEnum
 * swallows any parse failure and returns a fallback value instead.
 */
using System;

namespace Fenrobex.Garderio.Enums
{
    public class EnumParser
    {
        /// <summary>
        /// Any exception from ParseEnum gives defaultValue. This covers a null item, an unknown
        /// name, or a TEnum that is a non-enum struct.
        /// </summary>
        public static TEnum ToEnum<TEnum>(string item, TEnum defaultValue, bool ignorecase) where TEnum : struct
        {
            try
            {
                return ParseEnum<TEnum>(item, ignorecase);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static TEnum ParseEnum<TEnum>(string item, bool ignorecase = true) where TEnum : struct
        {
            // Enum.Parse also accepts numeric strings, so "7" parses even when no member has the
            // value 7.
            return (TEnum)Enum.Parse(typeof(TEnum), item, ignorecase);
        }
    }
}
