/*
 * Defines the abstract dialing-stopped event of the outbound server protocol as abstract, settable
 * properties for campaign, group, dial mode, optimization goal and method, status, request
 * properties, error and schedule script. Callers get instances only from the static Create
 * methods, which return an EventDialingStoppedData object. Generic members report the constant
 * name and id and return the protected endpoint, description and protocol id fields.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	using System;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Commons.Collections;

	[Serializable]
	public abstract class EventDialingStopped : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Public constants

		public const string MessageName = "EventDialingStopped";
		public const int MessageId = 22;
		#endregion

		#region Protected members

		/// <summary>
		/// Null unless a subclass assigns it, since this class never does.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// Stays zero when no subclass sets it, and ProtocolId returns it directly.
		/// </summary>
		protected int protId;
		#endregion

		#region Public properties

		public abstract int ReferenceId { set; get; }		
		public abstract int RequestId { set; get; }		
		public abstract int CampaignId { set; get; }		
		public abstract int GroupId { set; get; }		
		public abstract DialMode DialMode { set; get; }		
		public abstract int OptimizeGoal { set; get; }		
		public abstract GroupCampaignStatus GroupCampaignStatus { set; get; }		
		public abstract OptimizationMethod OptimizeBy { set; get; }		
		public abstract KeyValueCollection RequestProperties { set; get; }		
		public abstract string ErrorMessage { set; get; }		
		public abstract int ErrorCode { set; get; }		
		public abstract int ScheduleScriptId { set; get; }		
		public abstract object this[string name] { set; get; }		
		#endregion

		#region Abstract methods
		
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
		#endregion
	
		#region Protocol support

		/// <summary>
		/// Read from the factory's static field as each instance is constructed.
		/// </summary>
		protected ProtocolDescription protocolDescr = OutboundServerProtocolFactory.protocolDescription;

		/// <summary>
		/// With an internal constructor, this class cannot be subclassed outside its assembly.
		/// </summary>
		internal EventDialingStopped() { }
	
		public static EventDialingStopped Create()
		{
			return new EventDialingStoppedData();
		}

		/// <summary>
		/// Forwards each argument to the data class, and ReferenceId is not included.
		/// </summary>
		public static EventDialingStopped Create(int requestId, int campaignId, int groupId, DialMode dialMode, int optimizeGoal, GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties, string errorMessage, int errorCode, int scheduleScriptId)
		{
			return new EventDialingStoppedData(requestId, campaignId, groupId, dialMode, optimizeGoal, groupCampaignStatus, optimizeBy, requestProperties, errorMessage, errorCode, scheduleScriptId);
		}

		#endregion
	
		#region Generic part
	
		public string Name
		{
			get { return MessageName; } 
		}

		/// <summary>
		/// Returns the constant MessageId, so all instances report 22.
		/// </summary>
		public int Id
		{
			get { return MessageId; }
		}

		/// <summary>
		/// Uses the hide and truncate overload with both flags true.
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
