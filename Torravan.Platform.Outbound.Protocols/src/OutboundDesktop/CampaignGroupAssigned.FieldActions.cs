/*
 * Fills a CampaignGroupAssigned message from unmarshalled key/value pairs, with one IAction per
 * field. Each CheckConditions requires ctx.CurrentObject to be a CampaignGroupAssigned and the
 * value to be a string, or an int for ApplicationId, or null. The matching PerformAction casts
 * CurrentObject, stores the value, sets ctx.ListParsed and returns the same context. The
 * USER_EVENT action accepts a string but records nothing.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;

	internal class CampaignGroupAssignedGSW_USER_EVENTAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Leaves both the message and ListParsed untouched and returns ctx as received.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is CampaignGroupAssigned) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class CampaignGroupAssignedGSW_APPLICATION_IDAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// val must be a boxed int, as checked below; for example, a boxed 7 is unboxed and stored
		/// as NullableInt 7.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CampaignGroupAssigned)ctx.CurrentObject).ApplicationId = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is CampaignGroupAssigned) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class CampaignGroupAssignedGSW_CAMPAIGN_NAMEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// The string cast accepts null, which sets CampaignName to null rather than skipping the
		/// assignment.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CampaignGroupAssigned)ctx.CurrentObject).CampaignName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is CampaignGroupAssigned) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class CampaignGroupAssignedGSW_CAMPAIGN_DESCRIPTIONAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Description is stored independently of CampaignName, so either can be set without the
		/// other.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CampaignGroupAssigned)ctx.CurrentObject).CampaignDescription = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is CampaignGroupAssigned) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class CampaignGroupAssignedGSW_CAMPAIGN_GROUP_NAMEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Group name and group description come through separate actions, so each is set only when
		/// its own pair is handled.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CampaignGroupAssigned)ctx.CurrentObject).CampaignGroupName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is CampaignGroupAssigned) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class CampaignGroupAssignedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Stored as given; the cast of CurrentObject relies on CheckConditions having passed for
		/// the same context.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CampaignGroupAssigned)ctx.CurrentObject).CampaignGroupDescription = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is CampaignGroupAssigned) && (val is string || val == null);
		}

		#endregion IAction implementation
	}
}
