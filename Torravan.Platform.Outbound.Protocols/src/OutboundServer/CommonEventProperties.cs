/*
 * Defines the abstract shape of the fields shared by outbound server events. Its static Create
 * methods hand back the concrete CommonEventPropertiesData, so callers work only through this base
 * type. Typed properties, a by-name indexer and Contains give two views of the same fields. The
 * parameterless ToString forwards to the two-flag overload that the subclass supplies.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
	/// <summary>
	/// The common fields for Outbound Events
	/// </summary>
	[Serializable]
	public abstract class CommonEventProperties : AbstractMessageBase, IComplexClass
	{
		public const string MessageName = "CommonEventProperties";

		/// <summary>
		/// Internal, so only types in this assembly can derive from this class.
		/// </summary>
		internal CommonEventProperties()
			: base()
		{
		}

		public static CommonEventProperties Create()
		{
			CommonEventProperties instance = new CommonEventPropertiesData();
			return instance;
		}

		/// <summary>
		/// Arguments map one-to-one onto the like-named properties. ReferenceId is not among them,
		/// so it is set separately through its property.
		/// </summary>
		public static CommonEventProperties Create(int requestId, int campaignId, int groupId, DialMode dialMode, int optimizeGoal, GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties, String errorMessage, int errorCode, int scheduleScriptId)
		{
			CommonEventProperties instance = new CommonEventPropertiesData(requestId, campaignId, groupId, dialMode, optimizeGoal, groupCampaignStatus, optimizeBy, requestProperties, errorMessage, errorCode, scheduleScriptId);
			return instance;
		}

		public abstract int ReferenceId
    	{
			get;
			set;
		}

		public abstract int RequestId
    	{
			get;
			set;
		}

		public abstract int CampaignId
    	{
			get;
			set;
		}

		public abstract int GroupId
    	{
			get;
			set;
		}

		public abstract DialMode DialMode
    	{
			get;
			set;
		}

		public abstract int OptimizeGoal
    	{
			get;
			set;
		}

		public abstract GroupCampaignStatus GroupCampaignStatus
    	{
			get;
			set;
		}

		public abstract OptimizationMethod OptimizeBy
    	{
			get;
			set;
		}

		// Values of all Request* parameters
		public abstract KeyValueCollection RequestProperties
    	{
			get;
			set;
		}

		/// <summary>
		/// Parameters EventError only
		/// </summary>
		public abstract String ErrorMessage
    	{
			get;
			set;
		}

		/// <summary>
		/// Parameters EventError only
		/// </summary>
		public abstract int ErrorCode
    	{
			get;
			set;
		}

		/// <summary>
		/// Scheduled scripts have required ScheduleScriptId
		/// </summary>
		public abstract int ScheduleScriptId
    	{
			get;
			set;
		}

		// This property provides dynamic access (read or write) to protocol fields
		public abstract object this[string name]
    	{
			get;
			set;
		}

		/// <summary>
		/// Calls ToString(true, true), so default printing uses the concrete override with both the
		/// hide and truncate flags on.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		public abstract bool Contains(string name);

		public abstract String ToString(bool hide, bool truncate);

		/// <summary>
		/// Returns the constant MessageName rather than the runtime type's name, so instances of
		/// any subclass report "CommonEventProperties".
		/// </summary>
		public string Name
	    {
			get
			{
				return MessageName;
			}
		}
	} // class CommonEventProperties
} // namespace Torravan.Platform.Outbound.Protocols.OutboundServer
