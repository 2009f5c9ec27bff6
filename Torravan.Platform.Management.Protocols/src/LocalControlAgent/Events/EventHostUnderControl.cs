/*
 * Declares the abstract message that names the controlling server by application name, host name
 * and socket. Create returns an EventHostUnderControlData that supplies the property storage, the
 * indexer and the detailed ToString. Name and Id are fixed to EventHostUnderControl and 41.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events
{
	/// <summary>
	/// Event that names the solution control server now controlling the host.
	/// </summary>
	[Serializable]
	public abstract class EventHostUnderControl : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventHostUnderControl";

		public const int MessageId = 41;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs for both constructors, so deserialized instances share the same
		/// protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;

		public abstract string SCSApplicationName { get; set; }
		public abstract string SCSHostName { get; set; }
		/// <summary>
		/// The socket is typed as a long, not an int.
		/// </summary>
		public abstract long SCSSocket { get; set; }

		protected EventHostUnderControl(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal EventHostUnderControl()
		{
		}

		public static EventHostUnderControl Create()
		{
			return new EventHostUnderControlData();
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
			// Null unless a derived class assigns end_point or overrides this property.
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
