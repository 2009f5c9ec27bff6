namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message for a request to an external service; EspClientRefid and EspServerRefid
	/// link it to the matching EventExternalServiceResponded.
	/// </summary>
	[Serializable]
	public abstract class EventExternalServiceRequested : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventExternalServiceRequested";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol, and it sits
		/// just below the id of the matching responded event.
		/// </summary>
		public const int MessageId = 0x00C1;

        //START OF GENERATED CODE (DO NOT CHANGE!!)
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		protected Endpoint end_point;
		protected int protId;

		/// <summary>
		/// Gets/sets the Reference Id
		/// </summary>
		public abstract int ReferenceId { get; set; }
		/// <summary>
		/// Gets/sets the Esp Client Refid
		/// </summary>
		public abstract int EspClientRefid { get; set; }
		/// <summary>
		/// Gets/sets the Esp Server Refid
		/// </summary>
		public abstract int EspServerRefid { get; set; }
		/// <summary>
		/// Gets/sets the Proxy Client Id
		/// </summary>
		public abstract int ProxyClientId { get; set; }
		/// <summary>
		/// Gets/sets the Esp Request Envelope
		/// </summary>
        public abstract KeyValueCollection EspRequestEnvelope { get; set; }
		/// <summary>
		/// Gets/sets the User Data
		/// </summary>
        public abstract KeyValueCollection UserData { get; set; }
		/// <summary>
		/// Gets/sets the Event Time
		/// </summary>
		public abstract DateTime EventTime { get; set; }
		/// <summary>
		/// Gets/sets the Esp Request Id
		/// </summary>
		public abstract string EspRequestId { get; set; }
		/// <summary>
		/// Gets/sets the Actor
		/// </summary>
		public abstract ActorInfo Actor { get; set; }
		/// <summary>
		/// Gets/sets the Extension KVList
		/// </summary>
        public abstract KeyValueCollection Extension { get; set; }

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

		internal EventExternalServiceRequested() 
		{
		}

		#region Generic EventExternalServiceRequested constructors

		/// <summary>
		/// Constructor for empty EventExternalServiceRequested.
		/// </summary>
		public static EventExternalServiceRequested Create()
		{
			// Returns a message with no fields set; there is no required-fields factory for this
			// type.
			return new EventExternalServiceRequestedData();
		}

		/// <summary>
		/// Constructor for EventExternalServiceRequested with all fields.
		/// </summary>
		/// <param name="espClientRefid"></param>
		/// <param name="espServerRefid"></param>
		/// <param name="proxyClientId"></param>
		/// <param name="espRequestEnvelope"></param>
		/// <param name="userData"></param>
		/// <param name="eventTime"></param>
		/// <param name="espRequestId"></param>
		/// <param name="actor"></param>
		/// <param name="extension"></param>
        public static EventExternalServiceRequested Create(
 			int espClientRefid,
 			int espServerRefid,
 			int proxyClientId,
 			KeyValueCollection espRequestEnvelope,
 			KeyValueCollection userData,
 			DateTime eventTime,
 			string espRequestId,
 			ActorInfo actor,
 			KeyValueCollection extension)
		{
			// The two ESP reference ids come before ProxyClientId, unlike the other events where
			// ProxyClientId comes first.
			return new EventExternalServiceRequestedData(espClientRefid, espServerRefid, proxyClientId, espRequestEnvelope, userData, eventTime, espRequestId, actor, extension);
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
