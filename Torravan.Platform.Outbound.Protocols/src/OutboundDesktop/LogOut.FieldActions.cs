/*
 * Fills a LogOut message from unmarshalled pairs. Each action confirms that ctx.CurrentObject is a
 * LogOut and that the value has the expected type or is null. It then stores ApplicationId from a
 * boxed int or CampaignName from a string, and sets ctx.ListParsed. The AGENT_REQ_TYPE action
 * accepts a string and discards it.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;

	internal class LogOutGSW_AGENT_REQ_TYPEAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Discards the value, and ListParsed is not set for this pair.
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is LogOut) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class LogOutGSW_APPLICATION_IDAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// For example, a boxed 1 is unboxed and stored as NullableInt 1.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((LogOut)ctx.CurrentObject).ApplicationId = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is LogOut) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class LogOutGSW_CAMPAIGN_NAMEAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((LogOut)ctx.CurrentObject).CampaignName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is LogOut) && (val is string || val == null);
		}

		#endregion IAction implementation
	}
}
