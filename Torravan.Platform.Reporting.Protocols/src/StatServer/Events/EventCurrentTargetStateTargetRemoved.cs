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
	/// This event is generated when a target is removed the subscription list.
	/// </summary>
	
	[Serializable]
    public abstract class EventCurrentTargetStateTargetRemoved : AbstractMessageBase, IMessage, IProtocolDescriptionSupport {
		/// <summary>
		/// Message name
		/// </summary>
		public const string MessageName = "EventCurrentTargetStateTargetRemoved";

		/// <summary>
		/// Message type ID
		/// </summary>
		public const int MessageId = 20;

		/// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
        /// - Tag 
        /// - Timestamp 
        /// - IntervalLength 
        /// - IntValue 
        /// - StringValue 

        /// </summary>
        public abstract CurrentTargetStateDelta CurrentTargetStateDelta { get; set;}
		/// <summary>
        /// Structure containing the following attributes:
        /// - ReferenceID 
        /// - CurrentTargetStateDelta 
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
        /// - CurrentTargetStateDelta 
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
		internal EventCurrentTargetStateTargetRemoved() : base(){

		}
		
		/// <summary>
		/// Factory method that creates default instance of the class EventCurrentTargetStateTargetRemoved
		/// </summary>
		/// <returns>
		/// new EventCurrentTargetStateTargetRemoved instance
		/// </returns>
		public static EventCurrentTargetStateTargetRemoved Create(){
			// The public type is abstract, so every instance is the internal data class; callers
			// never construct it directly and depend only on this contract.
			return new EventCurrentTargetStateTargetRemovedData();
		}

		/// <summary>
		/// Factory method that creates initialized instance of the class EventCurrentTargetStateTargetRemoved
		/// </summary>
		/// <returns>
		/// new EventCurrentTargetStateTargetRemoved instance
		/// </returns>
		public static EventCurrentTargetStateTargetRemoved Create(int tag, int timestamp, int intervalLength, int intValue, string stringValue, CurrentTargetStateDelta currentTargetStateDelta){
			// Sets every listed field except ReferenceId, which stays unset until assigned through
			// its property.
			return new EventCurrentTargetStateTargetRemovedData(tag, timestamp, intervalLength, intValue, stringValue, currentTargetStateDelta);
		}

		/// <summary>
		/// Factory method that creates initialized instance of the class EventCurrentTargetStateTargetRemoved
		/// </summary>
		/// <returns>
		/// new EventCurrentTargetStateTargetRemoved instance
		/// </returns>
		public static EventCurrentTargetStateTargetRemoved Create(int timestamp, int intervalLength, int intValue){
			// Sets only the timing fields and the integer value; Tag, StringValue and the delta
			// remain unset.
			return new EventCurrentTargetStateTargetRemovedData(timestamp, intervalLength, intValue);
		}

		/// <summary>
		/// Message name
		/// </summary>
		public string Name {
			get {
				// Taken from the constant so that every instance reports the same name regardless
				// of how it was created.
				return MessageName;
			}
		}

		/// <summary>
		/// Message type ID
		/// </summary>
		public int Id{
			get {
				// Constant 20 identifies this message type; it must stay distinct from the updated
				// event's 19, or receivers could not tell the two apart.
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
			// Virtual so that a subclass can supply the addressing; here the field is never
			// assigned, so it returns null unless a subclass sets it.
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
			// Returns zero until a subclass sets protId, because the base never writes it.
			get { return protId;}
		}
	}
}
