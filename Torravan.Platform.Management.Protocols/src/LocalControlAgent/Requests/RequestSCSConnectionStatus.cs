/*
 * Declares an abstract request that carries no payload properties, so the server tells it apart
 * only by the name RequestSCSConnectionStatus and the id 43. Create returns a
 * RequestSCSConnectionStatusData that implements the indexer, Contains and the detailed ToString.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Requests
{
	/// <summary>
	/// Request by which the application asks the local control agent about its solution control server connection.
	/// </summary>
	[Serializable]
	public abstract class RequestSCSConnectionStatus : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestSCSConnectionStatus";

		public const int MessageId = 43;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, so deserialized requests share this protocol
		/// description.
		/// </summary>
		protected ProtocolDescription protocolDescr = LocalControlAgentProtocolFactory.protocolDescription;

		protected RequestSCSConnectionStatus(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal RequestSCSConnectionStatus()
		{
		}

		public static RequestSCSConnectionStatus Create()
		{
			return new RequestSCSConnectionStatusData();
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
			// Null until a derived class assigns end_point, and ProtocolId likewise stays 0.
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
