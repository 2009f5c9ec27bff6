/*
 * Converts DateTime values to whole seconds since the Unix epoch and back, both for the binary
 * connection and for XML. The ICustomPackager callbacks are empty, so the codec keeps no
 * per-message state and one instance can serve any message. Logging prints the DateTime itself,
 * not the seconds.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer.Internal
{
	/// <summary>
	/// Carries a DateTime as whole seconds since 1970-01-01 UTC (time_t); a received value comes
	/// back as a UTC DateTime.
	/// </summary>
	internal class UnixTimeCodec : ICustomPackager, ICustomTypeCodec, IAttributeTypeCodec
	{
		/// <summary>
		/// Kind is Utc, and AddSeconds keeps it, so every decoded value comes back as UTC.
		/// </summary>
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private static int ToUnixTime(DateTime time)
		{
			// Converts to UTC first, so an Unspecified or Local time is treated as local time. The
			// cast truncates toward zero: 00:01:30.9 UTC gives 90.9 seconds, which becomes 90. The
			// value must stay within int range, about 68 years either side of the epoch.
			return (int)(time.ToUniversalTime() - Epoch).TotalSeconds;
		}

		public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			// A value that is not a DateTime is skipped, and the state comes back unchanged.
			// Otherwise the state returned by transport.OnAttribute becomes the new state.
			if (customTypeObject is DateTime)
				return transport.OnAttribute(transportState, id, ToUnixTime((DateTime)customTypeObject));
			return transportState;
		}

		public object DecodeFromConnection(object value, AttributeInfo ai)
		{
			// Convert.ToInt64 accepts an int or a long from the transport. For example, 90 decodes
			// to 00:01:30 on the epoch day, UTC.
			return Epoch.AddSeconds(Convert.ToInt64(value));
		}

		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			// Unlike the connection path, this casts without a type check, so a value that is not
			// a DateTime throws InvalidCastException. The invariant culture keeps the digits and
			// sign culture-neutral.
			attributeElement.InnerText = ToUnixTime((DateTime)customTypeObject).ToString(CultureInfo.InvariantCulture);
		}

		public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			// Text that is not an integer throws FormatException.
			return Epoch.AddSeconds(long.Parse(attributeElement.Value, CultureInfo.InvariantCulture));
		}

		public void SetMessage(IMessage message)
		{
		}

		public void SetProtocolData(object protocolData)
		{
		}

		public void OnMessageStart(IMessage message)
		{
		}

		public void OnAttribute(string id, object value)
		{
		}

		public void OnMessageEnd()
		{
		}

		public string GetLogType()
		{
			return "UnixTime";
		}

		public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
		{
			// Ignores ident, truncate and hide, and appends the value's own ToString.
			buf.Append(customTypeObject);
		}
	}
}
