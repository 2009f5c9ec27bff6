/*
 * Defines the abstract request that suspends notifications for a statistic, identified by its
 * statistic id, under message id 1044. RequestResumeNotification, with id 1045, has the same
 * shape. Create returns RequestSuspendNotificationData, either empty or with the id set. This base
 * provides the fixed name and id, the endpoint and protocol id accessors, and the protocol
 * description read from StatServerProtocolFactory when an instance is built.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestSuspendNotification : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestSuspendNotification Create()
		{
			return new RequestSuspendNotificationData();
		}

		
		public static RequestSuspendNotification Create(Int32 statisticId)
		{
			return new RequestSuspendNotificationData(statisticId);
		}

		
		public const string MessageName = "RequestSuspendNotification";

		
		public const Int32 MessageId = 1044;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 StatisticId { get;set; }

		
		/// <summary>
		/// Captured at construction; reassigning the factory's static field later leaves existing
		/// messages unchanged.
		/// </summary>
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestSuspendNotification()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestSuspendNotification Message definition implementation

		

		public string Name
		{
			get { return MessageName; }
		}

		
		public int Id
		{
			get { return MessageId; }
		}

		
		/// <summary>
		/// Delegates to ToString(true, true).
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
