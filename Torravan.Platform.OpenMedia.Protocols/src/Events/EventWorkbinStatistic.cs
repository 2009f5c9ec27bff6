namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract message carrying statistics for one workbin type and owner type; build it through
	/// the Create factories.
	/// </summary>
	[Serializable]
	public abstract class EventWorkbinStatistic : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventWorkbinStatistic";
		/// <summary>
		/// Wire identifier; must stay unique within the interaction server protocol.
		/// </summary>
		public const int MessageId = 0x00B5;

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
		/// Gets/sets the Workbin Type Id
		/// </summary>
		public abstract string WorkbinTypeId { get; set; }
		/// <summary>
		/// Gets/sets the Workbin Owner Type
		/// </summary>
		public abstract int WorkbinOwnerType { get; set; }
		/// <summary>
		/// Gets/sets the Workbin Statistic
		/// </summary>
        public abstract KeyValueCollection WorkbinStatistic { get; set; }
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

		internal EventWorkbinStatistic() 
		{
		}

		#region Generic EventWorkbinStatistic constructors

		/// <summary>
		/// Constructor for empty EventWorkbinStatistic.
		/// </summary>
		public static EventWorkbinStatistic Create()
		{
			// Returns a message with no fields set; WorkbinTypeId and WorkbinOwnerType, the fields
			// the short factory requires, must be set before use.
			return new EventWorkbinStatisticData();
		}

		/// <summary>
		/// Constructor for EventWorkbinStatistic with all fields.
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="workbinTypeId"></param>
		/// <param name="workbinOwnerType"></param>
		/// <param name="workbinStatistic"></param>
		/// <param name="extension"></param>
        public static EventWorkbinStatistic Create(
 			int proxyClientId,
 			string workbinTypeId,
 			int workbinOwnerType,
 			KeyValueCollection workbinStatistic,
 			KeyValueCollection extension)
		{
			return new EventWorkbinStatisticData(proxyClientId, workbinTypeId, workbinOwnerType, workbinStatistic, extension);
		}

		/// <summary>
		/// Constructor for EventWorkbinStatistic with required fields only.
		/// </summary>
		/// <param name="workbinTypeId"></param>
		/// <param name="workbinOwnerType"></param>
		public static EventWorkbinStatistic Create(
 			string workbinTypeId,
 			int workbinOwnerType)
		{
			// WorkbinOwnerType is a plain int here; the meaning of each value is not defined in
			// this class.
			return new EventWorkbinStatisticData(workbinTypeId, workbinOwnerType);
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
