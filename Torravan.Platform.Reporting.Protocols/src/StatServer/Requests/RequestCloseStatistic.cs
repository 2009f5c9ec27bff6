/*
 * Defines the abstract request that closes a statistic by its statistic id, under message id 1028.
 * Create returns the concrete RequestCloseStatisticData, either empty or with the id set. The
 * name, id, endpoint, protocol id and protocol description come from this base class. Field
 * storage, access by name and the detailed text form are left to the concrete type.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestCloseStatistic : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestCloseStatistic Create()
		{
			return new RequestCloseStatisticData();
		}

		
		public static RequestCloseStatistic Create(Int32 statisticId)
		{
			return new RequestCloseStatisticData(statisticId);
		}

		
		public const string MessageName = "RequestCloseStatistic";

		
		/// <summary>
		/// The Id property returns this constant, so every instance reports the same value whatever
		/// its fields contain.
		/// </summary>
		public const Int32 MessageId = 1028;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 StatisticId { get;set; }

		
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		/// <summary>
		/// Access to fields by name, implemented by the concrete type alongside Contains.
		/// </summary>
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestCloseStatistic()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestCloseStatistic Message definition implementation

		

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
