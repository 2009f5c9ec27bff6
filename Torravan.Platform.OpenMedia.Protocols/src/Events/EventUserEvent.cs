namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message for a user event; PsTopic and PsEventContent carry data passed between two
	/// clients.
	/// </summary>
	[Serializable]
	public abstract class EventUserEvent : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventUserEvent";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00BA;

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
		/// Gets/sets the Extension KVList
		/// </summary>
        public abstract KeyValueCollection Extension { get; set; }
		/// <summary>
		/// If this field optionally presents in message, it is called "publish-subscribe topic". Information in
		/// the tag should be opaque for the OpenMedia SDK client - this is a way to exchange information between
		/// two OpenMedia SDK clients without involving of the ixn server.
		/// </summary>
		public abstract string PsTopic { get; set; }
		/// <summary>
		/// If this field optionally presents in message, it is called "publish-subscribe event content". Information
		/// in the tag should be opaque for the OpenMedia SDK client - this is a way to exchange information between
		/// two OpenMedia SDK clients without involving of the ixn server.
		/// </summary>
        public abstract KeyValueCollection PsEventContent { get; set; }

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

		internal EventUserEvent() 
		{
		}

		#region Generic EventUserEvent constructors

		/// <summary>
		/// Constructor for empty EventUserEvent.
		/// </summary>
		public static EventUserEvent Create()
		{
			// Returns a message with no fields set; PsTopic, the field the short factory requires,
			// must be set before sending.
			return new EventUserEventData();
		}

		/// <summary>
		/// Constructor for EventUserEvent with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="extension"></param>
		/// <param name="psTopic"></param>
		/// <param name="psEventContent"></param>
        public static EventUserEvent Create(
 			int proxyClientId,
 			KeyValueCollection extension,
 			string psTopic,
 			KeyValueCollection psEventContent)
		{
			return new EventUserEventData(proxyClientId, extension, psTopic, psEventContent);
		}

		/// <summary>
		/// Constructor for EventUserEvent with required fields only.
		/// </summary>
		/// <param name="psTopic"></param>
		public static EventUserEvent Create(
 			string psTopic)
		{
			// Sets only PsTopic; PsEventContent and Extension stay unset.
			return new EventUserEventData(psTopic);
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
