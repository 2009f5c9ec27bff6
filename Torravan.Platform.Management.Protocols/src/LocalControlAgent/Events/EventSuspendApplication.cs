/*
 * Defines the suspend-application event as an abstract serializable message with a fixed name, id
 * 32 and this protocol's description, while field access, the reference id and string rendering
 * are left to a concrete subclass. Create is the public way to get an instance and returns
 * EventSuspendApplicationData. end_point and protId are only read here, so they keep their
 * defaults unless a subclass sets them.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events
{
	/// <summary>
	/// Event by which the local control agent tells the application to suspend.
	/// </summary>
	[Serializable]
	public abstract class EventSuspendApplication : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventSuspendApplication";

		public const int MessageId = 32;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Read from the factory's static field as each instance is constructed.
		/// </summary>
		protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;

		public abstract int ReferenceId { get; set; }

		protected EventSuspendApplication(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal EventSuspendApplication()
		{
		}

		public static EventSuspendApplication Create()
		{
			return new EventSuspendApplicationData();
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
			// The parameterless form always asks the subclass for the hidden, truncated rendering.
			return ToString(hide: true, truncate: true);
		}

		public abstract string ToString(bool hide, bool truncate);

		public virtual Endpoint Endpoint
		{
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
