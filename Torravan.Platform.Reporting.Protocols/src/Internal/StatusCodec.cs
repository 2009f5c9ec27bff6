/*
 * Collects two raw binary attributes while a message is read and, when the message ends, turns
 * them into a statistic status object stored in the message's "StateValue" property. Calls must
 * come in order: OnMessageStart, any number of OnAttribute calls, then OnMessageEnd, which also
 * clears the collected state for the next message. The compatibility mode from SetProtocolData and
 * the configured string encoding are passed to StatusConverter for the decoding. XML work goes to
 * StatObjectXmlEngine, and log output puts a printable object's own lines inside braces.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.StatServer;

namespace Torravan.Platform.Reporting.Protocols.Internal
{
	internal class StatusCodec : AbstractLogEnabled, ICustomPackager, ICustomTypeCodec, IPrintable, IConfigurationSupport
	{
		private static string VoidValueExAttribute = "65";

		private static string StateVoidValueAttribute = "27";

		/// <summary>
		/// Stays 0 until SetProtocolData receives an int, because other values are ignored. It is
		/// passed to StatusConverter.Decode as its iv argument.
		/// </summary>
		private int CompatibilityMode;

		private IMessage currentMessage;

		/// <summary>
		/// Optional extra bytes handed to StatusConverter along with the state value; it may stay
		/// null.
		/// </summary>
		private byte[] voidValueEx;

		private byte[] stateVoidValue;

		private Encoding encoding = Encoding.Default;

		private IConnectionConfiguration config;

		public void SetProtocolData(object protocolData)
		{
			if (protocolData is int)
			{
				CompatibilityMode = (int)protocolData;
			}
		}

		public void SetMessage(IMessage message)
		{
			currentMessage = message;
		}

		public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			StatObjectXmlEngine.EncodeToXml(customTypeObject, ref attributeElement, writeTypeAttribute: true);
		}

		public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			return StatObjectXmlEngine.DecodeFromXml(attributeElement, ai, null);
		}

		public string GetLogType()
		{
			return "object";
		}

		public void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
		{
			// Objects that are not IPrintable add nothing to the log.
			if (customTypeObject is IPrintable)
			{
				StringBuilder stringBuilder = new StringBuilder(32);
				// Example: indent 2 gives a prefix of two tabs around the type name and the
				// closing brace, and the object's own lines are written at indent 3.
				for (int i = 0; i < indent; i++)
				{
					stringBuilder.Append("\t");
				}
				buf.Append(stringBuilder).Append(customTypeObject.GetType().Name).Append(" {\n");
				((IPrintable)customTypeObject).AppendLogValue(buf, customTypeObject, indent + 1, truncate, hide);
				buf.Append(stringBuilder).Append("}\n");
			}
		}

		public void OnMessageStart(IMessage message)
		{
			SetMessage(message);
		}

		public void OnAttribute(string id, object value)
		{
			// The value is cast to byte[], so any other type throws InvalidCastException; all
			// other ids are ignored.
			if (VoidValueExAttribute.Equals(id))
			{
				voidValueEx = (byte[])value;
			}
			else if (StateVoidValueAttribute.Equals(id))
			{
				stateVoidValue = (byte[])value;
			}
		}

		public void OnMessageEnd()
		{
			if (currentMessage is IDataSupport)
			{
				IDataSupport dataSupport = (IDataSupport)currentMessage;
				// Decoding happens only if the state value arrived and the message declares a
				// "StateValue" attribute; voidValueEx may still be null here.
				if (stateVoidValue != null && dataSupport.AttrsInfo.Contains("StateValue"))
				{
					dataSupport.Properties["StateValue"] = StatusConverter.Decode(CompatibilityMode, stateVoidValue, base.Logger, voidValueEx, encoding);
				}
			}
			// Runs whether or not decoding happened, so values from one message never carry over
			// to the next.
			currentMessage = null;
			voidValueEx = null;
			stateVoidValue = null;
		}

		public void Configure(IConnectionConfiguration cfg)
		{
			config = cfg;
			if (config != null)
			{
				string option = config.GetOption("string-attribute-encoding");
				if (option != null && option.Length > 0)
				{
					// Encoding.GetEncoding throws for a name it does not know.
					encoding = Encoding.GetEncoding(option);
				}
			}
		}

		public IConnectionConfiguration Configuration => config;
	}
}
