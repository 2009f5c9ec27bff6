/*
 * Defines the abstract request that sends data on a stream, under message id 1041. It carries a
 * statistic id plus a KeyValueCollection payload. The Create overloads return
 * RequestDataStreamSendData, either empty or filled with both values. This base class adds the
 * fixed name and id, the endpoint and protocol id accessors, and a protocol description captured
 * from StatServerProtocolFactory for each instance.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream
{
	using System;

	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestDataStreamSend : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
	    public static RequestDataStreamSend Create()
		{
			return new RequestDataStreamSendData();
		}

		
	    public static RequestDataStreamSend Create(Int32 statisticId, KeyValueCollection dataStream)
		{
			return new RequestDataStreamSendData(statisticId, dataStream);
		}

		
		public const string MessageName = "RequestDataStreamSend";

		
		public const Int32 MessageId = 1041;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 StatisticId { get;set; }

		
		public abstract KeyValueCollection DataStream { get;set; }

		
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		/// <summary>
		/// This abstract text form takes two flags; the parameterless ToString calls it with both
		/// flags set to true.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestDataStreamSend()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestDataStreamSend Message definition implementation

		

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
			return ToString(true, true);
		}

		
		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		
		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		} 

		
		/// <summary>
		/// Returns protId, which holds 0 until a derived type assigns it.
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		} 

		#endregion
		#endregion
	}
}
