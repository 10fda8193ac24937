/*
 * Builds an XML string with an OutputParameters root that holds one child element per name, with
 * the matching value's ToString result as its text, for example names {"A","B"} with values 1, "x"
 * giving <OutputParameters><A>1</A><B>x</B></OutputParameters>.
 */
using System;
using System.Xml;

namespace Fenrobex.Garderio.MobileAPI.Utils.Helpers
{

    public class ResponseParameterHelper
    {
        /// <summary>
        /// Ustvari XML z izhodnimi parametri.
        /// </summary>
        /// <param name="saParameterNames">Imena parametrov.</param>
        /// <param name="args">Vrednosti parametrov.</param>
        /// <returns>XML niz z izhodnimi parametri.</returns>
        public static string MakeResponse(string[] saParameterNames, params object[] args)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("OutputParameters");
            xmlDoc.AppendChild(root);

            // Names and values pair by index, so unequal counts, such as two names and three
            // values, throw before any child is added.
            if (saParameterNames.Length != args.Length)
            {
                throw new Exception("Število parametrov se ne ujema.");
            }

            for (int i = 0; i < saParameterNames.Length; i++)
            {
                // Each name becomes an element name, so a name that is not a valid XML name makes
                // CreateElement throw.
                XmlElement parameter = xmlDoc.CreateElement(saParameterNames[i]);
                parameter.InnerText = args[i].ToString();
                root.AppendChild(parameter);
            }

            return xmlDoc.OuterXml;
        }
    }
}
