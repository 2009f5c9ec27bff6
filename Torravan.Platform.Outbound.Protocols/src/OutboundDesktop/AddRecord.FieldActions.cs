/*
 * Maps each unmarshalled key/value pair onto one field of an AddRecord being rebuilt, with one
 * IAction class per field. Each class pairs a CheckConditions test with a PerformAction. The test
 * requires that the object under construction in ctx.CurrentObject is an AddRecord and that the
 * value has the field's expected CLR type or is null. PerformAction then casts and stores the
 * value, sets ctx.ListParsed and hands back the same context. The AGENT_REQ_TYPE action accepts
 * its value but stores nothing, and the default action collects pairs in OtherFields. None of the
 * tests look at the key, so which action handles which key is decided outside these classes.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;

	internal class AddRecordGSW_AGENT_REQ_TYPEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Accepts the value without storing it and without setting ListParsed, returning the
		/// context exactly as received.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A string or null passes; any other type, such as a boxed int, fails the test, as
			// does a CurrentObject of another message type.
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_CALLING_LISTAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// The cast of CurrentObject is unchecked, so this must only run after CheckConditions
		/// returned true for the same context; a null val passes through the string cast and sets
		/// CallingList to null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).CallingList = (string)val;
			// Every storing action in this file sets this flag, the default one included; only the
			// AGENT_REQ_TYPE action leaves it as it was.
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_PHONEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Stored as given; a null val clears Phone, since the string cast of null yields null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).Phone = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_TZ_NAMEAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).TzName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_PHONE_TYPEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// PhoneTypeEnumConverter.ToEnum turns the string into the enum; what it yields for null or
		/// an unrecognised name is decided in that converter, not here.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).PhoneType = PhoneTypeEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_RECORD_TYPEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Same pattern as PhoneType, with RecordTypeEnumConverter doing the string-to-enum
		/// mapping.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).RecordType = RecordTypeEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_RECORD_STATUSAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Same pattern again, with RecordStatusEnumConverter doing the string-to-enum mapping.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).RecordStatus = RecordStatusEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_CALL_RESULTAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Unboxes val as int, wraps it as NullableInt and lets CallResultEnumConverter map that
		/// number to the enum; for example, a boxed 3 reaches the converter as NullableInt 3.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).CallResult = CallResultEnumConverter.ToEnum((NullableInt) (int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// This is an exact type check: a boxed long or short, or the string "3", fails it even
			// when the number would fit in an int.
			return (ctx.CurrentObject is AddRecord) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_ATTEMPTSAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// A boxed 2 is unboxed to int and converted, so Attempts becomes NullableInt 2.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).Attempts = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_DATE_TIMEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// The string is parsed by DateTimeConverter.ToDateTime; the accepted format is defined by
		/// that converter, not by this action.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).DateTime = DateTimeConverter.ToDateTime((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_CALL_TIMEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// Stored like Attempts: the boxed int is unboxed and converted to NullableInt.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).CallTime = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_FROMAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// From and Until are set by separate actions, each from its own boxed int, so either can
		/// arrive without the other.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).From = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_UNTILAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).Until = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_AGENT_IDAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// The agent id is kept as a string; a numeric-looking value such as "12" is stored as
		/// text, not parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).AgentId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}

	/// <summary>
	/// Catch-all for AddRecord: its test checks only the message type, so it matches any key and
	/// any value, including null and values of types the field actions reject.
	/// </summary>
	internal class AddRecordDefaultAction : IAction
	{
		#region IAction implementation

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// OtherFields is created on first use, so a message with no extra pairs keeps
			// OtherFields null; each later pair is added to that same collection under its own
			// key.
			if (((AddRecord)ctx.CurrentObject).OtherFields == null)
				((AddRecord)ctx.CurrentObject).OtherFields = new KeyValueCollection();
			((AddRecord)ctx.CurrentObject).OtherFields.Add(key, val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_APPLICATION_IDAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// For example, a boxed 10 is stored as NullableInt 10; a string "10" would already have
		/// failed CheckConditions.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).ApplicationId = (NullableInt) (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is int || val == null);
		}

		#endregion IAction implementation
	}

	internal class AddRecordGSW_CAMPAIGN_NAMEAction : IAction
	{
		#region IAction implementation

		/// <summary>
		/// A null val passes the test and sets CampaignName to null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AddRecord)ctx.CurrentObject).CampaignName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is AddRecord) && (val is string || val == null);
		}

		#endregion IAction implementation
	}
}
