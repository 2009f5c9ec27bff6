/*
 * Defines the abstract shape of a StatServer event-info record: a tag, a timestamp, an interval
 * length, an integer value and a string value, plus a reference id, with field access by name and
 * a text form controlled by two flags. Callers get instances only through the static Create
 * overloads, which build the concrete SEventInfoData type. Unlike the request messages here, it
 * carries no message id, endpoint or protocol description.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	internal abstract class SEventInfo : AbstractMessageBase, IComplexClass
	{
		
		public static SEventInfo Create()
		{
			return new SEventInfoData();
		}

		
		public static SEventInfo Create(Int32 tag, Int32 timestamp, Int32 intervalLength, Int32 intValue, string stringValue)
		{
			return new SEventInfoData(tag, timestamp, intervalLength, intValue, stringValue);
		}

		
		/// <summary>
		/// This shorter overload takes only the timestamp, interval length and integer value. The
		/// tag and string value are left to the SEventInfoData constructor.
		/// </summary>
		public static SEventInfo Create(Int32 timestamp, Int32 intervalLength, Int32 intValue)
		{
			return new SEventInfoData(timestamp, intervalLength, intValue);
		}

		
		public const string MessageName = "SEventInfo";

	
		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 Tag { get;set; }

		
		public abstract Int32 Timestamp { get;set; }

		
		public abstract Int32 IntervalLength { get;set; }

		
		public abstract Int32 IntValue { get;set; }

		
		public abstract string StringValue { get;set; }

		/// <summary>
		/// This byte array is protected, so only derived types can see it.
		/// </summary>
		protected abstract byte[] VoidValueEx { get;set; }

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// The constructor is internal, so only types in this assembly can derive from this class.
		/// </summary>
		internal
		SEventInfo()
		{
		}
	
		#region	Message fields names implementation

		
		#region	SEventInfo Message definition implementation

		

		public string Name
		{
			get { return MessageName; }
		}

		
		/// <summary>
		/// The default text form passes true for both hide and truncate.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}
		#endregion
		#endregion
	}
}
