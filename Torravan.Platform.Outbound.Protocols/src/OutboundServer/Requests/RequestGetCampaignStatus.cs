/*
 * Defines the abstract get-campaign-status request of the outbound server protocol, carrying
 * campaign, group and session ids together with request properties. Instances come only from the
 * static Create methods as RequestGetCampaignStatusData objects. Name and Id return this type's
 * constants, and Endpoint, ProtocolDescription and ProtocolId read protected fields.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	using System;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Commons.Collections;

	[Serializable]
	public abstract class RequestGetCampaignStatus : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Public constants

		public const string MessageName = "RequestGetCampaignStatus";
		public const int MessageId = 12;
		#endregion

		#region Protected members

		protected Endpoint end_point = null;
		/// <summary>
		/// Defaults to zero, and ProtocolId returns it unchanged.
		/// </summary>
		protected int protId;
		#endregion

		#region Public properties

		public abstract int ReferenceId { set; get; }		
		public abstract int CampaignId { set; get; }		
		public abstract int GroupId { set; get; }		
		public abstract int SessionId { set; get; }		
		public abstract KeyValueCollection RequestProperties { set; get; }		
		/// <summary>
		/// Lookup by field name is implemented in the subclass, together with Contains.
		/// </summary>
		public abstract object this[string name] { set; get; }		
		#endregion

		#region Abstract methods
		
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
		#endregion
	
		#region Protocol support

		protected ProtocolDescription protocolDescr = OutboundServerProtocolFactory.protocolDescription;

		/// <summary>
		/// An internal constructor limits subclasses to this assembly.
		/// </summary>
		internal RequestGetCampaignStatus() { }
	
		public static RequestGetCampaignStatus Create()
		{
			return new RequestGetCampaignStatusData();
		}

		/// <summary>
		/// The arguments map to properties, and ReferenceId is left for the caller to set.
		/// </summary>
		public static RequestGetCampaignStatus Create(int campaignId, int groupId, int sessionId, KeyValueCollection requestProperties)
		{
			return new RequestGetCampaignStatusData(campaignId, groupId, sessionId, requestProperties);
		}

		#endregion
	
		#region Generic part
	
		public string Name
		{
			get { return MessageName; } 
		}

		/// <summary>
		/// Returns the constant MessageId, so all instances report 12.
		/// </summary>
		public int Id
		{
			get { return MessageId; }
		}

		/// <summary>
		/// Uses the two-argument overload with both flags true.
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
	} 
} 
