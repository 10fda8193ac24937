/*
 * Holds a file's type, name and raw bytes as public fields.
 */
using System;

namespace Fenrobex.Garderio.MobileAPI.Utils
{
    public class FileData
    {
        public string file_type;
        public string file_name;
        public Byte[] file_data;
    }
}
