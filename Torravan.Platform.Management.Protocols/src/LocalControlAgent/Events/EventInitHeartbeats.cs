/*
 * Declares the abstract message that carries a reference id, a heartbeat period and a heartbeat
 * port. Create returns an EventInitHeartbeatsData that implements these properties, the name-based
 * indexer and the detailed ToString. Name and Id always give EventInitHeartbeats and 40.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events
{
	/// <summary>
	/// Event by which the local control agent asks the application to start sending heartbeats.
	/// </summary>
	[Serializable]
	public abstract class EventInitHeartbeats : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventInitHeartbeats";

		public const int MessageId = 40;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, so deserialized copies keep the shared
		/// protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;

		public abstract int ReferenceId { get; set; }
		public abstract int HeartbeatPeriod { get; set; }
		public abstract int HeartbeatPort { get; set; }

		protected EventInitHeartbeats(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal EventInitHeartbeats()
		{
		}

		public static EventInitHeartbeats Create()
		{
			return new EventInitHeartbeatsData();
		}

		public string Name
		{
			get { return MessageName; }
		}

		public int Id => MessageId;

		public abstract object this[string name] { get; set; }

		public abstract bool Contains(string name);

		public override string ToString()
		{
			// The plain text form hides and truncates values.
			return ToString(hide: true, truncate: true);
		}

		public abstract string ToString(bool hide, bool truncate);

		public virtual Endpoint Endpoint
		{
			// end_point and protId are unassigned here, so Endpoint gives null and ProtocolId
			// gives 0 unless a derived class sets them.
			get { return end_point; }
		}

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}

		public int ProtocolId
		{
			get { return protId; }
		}
	}
}
