using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events {
	/// <summary>
	/// This event is generated when a statistic is opened.
	/// </summary>
	
	[Serializable]
    public abstract class EventStatisticOpened : AbstractMessageBase, IMessage, IProtocolDescriptionSupport {
		/// <summary>
		/// Message name
		/// </summary>
		public const string MessageName = "EventStatisticOpened";

		/// <summary>
		/// Message type ID
		/// </summary>
		public const int MessageId = 22;

		/// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract int ReferenceId { get; set;}

        /// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract int Tag { get; set;}

        /// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract int Timestamp { get; set;}

        /// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract int IntervalLength { get; set;}

        /// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract int IntValue { get; set;}

        /// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract string StringValue { get; set;}

		/// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		protected abstract byte[] VoidValueEx { get; set;}

		/// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract object this[string name] { get; set;}
		/// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// To String with hiding and truncation options
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Internal constructor
		/// </summary>
		internal EventStatisticOpened() : base(){

		}
		
		/// <summary>
		/// Factory method that creates default instance of the class EventStatisticOpened
		/// </summary>
		/// <returns>
		/// new EventStatisticOpened instance
		/// </returns>
		public static EventStatisticOpened Create(){
			// The public type is abstract, so every instance is the internal data class created
			// here.
			return new EventStatisticOpenedData();
		}

		/// <summary>
		/// Factory method that creates initialized instance of the class EventStatisticOpened
		/// </summary>
		/// <returns>
		/// new EventStatisticOpened instance
		/// </returns>
		public static EventStatisticOpened Create(int tag, int timestamp, int intervalLength, int intValue, string stringValue){
			// Unlike the target-state events, this event has no delta, so the full overload ends
			// at stringValue; ReferenceId stays unset.
			return new EventStatisticOpenedData(tag, timestamp, intervalLength, intValue, stringValue);
		}

		/// <summary>
		/// Factory method that creates initialized instance of the class EventStatisticOpened
		/// </summary>
		/// <returns>
		/// new EventStatisticOpened instance
		/// </returns>
		public static EventStatisticOpened Create(int timestamp, int intervalLength, int intValue){
			// Sets only the timing fields and the integer value; Tag and StringValue remain unset.
			return new EventStatisticOpenedData(timestamp, intervalLength, intValue);
		}

		/// <summary>
		/// Message name
		/// </summary>
		public string Name {
			get {
				return MessageName;
			}
		}

		/// <summary>
		/// Message type ID
		/// </summary>
		public int Id{
			get {
				// Constant 22 identifies this message type within the protocol description.
				return MessageId;
			}
		}

		/// <summary>
		/// To String
		/// </summary>
		public override string ToString(){
			// Defaults to hiding and truncation, so a plain ToString in logs never prints full or
			// hidden values.
			return this.ToString(true, true);
		}

		/// <summary>
		/// Protocol Description
		/// </summary>
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Message Addressing Information (Read Only)
		/// </summary>
		protected Endpoint end_point = null;

		public virtual Endpoint Endpoint {
			// Returns null unless a subclass assigns end_point, because this class never writes
			// it.
			get { return end_point;}
		}

        /// <summary>
        /// Protocol Description
        /// </summary>
        public ProtocolDescription ProtocolDescription {
			// All instances share the protocol description taken from the factory when the object
			// was created.
			get { return protocolDescr;}
		}

		/// <summary>
		/// Message Protocol ID
		/// </summary>
		protected int protId;

		public int ProtocolId {
			// Returns zero until a subclass sets protId.
			get { return protId;}
		}
	}
}
