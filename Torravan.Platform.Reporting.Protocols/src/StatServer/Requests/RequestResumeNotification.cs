/*
 * Defines the abstract request that resumes notifications for a statistic, given by its statistic
 * id, under message id 1045. It is the counterpart of the suspend request, whose id is 1044.
 * Create returns RequestResumeNotificationData, either empty or with the id set. This base class
 * supplies the constant name and id, the endpoint and protocol id accessors, and a protocol
 * description captured from StatServerProtocolFactory for each instance.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestResumeNotification : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestResumeNotification Create()
		{
			return new RequestResumeNotificationData();
		}

		
		/// <summary>
		/// Sets only the statistic id; ReferenceId is left to the concrete constructor.
		/// </summary>
		public static RequestResumeNotification Create(Int32 statisticId)
		{
			return new RequestResumeNotificationData(statisticId);
		}

		
		public const string MessageName = "RequestResumeNotification";

		
		public const Int32 MessageId = 1045;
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
		RequestResumeNotification()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestResumeNotification Message definition implementation

		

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
		/// This property is virtual and returns end_point, which is null until something assigns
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
