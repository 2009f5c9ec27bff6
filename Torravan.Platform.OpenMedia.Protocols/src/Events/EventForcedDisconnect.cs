namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message telling a client it was disconnected, with an optional Reason; build it
	/// through the Create factories.
	/// </summary>
	[Serializable]
	public abstract class EventForcedDisconnect : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventForcedDisconnect";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00BB;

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
		/// Gets/sets the Reason
		/// </summary>
		public abstract ReasonInfo Reason { get; set; }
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

		internal EventForcedDisconnect() 
		{
		}

		#region Generic EventForcedDisconnect constructors

		/// <summary>
		/// Constructor for empty EventForcedDisconnect.
		/// </summary>
		public static EventForcedDisconnect Create()
		{
			// Returns a message with no fields set; Reason, the field the short factory requires,
			// must be set before sending.
			return new EventForcedDisconnectData();
		}

		/// <summary>
		/// Constructor for EventForcedDisconnect with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="reason"></param>
		/// <param name="extension"></param>
        public static EventForcedDisconnect Create(
 			int proxyClientId,
 			ReasonInfo reason,
 			KeyValueCollection extension)
		{
			return new EventForcedDisconnectData(proxyClientId, reason, extension);
		}

		/// <summary>
		/// Constructor for EventForcedDisconnect with required fields only.
		/// </summary>
		/// <param name="reason"></param>
		public static EventForcedDisconnect Create(
 			ReasonInfo reason)
		{
			// Sets only Reason; ProxyClientId and Extension stay unset.
			return new EventForcedDisconnectData(reason);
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
