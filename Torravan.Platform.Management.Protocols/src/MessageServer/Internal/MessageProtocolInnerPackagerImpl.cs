/*
 * Packages protocol messages exactly as its base class does, except that every attribute id, for
 * string, int, long and byte-array values alike, gets the "inner." prefix before being passed to
 * the base packager.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer.Internal
{
	public class MessageProtocolInnerPackagerImpl : ProtocolMessagePackagerImpl
	{
		private const string INNER_MESSAGE_PREFIX = "inner.";

		public MessageProtocolInnerPackagerImpl(IMessageFactory factory) : base(factory)
		{
		}

		public override object OnAttribute(object state, string id, string value)
		{
			// For example, id "12" reaches the base as "inner.12".
			return base.OnAttribute(state, INNER_MESSAGE_PREFIX + id, value);
		}

		public override object OnAttribute(object state, string id, int value)
		{
			return base.OnAttribute(state, INNER_MESSAGE_PREFIX + id, value);
		}

		public override object OnAttribute(object state, string id, byte[] value)
		{
			return base.OnAttribute(state, INNER_MESSAGE_PREFIX + id, value);
		}
		
		public override object OnAttribute(object state, string id, long value)
		{
			return base.OnAttribute(state, INNER_MESSAGE_PREFIX + id, value);
		}
	}
}
