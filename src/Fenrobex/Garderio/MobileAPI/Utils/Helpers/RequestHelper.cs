using System;
using System.Globalization;
using System.Xml;

namespace Fenrobex.Garderio.MobileAPI.Utils.Helpers
{
    public class RequestHelper
    {
        /// <summary>
        /// Ustvari XML zahteve: &lt;Request&gt;&lt;RequestType&gt;..&lt;/RequestType&gt;&lt;InputParameters&gt;..&lt;/InputParameters&gt;&lt;/Request&gt;.
        /// </summary>
        /// <param name="sRequestType">Vrsta zahteve, npr. GET_API_VERSION.</param>
        /// <param name="sParameters">Že pripravljeni vhodni parametri (XML), lahko prazen niz.</param>
        public static string MakeRequest(string sRequestType, string sParameters)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("Request");
            xmlDoc.AppendChild(root);

            XmlElement requestType = xmlDoc.CreateElement("RequestType");
            requestType.InnerText = sRequestType;
            root.AppendChild(requestType);

            XmlElement inputParameters = xmlDoc.CreateElement("InputParameters");
            inputParameters.InnerXml = sParameters ?? "";
            root.AppendChild(inputParameters);

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Ustvari XML zahteve z vhodnimi parametri; imena in vrednosti se ujemajo po indeksu.
        /// </summary>
        public static string MakeRequest(string sRequestType, string[] saParameterNames, object[] args)
        {
            if (saParameterNames.Length != args.Length)
            {
                throw new Exception("Število parametrov se ne ujema.");
            }

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("InputParameters");
            xmlDoc.AppendChild(root);

            for (int i = 0; i < saParameterNames.Length; i++)
            {
                XmlElement parameter = xmlDoc.CreateElement(saParameterNames[i]);
                parameter.InnerText = ToText(args[i]);
                root.AppendChild(parameter);
            }

            return MakeRequest(sRequestType, root.InnerXml);
        }

        /// <summary>
        /// Datumi v obliki xs:dateTime brez časovnega pasu, števila neodvisno od kulture, null kot prazen niz.
        /// </summary>
        private static string ToText(object value)
        {
            if (value == null)
            {
                return "";
            }

            if (value is DateTime dt)
            {
                return XmlConvert.ToString(dt, XmlDateTimeSerializationMode.Unspecified);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
