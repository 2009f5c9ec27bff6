/*
 * Defines the abstract extended open-statistic request, under message id 1026. It holds a
 * statistic object, a StatisticMetricEx, a Notification, a statistic extension string and its
 * subcategory, an extensions collection and a tag. Create returns RequestOpenStatisticExData, with
 * either all seven values or only the object, extended metric and notification. This base class
 * provides the constant name and id, the endpoint and protocol id accessors, and a protocol
 * description for each instance from StatServerProtocolFactory.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestOpenStatisticEx : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestOpenStatisticEx Create()
		{
			return new RequestOpenStatisticExData();
		}

		
		public static RequestOpenStatisticEx Create(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx, Notification notification, string statisticExtension, string statisticExtensionSubcategory, KeyValueCollection extensions, Int32 tag)
		{
			return new RequestOpenStatisticExData(statisticObject, statisticMetricEx, notification, statisticExtension, statisticExtensionSubcategory, extensions, tag);
		}

		
		/// <summary>
		/// This short overload omits both extension strings, the extensions collection and the tag.
		/// It leaves them to the concrete constructor or to later property sets.
		/// </summary>
		public static RequestOpenStatisticEx Create(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx, Notification notification)
		{
			return new RequestOpenStatisticExData(statisticObject, statisticMetricEx, notification);
		}

		
		public const string MessageName = "RequestOpenStatisticEx";

		
		public const Int32 MessageId = 1026;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract StatisticObject StatisticObject { get;set; }

		
		public abstract StatisticMetricEx StatisticMetricEx { get;set; }

		
		public abstract Notification Notification { get;set; }

		
		public abstract string StatisticExtension { get;set; }

		
		public abstract string StatisticExtensionSubcategory { get;set; }

		
		public abstract KeyValueCollection Extensions { get;set; }

		
		public abstract Int32 Tag { get;set; }

		
		/// <summary>
		/// Captured when each instance is constructed; reassigning
		/// StatServerProtocolFactory.protocolDescription later does not reach existing messages.
		/// </summary>
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestOpenStatisticEx()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestOpenStatisticEx Message definition implementation

		

		public string Name
		{
			get { return MessageName; }
		}

		
		public int Id
		{
			get { return MessageId; }
		}

		
		/// <summary>
		/// The default text form delegates to ToString(true, true).
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		
		/// <summary>
		/// This property is virtual and returns end_point, which is null unless something assigns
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
