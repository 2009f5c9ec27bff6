/*
 * Defines the abstract request that peeks at a statistic by its statistic id, under message id
 * 1027. Create returns RequestPeekStatisticData, either empty or with the id set. This base
 * supplies the name and id, the endpoint and protocol id accessors, and a protocol description
 * captured from StatServerProtocolFactory. Field storage and the detailed text form belong to the
 * concrete type.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestPeekStatistic : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestPeekStatistic Create()
		{
			return new RequestPeekStatisticData();
		}

		
		/// <summary>
		/// Sets only the statistic id; ReferenceId is left to the concrete constructor.
		/// </summary>
		public static RequestPeekStatistic Create(Int32 statisticId)
		{
			return new RequestPeekStatisticData(statisticId);
		}

		
		public const string MessageName = "RequestPeekStatistic";

		
		public const Int32 MessageId = 1027;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 StatisticId { get;set; }

		
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestPeekStatistic()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestPeekStatistic Message definition implementation

		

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

		
		/// <summary>
		/// Returns the description captured in protocolDescr at construction.
		/// </summary>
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
