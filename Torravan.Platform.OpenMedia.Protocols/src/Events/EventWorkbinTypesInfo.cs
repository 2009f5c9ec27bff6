namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message listing workbin types; the Create factories are its only public way to make
	/// an instance.
	/// </summary>
	[Serializable]
	public abstract class EventWorkbinTypesInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventWorkbinTypesInfo";
		/// <summary>
		/// Wire identifier for this message; it must not clash with any other message id in this
		/// protocol.
		/// </summary>
		public const int MessageId = 0x00B3;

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
		/// Gets/sets the Workbin Types
		/// </summary>
        public abstract KeyValueCollection WorkbinTypes { get; set; }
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

		internal EventWorkbinTypesInfo() 
		{
		}

		#region Generic EventWorkbinTypesInfo constructors

		/// <summary>
		/// Constructor for empty EventWorkbinTypesInfo.
		/// </summary>
		public static EventWorkbinTypesInfo Create()
		{
			// Returns a message with no fields set; WorkbinTypes, the one field the short factory
			// requires, must be set before sending.
			return new EventWorkbinTypesInfoData();
		}

		/// <summary>
		/// Constructor for EventWorkbinTypesInfo with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="workbinTypes"></param>
		/// <param name="extension"></param>
        public static EventWorkbinTypesInfo Create(
 			int proxyClientId,
 			KeyValueCollection workbinTypes,
 			KeyValueCollection extension)
		{
			return new EventWorkbinTypesInfoData(proxyClientId, workbinTypes, extension);
		}

		/// <summary>
		/// Constructor for EventWorkbinTypesInfo with required fields only.
		/// </summary>
		/// <param name="workbinTypes"></param>
        public static EventWorkbinTypesInfo Create(
 			KeyValueCollection workbinTypes)
		{
			// Sets only the required WorkbinTypes collection; ProxyClientId and Extension stay
			// unset.
			return new EventWorkbinTypesInfoData(workbinTypes);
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
