/*
 * Defines the abstract extended get-statistic request, under message id 1025. It works like the
 * plain get request but uses a StatisticMetricEx, and it adds two strings, a statistic extension
 * and its subcategory, beside the object, extensions and tag. Create returns
 * RequestGetStatisticExData, with either all six values or only the object and extended metric.
 * This base class fixes the name and id and provides the endpoint, the protocol id and a protocol
 * description for each instance.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestGetStatisticEx : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestGetStatisticEx Create()
		{
			return new RequestGetStatisticExData();
		}

		
		public static RequestGetStatisticEx Create(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx, string statisticExtension, string statisticExtensionSubcategory, KeyValueCollection extensions, Int32 tag)
		{
			return new RequestGetStatisticExData(statisticObject, statisticMetricEx, statisticExtension, statisticExtensionSubcategory, extensions, tag);
		}

		
		/// <summary>
		/// This short form passes only the object and extended metric. The extension strings, the
		/// extensions collection and the tag are set by the concrete constructor or later through
		/// the properties.
		/// </summary>
		public static RequestGetStatisticEx Create(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx)
		{
			return new RequestGetStatisticExData(statisticObject, statisticMetricEx);
		}

		
		public const string MessageName = "RequestGetStatisticEx";

		
		public const Int32 MessageId = 1025;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract StatisticObject StatisticObject { get;set; }

		
		public abstract StatisticMetricEx StatisticMetricEx { get;set; }

		
		public abstract string StatisticExtension { get;set; }

		
		public abstract string StatisticExtensionSubcategory { get;set; }

		
		public abstract KeyValueCollection Extensions { get;set; }

		
		public abstract Int32 Tag { get;set; }

		
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// The constructor is internal, which limits derivation to this assembly, so outside code
		/// gets instances only through Create.
		/// </summary>
		internal
		RequestGetStatisticEx()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestGetStatisticEx Message definition implementation

		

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

		
		/// <summary>
		/// This virtual endpoint accessor returns end_point, which is null unless something assigns
		/// it.
		/// </summary>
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
