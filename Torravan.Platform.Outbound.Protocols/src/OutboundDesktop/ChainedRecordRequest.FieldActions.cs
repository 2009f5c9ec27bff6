/*
 * Rebuilds a ChainedRecordRequest from unmarshalled pairs. Each IAction checks that
 * ctx.CurrentObject is a ChainedRecordRequest and that the value has the expected type or is null,
 * then stores it and sets ctx.ListParsed. RecordHandle and ApplicationId take boxed ints and
 * CampaignName takes a string. The AGENT_REQ_TYPE action accepts a string without storing it.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;

	internal class ChainedRecordRequestGSW_AGENT_REQ_TYPEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// No-op: returns ctx with the request and ListParsed unchanged.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is ChainedRecordRequest) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class ChainedRecordRequestGSW_RECORD_HANDLEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// A boxed handle such as 42 is unboxed and stored as NullableInt 42; a string "42" would
		/// already have failed CheckConditions.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ChainedRecordRequest)ctx.CurrentObject).RecordHandle = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is ChainedRecordRequest) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class ChainedRecordRequestGSW_APPLICATION_IDAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Same unboxing and NullableInt conversion as RecordHandle, applied to the application id.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ChainedRecordRequest)ctx.CurrentObject).ApplicationId = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is ChainedRecordRequest) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class ChainedRecordRequestGSW_CAMPAIGN_NAMEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// A null val passes the test and sets CampaignName to null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ChainedRecordRequest)ctx.CurrentObject).CampaignName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is ChainedRecordRequest) && (val is string || val == null);
		}

		#endregion IAction implementation
	}
}
