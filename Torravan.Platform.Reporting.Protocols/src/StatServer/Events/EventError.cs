namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	using System;
		
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Abstract base for the EventError message; Create returns an EventErrorData, so callers never
	/// see the concrete type and new instances come only from these factories.
	/// </summary>
	[Serializable]
	public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventError";
		/// <summary>
		/// Message id 1 must stay unique among this protocol's messages, since Id returns it to
		/// identify the message type.
		/// </summary>
		public const int MessageId = 1;

		protected Endpoint end_point;
		protected int protId;

		public abstract int ReferenceId {get; set;}
		public abstract int Tag {get; set;}
		public abstract int Timestamp {get; set;}
		/// <summary>
		/// Duration in milliseconds of sample the statistic should be associated with. 0 for current sample.
		/// 
		/// </summary>
		public abstract int IntervalLength {get; set;}
		/// <summary>
		/// Statistical value associated with the error.
		/// 
		/// </summary>
		public abstract int IntValue {get; set;}
		/// <summary>
		/// Statistical value associated with the error.
		/// 
		/// </summary>
		public abstract string StringValue {get; set;}
		protected abstract byte[] VoidValueEx {get; set;}

		public abstract object this[string name] { get; set; }
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);

/// <summary>
/// Every instance shares the one protocol description held by StatServerProtocolFactory, so
/// ProtocolDescription reports the same object for all messages of this protocol.
/// </summary>
protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		#region STATIC FACTORY
		/// <summary>
		/// Internal, so only this assembly can derive from the class, and outside code must go
		/// through the Create factories.
		/// </summary>
		internal EventError()
		{
		}

		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventError"/> message<para>.</para>
		/// </summary>
		public static EventError Create()
		{
				return new EventErrorData();
		}
		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventError"/> message with properties<para>.</para>
		/// </summary>
		/// <param name="tag">Tag</param>
		public static EventError Create(System.Int32 tag, System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue, System.String stringValue)
		{
				return new EventErrorData(tag, timestamp, intervalLength, intValue, stringValue);
		}
		/// <summary>
		/// Short overload: tag and string value are not passed and are left to EventErrorData to
		/// set.
		/// </summary>
		public static EventError Create(System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue)
		{
				return new EventErrorData(timestamp, intervalLength, intValue);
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
		/// Hides and truncates by default, so plain logging never prints full or hidden values;
		/// call ToString(false, false) for the full text.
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
			// Null until a derived type or the receiving side sets end_point.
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
			// Stays 0 unless set, because nothing in this class assigns protId.
			get { return protId; }
		}

		#endregion
	}

}
