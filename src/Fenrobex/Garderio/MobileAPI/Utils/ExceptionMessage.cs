/*
 * Provides an exception that carries an ErrorMessage. Its constructors fill the error number and
 * the two texts, the getters read them back, and ToXML serializes them into an Error element.
 * Message returns the system text rather than the base exception text whenever errorData is set.
 */
using System;
using System.Xml;

namespace Fenrobex.Garderio.MobileAPI.Utils
{
	/// <summary>
	/// Uporablja se v razredih aplikacijske logike kot Exception
	/// </summary>
	public class ExceptionMessage : Exception
	{
		/// <summary>
		/// Created here so the number-and-text constructors can write into it directly; the
		/// ErrorMessage constructor replaces it with the instance it is given, which may be null.
		/// </summary>
		protected ErrorMessage errorData = new ErrorMessage();

		public override string Message
		{
			get
			{
				// Only the ErrorMessage constructor can leave this null, and in that case the
				// standard Exception message is returned.
				if (this.errorData != null)
				{
					return this.errorData.SystemMessage;
				}

				return base.Message;
			}
		}

		public ExceptionMessage(ErrorMessage errorData)
		{
			this.errorData = errorData;
		}

		public ExceptionMessage(int errorNumber, string pchMsg, bool bUserFriendly = false)
		{
			this.errorData.ErrorNumber = errorNumber;

			// When bUserFriendly is false the user text is emptied, so (5, "x") gives UserMessage
			// "" and SystemMessage "x".
			if (bUserFriendly)
			{
				this.errorData.UserMessage = pchMsg;
				this.errorData.SystemMessage = pchMsg;
			}
			else
			{
				this.errorData.UserMessage = string.Empty;
				this.errorData.SystemMessage = pchMsg;
			}
		}

		public ExceptionMessage(int errorNumber, string pchUserMsg, string pchSystemMsg)
		{
			this.errorData.ErrorNumber = errorNumber;
			this.errorData.UserMessage = pchUserMsg;
			this.errorData.SystemMessage = pchSystemMsg;
		}

		public string GetUserMessage()
		{
			return this.errorData.UserMessage;
		}

		public string GetSystemMessage()
		{
			return this.errorData.SystemMessage;
		}

		public int GetErrorNumber()
		{
			return this.errorData.ErrorNumber;
		}

		public string GetGUID()
		{
			return this.errorData.GUID;
		}

		public void SetGUID(string sGUID)
		{
			this.errorData.GUID = sGUID;
		}

		/// <summary>
		/// Produces a bare Error element with no XML declaration, holding ErrorNumber, UserMessage,
		/// SystemMessage and GUID children in that order.
		/// </summary>
		public string ToXML()
		{
			XmlDocument err_xml = new XmlDocument();

			// izdelamo uvod v XMl
			XmlElement err_element = err_xml.CreateElement("Error");
			err_xml.AppendChild(err_element);

			// zapišemo element Error
			XmlElement xmle_errno = err_xml.CreateElement("ErrorNumber");
			xmle_errno.InnerText = this.GetErrorNumber().ToString();

			XmlElement xmle_user_message = err_xml.CreateElement("UserMessage");
			xmle_user_message.InnerText = this.GetUserMessage();

			XmlElement xmle_system_message = err_xml.CreateElement("SystemMessage");
			xmle_system_message.InnerText = this.GetSystemMessage();

			XmlElement xmle_guid = err_xml.CreateElement("GUID");
			xmle_guid.InnerText = this.GetGUID();

			err_element.AppendChild(xmle_errno);
			err_element.AppendChild(xmle_user_message);
			err_element.AppendChild(xmle_system_message);
			err_element.AppendChild(xmle_guid);

			return err_xml.OuterXml;
		}
	}
}
