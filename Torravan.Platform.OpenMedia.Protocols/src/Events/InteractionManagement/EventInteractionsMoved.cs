namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Lives in the InteractionManagement namespace, unlike the other events here, so callers need
	/// that namespace to use it.
	/// </summary>
	[Serializable]
	public abstract class EventInteractionsMoved : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventInteractionsMoved";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00C5;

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
		/// Gets/sets the Snapshot Id
		/// </summary>
		public abstract int SnapshotId { get; set; }
		/// <summary>
		/// Gets/sets the Moved Interactions
		/// </summary>
        public abstract KeyValueCollection MovedInteractions { get; set; }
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

		internal EventInteractionsMoved() 
		{
		}

		#region Generic EventInteractionsMoved constructors

		/// <summary>
		/// Constructor for empty EventInteractionsMoved.
		/// </summary>
		public static EventInteractionsMoved Create()
		{
			// Returns a message with no fields set; SnapshotId, the field the short factory
			// requires, must be set before sending.
			return new EventInteractionsMovedData();
		}

		/// <summary>
		/// Constructor for EventInteractionsMoved with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="snapshotId"></param>
		/// <param name="movedInteractions"></param>
		/// <param name="extension"></param>
        public static EventInteractionsMoved Create(
 			int proxyClientId,
 			int snapshotId,
 			KeyValueCollection movedInteractions,
 			KeyValueCollection extension)
		{
			return new EventInteractionsMovedData(proxyClientId, snapshotId, movedInteractions, extension);
		}

		/// <summary>
		/// Constructor for EventInteractionsMoved with required fields only.
		/// </summary>
		/// <param name="snapshotId"></param>
		public static EventInteractionsMoved Create(
 			int snapshotId)
		{
			// Sets only SnapshotId; MovedInteractions and Extension stay unset.
			return new EventInteractionsMovedData(snapshotId);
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
