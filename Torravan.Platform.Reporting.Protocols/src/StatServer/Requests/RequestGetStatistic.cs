/*
 * Defines the abstract request that gets a statistic, under message id 1033. It carries a
 * statistic object, a metric, an extensions collection and a tag. The two Create overloads return
 * RequestGetStatisticData, either with all four values or with just the object and metric. This
 * base supplies the message name and id, the endpoint and protocol id accessors, and the protocol
 * description captured from StatServerProtocolFactory.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestGetStatistic : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestGetStatistic Create()
		{
			return new RequestGetStatisticData();
		}

		
		public static RequestGetStatistic Create(StatisticObject statisticObject, StatisticMetric statisticMetric, KeyValueCollection extensions, Int32 tag)
		{
			return new RequestGetStatisticData(statisticObject, statisticMetric, extensions, tag);
		}

		
		/// <summary>
		/// This short form sets only the object and metric; Extensions and Tag are left to the
		/// RequestGetStatisticData constructor.
		/// </summary>
		public static RequestGetStatistic Create(StatisticObject statisticObject, StatisticMetric statisticMetric)
		{
			return new RequestGetStatisticData(statisticObject, statisticMetric);
		}

		
		public const string MessageName = "RequestGetStatistic";

		
		public const Int32 MessageId = 1033;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract StatisticObject StatisticObject { get;set; }

		
		public abstract StatisticMetric StatisticMetric { get;set; }

		
		public abstract KeyValueCollection Extensions { get;set; }

		
		public abstract Int32 Tag { get;set; }

		
		/// <summary>
		/// Captured for each instance at construction from the factory's static field. Reassigning
		/// that static afterwards leaves existing messages unchanged.
		/// </summary>
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestGetStatistic()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestGetStatistic Message definition implementation

		

		public string Name
		{
			get { return MessageName; }
		}

		
		public int Id
		{
			get { return MessageId; }
		}

		
		/// <summary>
		/// Uses ToString(true, true), so the default text form always passes true for both hide and
		/// truncate.
		/// </summary>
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
