/*
 * Defines the abstract request that opens a statistic, under message id 1034. It pairs a statistic
 * object and metric with a Notification setting, an extensions collection and a tag. The Create
 * overloads return RequestOpenStatisticData, with either all five values or just the object,
 * metric and notification. This base adds the fixed name and id, the endpoint and protocol id
 * accessors, and a protocol description read from StatServerProtocolFactory for each new instance.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestOpenStatistic : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestOpenStatistic Create()
		{
			return new RequestOpenStatisticData();
		}

		
		public static RequestOpenStatistic Create(StatisticObject statisticObject, StatisticMetric statisticMetric, Notification notification, KeyValueCollection extensions, Int32 tag)
		{
			return new RequestOpenStatisticData(statisticObject, statisticMetric, notification, extensions, tag);
		}

		
		/// <summary>
		/// This three-argument overload leaves Extensions and Tag to the concrete constructor.
		/// </summary>
		public static RequestOpenStatistic Create(StatisticObject statisticObject, StatisticMetric statisticMetric, Notification notification)
		{
			return new RequestOpenStatisticData(statisticObject, statisticMetric, notification);
		}

		
		public const string MessageName = "RequestOpenStatistic";

		
		public const Int32 MessageId = 1034;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract StatisticObject StatisticObject { get;set; }

		
		public abstract StatisticMetric StatisticMetric { get;set; }

		
		public abstract Notification Notification { get;set; }

		
		public abstract KeyValueCollection Extensions { get;set; }

		
		public abstract Int32 Tag { get;set; }

		
		/// <summary>
		/// Set by the field initializer before any constructor body runs, so even instances made by
		/// the parameterless Create carry the StatServer protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// The constructor is internal, so subclasses stay in this assembly.
		/// </summary>
		internal
		RequestOpenStatistic()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestOpenStatistic Message definition implementation

		

		public string Name
		{
			get { return MessageName; }
		}

		
		/// <summary>
		/// Returns the constant MessageId, which is the same for every instance.
		/// </summary>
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
