namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;
	using System.Collections.Generic;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message for an agent state change made by the server; only Party is required, as
	/// the short factory shows.
	/// </summary>
	[Serializable]
	public abstract class EventForcedAgentStateChange : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventForcedAgentStateChange";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00BE;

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
		/// Gets/sets the Media List
		/// </summary>
        public abstract KeyValueCollection MediaList { get; set; }
		/// <summary>
		/// Gets/sets the Donot Disturb
		/// </summary>
		public abstract bool DonotDisturb { get; set; }
		/// <summary>
		/// Gets/sets the Agent State Change Operation
		/// </summary>
		public abstract AgentStateChangeOperation AgentStateChangeOperation { get; set; }
		/// <summary>
		/// Gets/sets the Media Type Name
		/// </summary>
		public abstract string MediaTypeName { get; set; }
		/// <summary>
		/// Gets/sets the Event Time
		/// </summary>
		public abstract DateTime EventTime { get; set; }
		/// <summary>
		/// Gets/sets the Extension KVList
		/// </summary>
        public abstract KeyValueCollection Extension { get; set; }
		/// <summary>
		/// Party is the one field the required-fields factory sets.
		/// </summary>
		public abstract PartyInfo Party { get; set; }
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

		internal EventForcedAgentStateChange() 
		{
		}

		#region Generic EventForcedAgentStateChange constructors

		/// <summary>
		/// Constructor for empty EventForcedAgentStateChange.
		/// </summary>
		public static EventForcedAgentStateChange Create()
		{
			// Returns a message with no fields set; Party should be set before sending.
			return new EventForcedAgentStateChangeData();
		}

		/// <summary>
		/// Constructor for EventForcedAgentStateChange with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="mediaList"></param>
		/// <param name="donotDisturb"></param>
		/// <param name="agentStateChangeOperation"></param>
		/// <param name="mediaTypeName"></param>
		/// <param name="eventTime"></param>
		/// <param name="extension"></param>
		/// <param name="party"></param>
		/// <param name="reason"></param>
        public static EventForcedAgentStateChange Create(
 			int proxyClientId,
 			KeyValueCollection mediaList,
 			bool donotDisturb,
 			AgentStateChangeOperation agentStateChangeOperation,
 			string mediaTypeName,
 			DateTime eventTime,
 			KeyValueCollection extension,
 			PartyInfo party,
 			ReasonInfo reason)
		{
			// Arguments follow the property order, with Extension before Party and Reason.
			return new EventForcedAgentStateChangeData(proxyClientId, mediaList, donotDisturb, agentStateChangeOperation, mediaTypeName, eventTime, extension, party, reason);
		}

		/// <summary>
		/// Constructor for EventForcedAgentStateChange with required fields only.
		/// </summary>
		/// <param name="party"></param>
		public static EventForcedAgentStateChange Create(
 			PartyInfo party)
		{
			// Sets only Party; every other field, including Reason and EventTime, stays unset.
			return new EventForcedAgentStateChangeData(party);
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
