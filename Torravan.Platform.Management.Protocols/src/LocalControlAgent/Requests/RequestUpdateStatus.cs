/*
 * Declares the abstract request that carries the application's name, control status, process id,
 * execution mode, reference id and control object id. Create returns a RequestUpdateStatusData
 * that implements these properties, the name-based indexer and the detailed ToString. Name and Id
 * are fixed to RequestUpdateStatus and 30.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Requests
{
	/// <summary>
	/// Request by which the application reports its status to the local control agent.
	/// </summary>
	[Serializable]
	public abstract class RequestUpdateStatus : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestUpdateStatus";

		public const int MessageId = 30;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, so a deserialized request also gets the
		/// shared protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;

		public abstract int ReferenceId { get; set; }
		public abstract string ApplicationName { get; set; }
		/// <summary>
		/// Typed as a plain int, not as an enum.
		/// </summary>
		public abstract int ControlStatus { get; set; }
		public abstract int ProcessId { get; set; }
		public abstract ApplicationExecutionMode ExecutionMode { get; set; }
		public abstract int ControlObjectId { get; set; }

		protected RequestUpdateStatus(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal RequestUpdateStatus()
		{
		}

		public static RequestUpdateStatus Create()
		{
			return new RequestUpdateStatusData();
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
			// end_point and protId are unassigned here, so Endpoint is null and ProtocolId is 0
			// unless a derived class sets them.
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
