namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	using System;
		
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Internal, unlike the other events, so code outside this assembly cannot reference or create
	/// EventRegistered.
	/// </summary>
	[Serializable]
	internal abstract class EventRegistered : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventRegistered";
		/// <summary>
		/// Message id 11 must stay unique among this protocol's messages.
		/// </summary>
		public const int MessageId = 11;

		protected Endpoint end_point;
		protected int protId;

		public abstract int ReferenceId {get; set;}
		public abstract int Tag {get; set;}
		public abstract int Timestamp {get; set;}
		public abstract int IntervalLength {get; set;}
		public abstract int IntValue {get; set;}
		public abstract string StringValue {get; set;}
		protected abstract byte[] VoidValueEx {get; set;}
		/// <summary>
		/// This header contains the version structure of the Stat Server.
		/// 
		/// </summary>
		public abstract byte[] ServerVersionInfo {get; set;}
		/// <summary>
		/// Capabilities, cluster info and cluster profile stat types are protected, so they are
		/// reachable only through derived types or the name indexer.
		/// </summary>
		protected abstract byte[] ServerCapabilities {get; set;}
		protected abstract byte[] ClusterInfo {get; set;}
		protected abstract byte[] ClusterProfileStattypes {get; set;}

		public abstract object this[string name] { get; set; }
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);

/// <summary>
/// Shared protocol description, the same object for every instance.
/// </summary>
protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		#region STATIC FACTORY
		internal EventRegistered()
		{
		}

		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventRegistered"/> message<para>.</para>
		/// </summary>
		public static EventRegistered Create()
		{
				return new EventRegisteredData();
		}
		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventRegistered"/> message with properties<para>.</para>
		/// </summary>
		/// <param name="tag">Tag</param>
		/// <param name="serverVersionInfo">
		/// This header contains the version structure of the Stat Server.
		/// 
		/// </param>
		public static EventRegistered Create(System.Int32 tag, System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue, System.String stringValue, System.Byte[] serverVersionInfo)
		{
				return new EventRegisteredData(tag, timestamp, intervalLength, intValue, stringValue, serverVersionInfo);
		}
		/// <summary>
		/// Short overload: tag, string value and server version info are left to
		/// EventRegisteredData to set.
		/// </summary>
		public static EventRegistered Create(System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue)
		{
				return new EventRegisteredData(timestamp, intervalLength, intValue);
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
		/// Defaults to the hidden, truncated form; use ToString(false, false) for full detail.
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
			// Null unless end_point is set by a derived type or on receipt.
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
