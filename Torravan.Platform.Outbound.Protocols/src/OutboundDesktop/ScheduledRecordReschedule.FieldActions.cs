/*
 * Sets ApplicationId and CampaignName on a ScheduledRecordReschedule during unmarshalling. Each
 * action's test requires that message type and, respectively, a boxed int or a string, with null
 * allowed. Each store also sets ctx.ListParsed.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;

	internal class ScheduledRecordRescheduleGSW_APPLICATION_IDAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Unboxes the int and converts it to NullableInt; a boxed 4 is stored as NullableInt 4.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ScheduledRecordReschedule)ctx.CurrentObject).ApplicationId = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is ScheduledRecordReschedule) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class ScheduledRecordRescheduleGSW_CAMPAIGN_NAMEAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ScheduledRecordReschedule)ctx.CurrentObject).CampaignName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is ScheduledRecordReschedule) && (val is string || val == null);
		}

		#endregion IAction implementation
	}
}
