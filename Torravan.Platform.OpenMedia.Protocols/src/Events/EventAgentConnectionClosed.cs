namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message for an agent connection that was closed, identified by tenant, place, agent
	/// and client name.
	/// </summary>
	[Serializable]
	public abstract class EventAgentConnectionClosed : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventAgentConnectionClosed";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00C3;

        //START OF GENERATED CODE (DO NOT CHANGE!!)
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		protected Endpoint end_point;
		protected int protId;

		/// <summary>
		/// Gets/sets the Reference Id
		/// </summary>
		public abstract int ReferenceId { get; set; }
		/// <summary>
		/// Gets/sets the Proxy Client Id
		/// </summary>
		public abstract int ProxyClientId { get; set; }
		/// <summary>
		/// Gets/sets the Tenant Id
		/// </summary>
		public abstract int TenantId { get; set; }
		/// <summary>
		/// Gets/sets the Place Id
		/// </summary>
		public abstract string PlaceId { get; set; }
		/// <summary>
		/// Gets/sets the Agent Id
		/// </summary>
		public abstract string AgentId { get; set; }
		/// <summary>
		/// Gets/sets the Client Name
		/// </summary>
		public abstract string ClientName { get; set; }
		/// <summary>
		/// Gets/sets the Extension KVList
		/// </summary>
        public abstract KeyValueCollection Extension { get; set; }
		/// <summary>
		/// Gets/sets the Reason
		/// </summary>
		public abstract ReasonInfo Reason { get; set; }

		/// <summary>
		/// Gets/sets the Field
		/// </summary>
		public abstract object this[string name] { get; set; }

		public abstract bool Contains(string name);
		/// <summary>
		/// The hide and truncate flags decide how field values are shown; the parameterless
		/// ToString passes true for both.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
        //END OF GENERATED CODE

		internal EventAgentConnectionClosed() 
		{
		}

		#region Generic EventAgentConnectionClosed constructors

		/// <summary>
		/// Constructor for empty EventAgentConnectionClosed.
		/// </summary>
		public static EventAgentConnectionClosed Create()
		{
			// Returns a message with no fields set; there is no required-fields factory for this
			// type.
			return new EventAgentConnectionClosedData();
		}

		/// <summary>
		/// Constructor for EventAgentConnectionClosed with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="tenantId"></param>
		/// <param name="placeId"></param>
		/// <param name="agentId"></param>
		/// <param name="clientName"></param>
		/// <param name="extension"></param>
		/// <param name="reason"></param>
        public static EventAgentConnectionClosed Create(
 			int proxyClientId,
 			int tenantId,
 			string placeId,
 			string agentId,
 			string clientName,
 			KeyValueCollection extension,
 			ReasonInfo reason)
		{
			// Reason comes last in the argument list, after Extension.
			return new EventAgentConnectionClosedData(proxyClientId, tenantId, placeId, agentId, clientName, extension, reason);
		}

		#endregion

        //START OF GENERATED CODE (DO NOT CHANGE!!)
		#region IMessage interface members

		public string Name
		{
			get { return MessageName; }
		}

		public int Id
		{ 
			get { return MessageId; }
		}

		public override string ToString()
		{
			// Always shows the hidden, truncated form of the fields.
			return ToString(true, true);
		}

		#endregion

		#region IProtocolDescriptionSupport interface members

		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}
		#endregion
		public int ProtocolId
		{
			get { return protId; }
		}
        //END OF GENERATED NOT TOUCH PART
	}
}
