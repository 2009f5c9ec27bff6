/*
 * Declares the abstract message that has no payload properties of its own, so its meaning is
 * carried by the name EventNoControllingSCS and the id 42 alone. Create returns an
 * EventNoControllingSCSData that implements the indexer, Contains and the detailed ToString.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events
{
	/// <summary>
	/// Event that tells the host has no controlling solution control server.
	/// </summary>
	[Serializable]
	public abstract class EventNoControllingSCS : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventNoControllingSCS";

		public const int MessageId = 42;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Set by the initializer in either constructor, including deserialization.
		/// </summary>
		protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;

		protected EventNoControllingSCS(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal EventNoControllingSCS()
		{
		}

		public static EventNoControllingSCS Create()
		{
			return new EventNoControllingSCSData();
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
			// Null and 0 for Endpoint and ProtocolId unless a derived class assigns the fields.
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
