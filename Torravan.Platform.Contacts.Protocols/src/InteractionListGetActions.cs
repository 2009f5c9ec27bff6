/*
 * Fills interaction-list request and event objects from decoded key/value pairs, with one IAction
 * per field. In each action, CheckConditions returns true only when the context's CurrentObject
 * and the value have the types that its PerformAction casts to, and PerformAction writes the value
 * into that object. Scalar actions return the same context with ListParsed set. List actions
 * append a new InteractionData or Attribute and return a child context whose CurrentObject is that
 * element, so the item-level actions here, which test for InteractionData, act on the newest
 * element.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;


#pragma warning disable 1591
namespace Torravan.Platform.Contacts.Protocols.ContactServer {

	/// <summary>
	/// Collects repeated string values into the request's AttributeList in arrival order.
	/// </summary>
	internal class RequestInteractionListGetAttributeListAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			var l = ((Requests.RequestInteractionListGet)ctx.CurrentObject).AttributeList;
			// The list is created on the first value and reused afterwards, so the values "a" then
			// "b" give ["a", "b"] and the second does not replace the first.
			if (l == null)
			{
				l = new StringList();
				((Requests.RequestInteractionListGet)ctx.CurrentObject).AttributeList = l;
			}
			l.Add((string)val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Null passes this check as well as strings, and the string cast in PerformAction lets
			// null through unchanged.
			return (ctx.CurrentObject is Requests.RequestInteractionListGet) && ((val == null) || (val is string));
		}
	} // class RequestInteractionListGetAttributeListAction

	internal class RequestInteractionListGetEntityTypeIdAction : IAction
	{
		/// <summary>
		/// The raw int is wrapped in NullableInt and then mapped to an entity type by
		/// EntityTypesEnumConverter before it is stored.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestInteractionListGet)ctx.CurrentObject).EntityTypeId = EntityTypesEnumConverter.ToEnum((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestInteractionListGet) && ((val is int) || (val == null));
		}
	} // class RequestInteractionListGetEntityTypeIdAction

	internal class EventInteractionListGetHasNextAction : IAction
	{
		/// <summary>
		/// HasNext arrives as a string and is turned into a bool by BoolConverter.ToBool.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventInteractionListGet)ctx.CurrentObject).HasNext = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventInteractionListGet) && ((val is string) || (val == null));
		}
	} // class EventInteractionListGetHasNextAction

	internal class EventInteractionListGetPageSizeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventInteractionListGet)ctx.CurrentObject).PageSize = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventInteractionListGet) && ((val is int) || (val == null));
		}
	} // class EventInteractionListGetPageSizeAction

	internal class EventInteractionListGetScrollIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventInteractionListGet)ctx.CurrentObject).ScrollId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventInteractionListGet) && ((val is string) || (val == null));
		}
	} // class EventInteractionListGetScrollIdAction

	/// <summary>
	/// Each InteractionData value starts one new element of the event's list, and the returned
	/// child context makes that element the target of the keys that follow.
	/// </summary>
	internal class EventInteractionListGetInteractionDataAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			InteractionDataList l = ((Events.EventInteractionListGet)ctx.CurrentObject).InteractionData;
			// With two InteractionData values, the first call creates the list and adds element 0,
			// and the second reuses the list and adds element 1, each with its own child context.
			if (l == null)
			{
				l = new InteractionDataList();
				((Events.EventInteractionListGet)ctx.CurrentObject).InteractionData = l;
			}
			// A child context is used so that the parent context keeps the event as its
			// CurrentObject; returning ctx instead would leave the event as the target, and the
			// InteractionData checks below would reject the item keys.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new InteractionData();
			// The element is added before any of its fields are set, so it appears in the list
			// even if no field keys follow.
			l.Add((InteractionData)childCtx.CurrentObject);
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventInteractionListGet) && ((val is KeyValueCollection) || (val == null));
		}
	} // class EventInteractionListGetInteractionDataAction

	internal class EventInteractionListGetInteractionDataContactIndexAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionData)ctx.CurrentObject).ContactIndex = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Tests the child context's InteractionData, not the event that owns the list.
			return (ctx.CurrentObject is InteractionData) && ((val is int) || (val == null));
		}
	} // class EventInteractionListGetInteractionDataContactIndexAction

	internal class EventInteractionListGetInteractionDataIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionData)ctx.CurrentObject).Id = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is InteractionData) && ((val is string) || (val == null));
		}
	} // class EventInteractionListGetInteractionDataIdAction

	/// <summary>
	/// The same pattern one level deeper: each Attribute value adds a new Attribute to the current
	/// InteractionData and returns a child context for it.
	/// </summary>
	internal class EventInteractionListGetInteractionDataAttributeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			InteractionAttributeList l = ((InteractionData)ctx.CurrentObject).Attributes;
			if (l == null)
			{
				l = new InteractionAttributeList();
				((InteractionData)ctx.CurrentObject).Attributes = l;
			}
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new Attribute();
			l.Add((Attribute)childCtx.CurrentObject);
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is InteractionData) && ((val is KeyValueCollection) || (val == null));
		}
	} // class EventInteractionListGetInteractionDataAttributeAction

} // namespace Torravan.Platform.Contacts.Protocols.ContactServer
#pragma warning restore 1591
