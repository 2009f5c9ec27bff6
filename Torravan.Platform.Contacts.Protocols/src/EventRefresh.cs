/*
 * Four binding actions copy one integer counter each (Updated, Deleted, Processed, Errors) from a
 * parsed key-value into an EventRefresh under construction. For each class, CheckConditions is the
 * gate: it accepts only when the context's current object is an EventRefresh and the value is an
 * int or null. PerformAction then writes to ctx.CurrentObject, sets ListParsed and hands back the
 * same context. No child context is opened, because each value is a scalar and not a nested
 * collection.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// -------------------------------------------------------
	//  .Net wrappers on Response Event definitions
	// -------------------------------------------------------
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Contacts.Protocols.Internal;
	/// <summary >
	/// Total number of items that have been successfully updated since this refresh request attached to CS.
	/// </summary>
	internal class EventRefreshUpdatedAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		/// Unboxes val to int, wraps it as NullableInt and stores it on Updated; a value of 42
		/// leaves Updated holding 42.
		/// </summary>
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh)ctx.CurrentObject).Updated = (NullableInt)(int)val;
			// Every action in this file sets this flag right after storing its value.
			ctx.ListParsed = true;
			// Returns the incoming context, not a child, so later keys still bind against the same
			// EventRefresh.
			return ctx;
		}

		/// <summary>
		/// Type check only; the key is ignored, so choosing which action matches which key happens
		/// outside this class.
		/// </summary>
		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			// A value of any other type, such as a string "5", fails here and PerformAction is not
			// meant to run for it.
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh && ((val is int) || val == null);
		}
	}

	/// <summary >
	/// Total number of items that have been deleted since this refresh request attached to CS.
	/// </summary>
	internal class EventRefreshDeletedAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		/// Same pattern as the Updated action, but the value lands on Deleted.
		/// </summary>
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh)ctx.CurrentObject).Deleted = (NullableInt)(int)val;
			// Set exactly as in the other counters.
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// The same EventRefresh-and-int-or-null check as the other three actions.
		/// </summary>
		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh && ((val is int) || val == null);
		}
	}

	/// <summary >
	/// Total number of items that have been processed since this refresh request attached to CS.
	/// </summary>
	internal class EventRefreshProcessedAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		/// Stores the processed count on Processed, using the same unbox-and-wrap as above.
		/// </summary>
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh)ctx.CurrentObject).Processed = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// Accepts only an EventRefresh target with an int or null value.
		/// </summary>
		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh && ((val is int) || val == null);
		}
	}

	/// <summary >
	/// Total number of errors. This value might be greater than that value for _Persistents_.
	/// </summary>
	internal class EventRefreshErrorsAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		/// Stores the error total on Errors; the summary notes it may exceed the count for
		/// Persistents, so no bound against other counters is enforced here.
		/// </summary>
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh)ctx.CurrentObject).Errors = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// Same gate as the other counters.
		/// </summary>
		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh && ((val is int) || val == null);
		}
	}

}
