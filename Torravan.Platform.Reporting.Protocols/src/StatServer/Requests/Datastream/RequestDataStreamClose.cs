/*
 * Defines the abstract request that asks to close a data stream, identified by a statistic id,
 * under message id 1042. Outside code builds it through Create, which returns the concrete
 * RequestDataStreamCloseData. This base class supplies the fixed name and id, the endpoint and
 * protocol id fields, and the StatServer protocol description captured when each instance is
 * built.
 */
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream
{
	using System;

	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestDataStreamClose : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
	    public static RequestDataStreamClose Create()
		{
			return new RequestDataStreamCloseData();
		}

		
	    /// <summary>
	    /// Sets only the statistic id; ReferenceId is left to the concrete constructor.
	    /// </summary>
	    public static RequestDataStreamClose Create(Int32 statisticId)
		{
			return new RequestDataStreamCloseData(statisticId);
		}

		
		public const string MessageName = "RequestDataStreamClose";

		
		public const Int32 MessageId = 1042;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 StatisticId { get;set; }

		
		/// <summary>
		/// This field initializer runs for every instance at construction, so each message captures
		/// whatever StatServerProtocolFactory.protocolDescription holds at that moment. Reassigning
		/// that static later does not change messages already built.
		/// </summary>
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestDataStreamClose()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestDataStreamClose Message definition implementation

		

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

		
		public int ProtocolId
		{
			get { return protId; }
		} 

		#endregion
		#endregion
	}
}
