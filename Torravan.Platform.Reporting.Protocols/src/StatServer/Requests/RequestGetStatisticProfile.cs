/*
 * Defines the abstract request for a statistic profile, under message id 1029, carrying a
 * StatisticProfile, a reference id and a tag. Create returns RequestGetStatisticProfileData with
 * nothing set, with the profile and tag, or with the profile alone. This base class provides the
 * constant name and id, the endpoint and protocol id accessors, and the protocol description taken
 * from StatServerProtocolFactory when an instance is built.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestGetStatisticProfile : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestGetStatisticProfile Create()
		{
			return new RequestGetStatisticProfileData();
		}

		
		public static RequestGetStatisticProfile Create(StatisticProfile statisticProfile, Int32 tag)
		{
			return new RequestGetStatisticProfileData(statisticProfile, tag);
		}

		
		/// <summary>
		/// This overload takes only the profile; Tag and ReferenceId are not passed and depend on
		/// the concrete constructor.
		/// </summary>
		public static RequestGetStatisticProfile Create(StatisticProfile statisticProfile)
		{
			return new RequestGetStatisticProfileData(statisticProfile);
		}

		
		public const string MessageName = "RequestGetStatisticProfile";

		
		public const Int32 MessageId = 1029;
		protected Endpoint end_point;
		protected int protId;

		public abstract StatisticProfile StatisticProfile { get;set; }

		
		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 Tag { get;set; }

		
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		/// <summary>
		/// Access to fields by name, implemented by the concrete type together with Contains.
		/// </summary>
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestGetStatisticProfile()
		{
		}

		#region	Message fields names implementation

		
		#region	RequestGetStatisticProfile Message definition implementation

		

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
		/// Returns protId, which is 0 until a derived type assigns it.
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		} 

		#endregion
		#endregion
	}
}
