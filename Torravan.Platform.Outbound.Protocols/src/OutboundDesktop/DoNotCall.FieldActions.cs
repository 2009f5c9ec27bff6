/*
 * Populates a DoNotCall message field by field from unmarshalled pairs. Each CheckConditions
 * requires ctx.CurrentObject to be a DoNotCall and the value to have the field's type, with null
 * accepted throughout. Phone, CustomerId, ChainAttr, CampaignName and CallingList take strings,
 * and ApplicationId and RecordHandle take ints. Each PerformAction casts, stores, sets
 * ctx.ListParsed and returns the same context. The AGENT_REQ_TYPE action accepts a string and
 * stores nothing. Every test ignores the key, so routing keys to actions happens outside these
 * classes.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;

	internal class DoNotCallGSW_AGENT_REQ_TYPEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Returns ctx unchanged, so this pair neither sets a field nor sets ListParsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class DoNotCallGSW_PHONEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Phone and CustomerId are filled by independent actions, so a message can carry either,
		/// both or neither.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DoNotCall)ctx.CurrentObject).Phone = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class DoNotCallGSW_CUSTOMER_IDAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DoNotCall)ctx.CurrentObject).CustomerId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class DoNotCallGSW_CHAIN_ATTRAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// ChainAttributeEnumConverter.ToEnum turns the string into the enum; how null or an
		/// unknown name is mapped is decided in that converter.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DoNotCall)ctx.CurrentObject).ChainAttr = ChainAttributeEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class DoNotCallGSW_APPLICATION_IDAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DoNotCall)ctx.CurrentObject).ApplicationId = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class DoNotCallGSW_CAMPAIGN_NAMEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// A null val passes the test and leaves CampaignName null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DoNotCall)ctx.CurrentObject).CampaignName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class DoNotCallGSW_CALLING_LISTAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Stored as given, null included, just like CampaignName.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DoNotCall)ctx.CurrentObject).CallingList = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class DoNotCallGSW_RECORD_HANDLEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// The record handle arrives as a boxed int; for example, a boxed 15 is stored as
		/// NullableInt 15, while a boxed long 15 fails the exact int test below.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DoNotCall)ctx.CurrentObject).RecordHandle = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DoNotCall) && (val is int || val == null);
		}

		#endregion IAction implementation
	}
}
