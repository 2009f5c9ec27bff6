namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	using System;
		
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract base for the EventInfo message, which carries a statistic value; Create returns an
	/// EventInfoData.
	/// </summary>
	[Serializable]
	public abstract class EventInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventInfo";
		/// <summary>
		/// Message id 2 must stay unique among this protocol's messages.
		/// </summary>
		public const int MessageId = 2;

		protected Endpoint end_point;
		protected int protId;

		public abstract int ReferenceId {get; set;}
		public abstract int Tag {get; set;}
		/// <summary>
		/// Statistic sample timestamp in seconds.
		/// 
		/// </summary>
		public abstract int Timestamp {get; set;}
		/// <summary>
		/// Duration in milliseconds of sample the statistic should be associated with. 0 for current sample.
		/// 
		/// </summary>
		public abstract int IntervalLength {get; set;}
		/// <summary>
		/// Statistical value associated with the event if this is a standard (TSummary) statistic.
		/// 
		/// </summary>
		public abstract int IntValue {get; set;}
		/// <summary>
		/// Statistical value associated with the event if this is a string (TStateValue) statistic.
		/// 
		/// </summary>
		public abstract string StringValue {get; set;}
		/// <summary>
		/// Protected, so the raw value bytes are reachable only through derived types or the name
		/// indexer.
		/// </summary>
		protected abstract byte[] VoidValueEx {get; set;}
		/// <summary>
		/// Delta value associated with the event.
		/// 
		/// </summary>
		public abstract byte[] DeltaValue {get; set;}
		/// <summary>
		/// State value associated with the event.
		/// 
		/// </summary>
		public abstract IStatisticStatus StateValue {get; set;}

		public abstract object this[string name] { get; set; }
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);

/// <summary>
/// Shared protocol description from StatServerProtocolFactory, the same object for every EventInfo.
/// </summary>
protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		#region STATIC FACTORY
		/// <summary>
		/// Internal constructor: instances come from the Create factories or from derived types in
		/// this assembly.
		/// </summary>
		internal EventInfo()
		{
		}

		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo"/> message<para>.</para>
		/// </summary>
		public static EventInfo Create()
		{
				return new EventInfoData();
		}
		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo"/> message with properties<para>.</para>
		/// </summary>
		/// <param name="tag">Tag</param>
		/// <param name="stateValue">
		/// Describes the operational state of a statistic provided by Datamart DB Writer. Selrebex Engine uses different
		///  ways to obtain statistical data and a statistic can be in various states depending on whether
		///  it is successfully bound to a data source, operational, removed, being removed, etc. Statistic
		///  status must always be submitted to Stat Server.
		/// 
		/// Note: User Data Aggregator must always submit status of operational state for the Data Management
		///  module. For other modules (like emulators, Gplus Adapter, etc.) the status indicates whether
		///  are being actively updated (Operational) or not.
		/// 
		/// </param>
		public static EventInfo Create(System.Int32 tag, System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue, System.String stringValue, System.Byte[] deltaValue, IStatisticStatus stateValue)
		{
				// The full overload is the only one that sets DeltaValue and StateValue.
				return new EventInfoData(tag, timestamp, intervalLength, intValue, stringValue, deltaValue, stateValue);
		}
		/// <summary>
		/// Short overload: tag, string value, delta and state value are left to EventInfoData to
		/// set.
		/// </summary>
		public static EventInfo Create(System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue)
		{
				return new EventInfoData(timestamp, intervalLength, intValue);
		}
		#endregion

		#region IDENTIFICATION

        public string Name
		{
			get { return MessageName; }
		}

		public int Id
		{
			get { return MessageId; }
		}

		#endregion

		/// <summary>
		/// Defaults to the hidden, truncated form so log output stays bounded.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Gets the end point.
		/// </summary>
		/// <value>The end point.</value>
		public virtual Endpoint Endpoint
		{
			// Null unless a derived type or the receiving side sets end_point.
			get { return end_point; }
		}

		/// <summary>
		/// Gets the protocol description.
		/// </summary>
		/// <value>The protocol description.</value>
		public ProtocolDescription ProtocolDescription
		{
            get { return protocolDescr; }
		}

		/// <summary>
		/// Gets the protocol id.
		/// </summary>
		/// <value>The protocol id.</value>
		public int ProtocolId
		{
			// 0 unless set, because this class never assigns protId.
			get { return protId; }
		}

		#endregion
	}

}
