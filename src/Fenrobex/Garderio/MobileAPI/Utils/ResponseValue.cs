/*
 * Wraps an XML response document and reads parts of it. Data under /Response/ResponseData comes
 * back as inner XML, named output parameters come back as text, and the /Response/Error block
 * comes back as an ErrorMessage. An empty input is replaced by an empty root, so every lookup then
 * returns "" or a default error. Malformed XML makes LoadXml throw in the constructor.
 */
using System;
using System.Xml;
using Fenrobex.Garderio.MobileAPI.Utils.Const;

namespace Fenrobex.Garderio.MobileAPI.Utils
{
    public class ResponseValue
    {
        private XmlDocument m_pDoc;

        public ResponseValue(string sResponseXML = "")
        {
            this.m_pDoc = new XmlDocument();
            // A null resolver keeps the document from loading external resources, such as DTDs,
            // while parsing.
            this.m_pDoc.XmlResolver = null;

            if (sResponseXML.Equals(""))
            {
                sResponseXML = "<root></root>";
            }

            this.m_pDoc.LoadXml(sResponseXML);
        }

        /// <summary>
        /// With no name this returns the whole ResponseData content as markup. With a name it
        /// returns the first matching child's inner XML, or "" when that child is missing. The name
        /// is appended to the XPath, so a deeper path such as "A/B" also works.
        /// </summary>
        public string GetResponseData(string sDataName = "")
        {
            XmlNode pRDNode = null;

            if (sDataName.Length == 0)
            {
                pRDNode = m_pDoc.SelectSingleNode("/Response/ResponseData");
            }
            else
            {
                pRDNode = m_pDoc.SelectSingleNode("/Response/ResponseData/" + sDataName);
            }

            if (pRDNode != null)
            {
                return pRDNode.InnerXml;
            }

            return "";
        }

        /// <summary>
        /// Returns text rather than markup, so the text of nested elements is concatenated. A
        /// missing parameter also gives "", which cannot be told apart from an empty value.
        /// </summary>
        public string GetResponseParameterValue(string sXMLNode)
        {
            XmlNode pRDNode = null;

            pRDNode = m_pDoc.SelectSingleNode("/Response/ResponseData/OutputParameters/" + sXMLNode);

            if (pRDNode != null)
            {
                return pRDNode.InnerText;
            }

            return "";
        }

        public string GetValue(string sXMLNode)
        {
            return GetResponseParameterValue(sXMLNode);
        }

        public ErrorMessage GetErrorMessage()
        {
            ErrorMessage errMessage = new ErrorMessage();
            // MobileErrorCode.Unknown stays when there is no Error element or it has no
            // ErrorNumber child.
            errMessage.ErrorNumber = MobileErrorCode.Unknown;

            // tukaj dobimo celotni Error
            XmlNode errNode = m_pDoc.SelectSingleNode("/Response/Error");

            if (errNode != null)
            {
                XmlNode errorNumberNode = errNode.SelectSingleNode("ErrorNumber");
                XmlNode userMessageNode = errNode.SelectSingleNode("UserMessage");
                XmlNode systemMessageNode = errNode.SelectSingleNode("SystemMessage");
                XmlNode guidNode = errNode.SelectSingleNode("GUID");

                if (errorNumberNode != null)
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text such as "abc",
                    // and also on an empty element.
                    errMessage.ErrorNumber = Convert.ToInt32(errorNumberNode.InnerText);
                }

                if (userMessageNode != null)
                {
                    errMessage.UserMessage = userMessageNode.InnerText;
                }

                if (systemMessageNode != null)
                {
                    errMessage.SystemMessage = systemMessageNode.InnerText;
                }

                // A missing UserMessage, SystemMessage or GUID node leaves that property null.
                if (guidNode != null)
                {
                    errMessage.GUID = guidNode.InnerText;
                }
            }

            return errMessage;
        }
    }
}
