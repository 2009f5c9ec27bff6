using System;
using System.Collections.Generic;
using System.IO;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Management.Protocols.MessageServer.Events;

namespace Torravan.Platform.Management.Protocols.MessageServer.Internal
{
	/// <summary>
	/// Message-server transport. Attributes whose id starts with "inner." form the log entry: they
	/// are packed as an inner message (as subscribers read it, an EventLogMessage) that also
	/// carries the client's id, name and type, and the packed body is sent as the outer message's
	/// attached data (15) with its length (16), the same attributes an EventSubscription
	/// delivers it in.
	/// </summary>
	internal class MessageProtocolTransport : CommonMessageTransportImpl
	{
		private const string InnerPrefix = "inner.";

		private readonly Dictionary<object, PackedMessage> innerMessages = new Dictionary<object, PackedMessage>();
		private ConnectionBase connection;

		public int? ClientId { get; set; }
		public string ClientName { get; set; }
		public int ClientType { get; set; }

		public override void SetConnection(ConnectionBase connection)
		{
			base.SetConnection(connection);
			this.connection = connection;
		}

		private object Inner(object state, ref string id)
		{
			if (!id.StartsWith(InnerPrefix))
				return state;
			id = id.Substring(InnerPrefix.Length);
			lock (innerMessages)
			{
				PackedMessage inner;
				if (!innerMessages.TryGetValue(state, out inner))
					innerMessages[state] = inner = new PackedMessage(EventLogMessage.MessageId, connection.GetEncoding());
				return inner;
			}
		}

		public override object OnAttribute(object state, string id, string value)
		{
			object target = Inner(state, ref id);
			base.OnAttribute(target, id, value);
			return state;
		}

		public override object OnAttribute(object state, string id, int value)
		{
			object target = Inner(state, ref id);
			base.OnAttribute(target, id, value);
			return state;
		}

		public override object OnAttribute(object state, string id, byte[] value)
		{
			object target = Inner(state, ref id);
			base.OnAttribute(target, id, value);
			return state;
		}

		public override object OnAttribute(object state, string id, long value)
		{
			object target = Inner(state, ref id);
			base.OnAttribute(target, id, value);
			return state;
		}

		public override object OnMessageEnd(object state)
		{
			PackedMessage inner;
			lock (innerMessages)
			{
				if (innerMessages.TryGetValue(state, out inner))
					innerMessages.Remove(state);
			}
			if (inner != null)
			{
				if (ClientId.HasValue)
					base.OnAttribute(inner, "14", ClientId.Value);
				if (ClientName != null)
					base.OnAttribute(inner, "8", ClientName);
				base.OnAttribute(inner, "15", ClientType);

				// The attached data is the inner packet without its 4-byte length field.
				var body = new BufferWritePoint();
				inner.WriteInnerMessageTo(body);
				inner.Dispose();
				byte[] packet = body.Stream.ToArray();
				byte[] data = new byte[packet.Length - 4];
				Buffer.BlockCopy(packet, 4, data, 0, data.Length);

				base.OnAttribute(state, "16", data.Length);
				base.OnAttribute(state, "15", data);
			}
			return base.OnMessageEnd(state);
		}

		private class BufferWritePoint : IWritePoint
		{
			public readonly MemoryStream Stream = new MemoryStream();

			public void Write(byte[] bytes, int offset, int len)
			{
				Stream.Write(bytes, offset, len);
			}

			public void Flush()
			{
			}
		}
	}
}
