namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message with queue and view configuration; it has no required-fields factory, only
	/// the empty and all-fields forms.
	/// </summary>
	[Serializable]
	public abstract class EventWorkflowConfiguration : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventWorkflowConfiguration";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00C0;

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
		/// Gets/sets the Queues Configuration
		/// </summary>
        public abstract KeyValueCollection QueuesConfiguration { get; set; }
		/// <summary>
		/// Gets/sets the Views Configuration
		/// </summary>
        public abstract KeyValueCollection ViewsConfiguration { get; set; }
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

		internal EventWorkflowConfiguration() 
		{
		}

		#region Generic EventWorkflowConfiguration constructors

		/// <summary>
		/// Constructor for empty EventWorkflowConfiguration.
		/// </summary>
		public static EventWorkflowConfiguration Create()
		{
			// Returns a message with no fields set; the caller fills each configuration
			// collection.
			return new EventWorkflowConfigurationData();
		}

		/// <summary>
		/// Constructor for EventWorkflowConfiguration with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="queuesConfiguration"></param>
		/// <param name="viewsConfiguration"></param>
		/// <param name="extension"></param>
        public static EventWorkflowConfiguration Create(
 			int proxyClientId,
 			KeyValueCollection queuesConfiguration,
 			KeyValueCollection viewsConfiguration,
 			KeyValueCollection extension)
		{
			// Each of the three collections is passed as given; null stands for a collection that
			// was not supplied.
			return new EventWorkflowConfigurationData(proxyClientId, queuesConfiguration, viewsConfiguration, extension);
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
