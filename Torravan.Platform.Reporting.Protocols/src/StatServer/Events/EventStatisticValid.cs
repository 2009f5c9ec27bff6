/*
 * Defines the abstract StatServer message named EventStatisticValid with id 9. The static Create
 * overloads are the only way in, and each returns an EventStatisticValidData subclass. The
 * statistic fields are then accessed through the abstract properties or the name-based indexer.
 * Name and Id return constants. The protocol description is copied from StatServerProtocolFactory
 * as each instance is built, while the endpoint and protocol id are protected fields assigned only
 * by derived code.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	using System;
		
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// Binary serialization of this type carries every field declared here, including the captured
	/// description.
	/// </summary>
	[Serializable]
	public abstract class EventStatisticValid : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventStatisticValid";
		public const int MessageId = 9;

		/// <summary>
		/// This field backs Endpoint and is never written in this class, so it reads null unless a
		/// subclass sets it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// This field backs ProtocolId and stays 0 unless derived code assigns it.
		/// </summary>
		protected int protId;

		/// <summary>
		/// The reference id is not among any Create parameters, so it is set through this property
		/// afterwards.
		/// </summary>
		public abstract int ReferenceId {get; set;}
		public abstract int Tag {get; set;}
		public abstract int Timestamp {get; set;}
		public abstract int IntervalLength {get; set;}
		public abstract int IntValue {get; set;}
		public abstract string StringValue {get; set;}
		protected abstract byte[] VoidValueEx {get; set;}

		public abstract object this[string name] { get; set; }
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);

/// <summary>
/// This per-instance initializer runs before the constructor body and stores whatever description
/// the factory's static field held at that point.
/// </summary>
protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		#region STATIC FACTORY
		/// <summary>
		/// The internal constructor confines derivation to this assembly, so external callers use
		/// Create.
		/// </summary>
		internal EventStatisticValid()
		{
		}

		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventStatisticValid"/> message<para>.</para>
		/// </summary>
		public static EventStatisticValid Create()
		{
				return new EventStatisticValidData();
		}
		/// <summary>
		///  Creates a new <c cref="Torravan.Platform.Reporting.Protocols.StatServer.Events.EventStatisticValid"/> message with properties<para>.</para>
		/// </summary>
		/// <param name="tag">Tag</param>
		public static EventStatisticValid Create(System.Int32 tag, System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue, System.String stringValue)
		{
				return new EventStatisticValidData(tag, timestamp, intervalLength, intValue, stringValue);
		}
		/// <summary>
		/// This overload omits tag and stringValue, and the subclass constructor decides their
		/// contents.
		/// </summary>
		public static EventStatisticValid Create(System.Int32 timestamp, System.Int32 intervalLength, System.Int32 intValue)
		{
				return new EventStatisticValidData(timestamp, intervalLength, intValue);
		}
		#endregion

		#region IDENTIFICATION

        public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Id is non-virtual and constant-backed, so every instance reports 9.
		/// </summary>
		public int Id
		{
			get { return MessageId; }
		}

		#endregion

		/// <summary>
		/// This override delegates to the abstract overload with both flags set to true.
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
			get { return protId; }
		}

		#endregion
	}

}
