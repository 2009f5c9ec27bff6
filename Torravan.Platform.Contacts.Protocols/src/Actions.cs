/*
 * Binds decoded key/value pairs onto contact-server request and event messages, with one IAction
 * class for each message field. CheckConditions checks that the context's CurrentObject is the
 * expected message type and that the value has the expected type or is null. PerformAction casts
 * the value and stores it. Strings are assigned as they are, ints are wrapped in NullableInt, and
 * booleans and the data-source enum are converted from strings. Default actions put leftover keys
 * into OtherFields. List actions append to collections that they create when first needed, and the
 * criteria actions return a child context whose CurrentObject is the new entry.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;

	/// <summary>
	/// Sets SubscriberId on a RequestIdentifyContact. The guard allows only a string or null, so
	/// the cast in PerformAction cannot fail on type.
	/// </summary>
	internal class RequestIdentifyContactSubscriberIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestIdentifyContact)ctx.CurrentObject).SubscriberId = ((String)(val));
			// Every scalar and default action sets ListParsed to true after storing its value. The
			// list-appending actions further down never set it.
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			// A null value passes this check and is stored as a null SubscriberId.
			return (ctx.CurrentObject is Requests.RequestIdentifyContact && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Same pattern as the subscriber action, but the value goes to MediaType, still as a raw
	/// string.
	/// </summary>
	internal class RequestIdentifyContactMediaTypeAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestIdentifyContact)ctx.CurrentObject).MediaType = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestIdentifyContact && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Catch-all for RequestIdentifyContact. Its guard tests only the message type, so it accepts
	/// any key and any value type, including KeyValueCollection or null.
	/// </summary>
	internal class RequestIdentifyContactDefaultAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			// OtherFields is created on first use, so it stays null on a request that never
			// reaches this action.
			if (((Requests.RequestIdentifyContact)ctx.CurrentObject).OtherFields == null) {
				((Requests.RequestIdentifyContact)ctx.CurrentObject).OtherFields = new KeyValueCollection();
			}
			((Requests.RequestIdentifyContact)ctx.CurrentObject).OtherFields.Add(key, val);
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// Because this guard is looser than the field-specific guards, it also returns true for
		/// keys those actions handle.
		/// </summary>
		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestIdentifyContact);
		}
	}

	/// <summary>
	/// Reads NumberOfContactsFound as a boxed int, unboxes it, and wraps it in NullableInt. For
	/// example, a value of 3 becomes a NullableInt holding 3.
	/// </summary>
	internal class EventIdentifyContactNumberOfContactsFoundAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Events.EventIdentifyContact)ctx.CurrentObject).NumberOfContactsFound = ((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Events.EventIdentifyContact && (val is int || (val == null)));
		}
	}

	/// <summary>
	/// Builds ContactIdList one value at a time, where each call appends one string. Two calls
	/// carrying "a" and then "b" leave two entries.
	/// </summary>
	internal class EventIdentifyContactContactIdListAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			StringList it = ((Events.EventIdentifyContact)ctx.CurrentObject).ContactIdList;
			// The list is created and attached on the first value only, and later calls reuse the
			// same instance.
			if (it == null) {
				it = new StringList();
				((Events.EventIdentifyContact)ctx.CurrentObject).ContactIdList = it;
			}
			it.Add(((String)(val)));
			// Returns the same context and does not set ListParsed.
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Events.EventIdentifyContact && (val is String || (val == null || val is String)));
		}
	}

	/// <summary>
	/// ContactCreated comes in as a string, which BoolConverter.ToBool turns into a bool. That is
	/// why the guard tests for String and not bool.
	/// </summary>
	internal class EventIdentifyContactContactCreatedAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Events.EventIdentifyContact)ctx.CurrentObject).ContactCreated = ((BoolConverter.ToBool((String)val)));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Events.EventIdentifyContact && (val is String || (val == null)));
		}
	}

	internal class EventIdentifyContactContactIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Events.EventIdentifyContact)ctx.CurrentObject).ContactId = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Events.EventIdentifyContact && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Catch-all for EventIdentifyContact. Any key and value is added to OtherFields, which is
	/// created the first time this action runs.
	/// </summary>
	internal class EventIdentifyContactDefaultAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			if (((Events.EventIdentifyContact)ctx.CurrentObject).OtherFields == null) {
				((Events.EventIdentifyContact)ctx.CurrentObject).OtherFields = new KeyValueCollection();
			}
			((Events.EventIdentifyContact)ctx.CurrentObject).OtherFields.Add(key, val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is Events.EventIdentifyContact;
		}
	}

	/// <summary>
	/// Sets Reason on a RequestStopInteraction from a string or null.
	/// </summary>
	internal class RequestStopInteractionReasonAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestStopInteraction)ctx.CurrentObject).Reason = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestStopInteraction && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Delete is sent as a string and converted with BoolConverter.ToBool, like ContactCreated on
	/// the identify event.
	/// </summary>
	internal class RequestStopInteractionDeleteAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestStopInteraction)ctx.CurrentObject).Delete = ((BoolConverter.ToBool((String)val)));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestStopInteraction && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Sets InteractionId directly from the string value.
	/// </summary>
	internal class RequestStopInteractionInteractionIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestStopInteraction)ctx.CurrentObject).InteractionId = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestStopInteraction && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Sets InteractionType directly from the string value.
	/// </summary>
	internal class RequestStopInteractionInteractionTypeAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestStopInteraction)ctx.CurrentObject).InteractionType = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestStopInteraction && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Sets MediaType on a RequestStopInteraction. The field name matches the identify request's,
	/// but the guard ties this action to this message type only.
	/// </summary>
	internal class RequestStopInteractionMediaTypeAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestStopInteraction)ctx.CurrentObject).MediaType = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestStopInteraction && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// TenantId comes in as a boxed int and is stored as NullableInt.
	/// </summary>
	internal class RequestStopInteractionTenantIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestStopInteraction)ctx.CurrentObject).TenantId = ((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestStopInteraction && (val is int || (val == null)));
		}
	}

	/// <summary>
	/// Sets SubscriberId on a RequestStopInteraction from a string or null.
	/// </summary>
	internal class RequestStopInteractionSubscriberIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestStopInteraction)ctx.CurrentObject).SubscriberId = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestStopInteraction && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Catch-all for RequestStopInteraction. It works like the other default actions and fills
	/// OtherFields, creating it when first needed.
	/// </summary>
	internal class RequestStopInteractionDefaultAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			if (((Requests.RequestStopInteraction)ctx.CurrentObject).OtherFields == null) {
				((Requests.RequestStopInteraction)ctx.CurrentObject).OtherFields = new KeyValueCollection();
			}
			((Requests.RequestStopInteraction)ctx.CurrentObject).OtherFields.Add(key, val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is Requests.RequestStopInteraction;
		}
	}

	/// <summary>
	/// AgentId is a boxed int that is unboxed and wrapped in NullableInt.
	/// </summary>
	internal class RequestGetAgentStdRespFavoritesAgentIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestGetAgentStdRespFavorites)ctx.CurrentObject).AgentId = ((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestGetAgentStdRespFavorites && (val is int || (val == null)));
		}
	}

	/// <summary>
	/// Appends one entry to StandardResponses on each call. The list is created on the first call
	/// and ListParsed is left alone.
	/// </summary>
	internal class EventGetAgentStdRespFavoritesStdRespAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			StringList it = ((Events.EventGetAgentStdRespFavorites)ctx.CurrentObject).StandardResponses;
			if (it == null) {
				it = new StringList();
				((Events.EventGetAgentStdRespFavorites)ctx.CurrentObject).StandardResponses = it;
			}
			it.Add(((String)(val)));
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Events.EventGetAgentStdRespFavorites && (val is String || (val == null || val is String)));
		}
	}

	/// <summary>
	/// AgentId on the add-favorite request uses the same int-to-NullableInt conversion.
	/// </summary>
	internal class RequestAddAgentStdRespFavoriteAgentIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestAddAgentStdRespFavorite)ctx.CurrentObject).AgentId = ((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestAddAgentStdRespFavorite && (val is int || (val == null)));
		}
	}

	/// <summary>
	/// On this request StandardResponse is a single string, not the list used by the favorites
	/// event.
	/// </summary>
	internal class RequestAddAgentStdRespFavoriteStdRespAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestAddAgentStdRespFavorite)ctx.CurrentObject).StandardResponse = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestAddAgentStdRespFavorite && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// AgentId on the delete-favorite request uses the same int-to-NullableInt conversion.
	/// </summary>
	internal class RequestDeleteAgentStdRespFavoriteAgentIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestDeleteAgentStdRespFavorite)ctx.CurrentObject).AgentId = ((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestDeleteAgentStdRespFavorite && (val is int || (val == null)));
		}
	}

	/// <summary>
	/// DeleteAll is sent as a string and converted with BoolConverter.ToBool.
	/// </summary>
	internal class RequestDeleteAgentStdRespFavoriteDeleteAllAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestDeleteAgentStdRespFavorite)ctx.CurrentObject).DeleteAll = ((BoolConverter.ToBool((String)val)));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestDeleteAgentStdRespFavorite && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Sets the single StandardResponse string on the delete request.
	/// </summary>
	internal class RequestDeleteAgentStdRespFavoriteStdRespAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestDeleteAgentStdRespFavorite)ctx.CurrentObject).StandardResponse = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestDeleteAgentStdRespFavorite && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// TenantId for the list query, stored as NullableInt.
	/// </summary>
	internal class RequestInteractionListGetTenantIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestInteractionListGet)ctx.CurrentObject).TenantId = ((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestInteractionListGet && (val is int || (val == null)));
		}
	}

	/// <summary>
	/// Sets SubscriberId on the list query from a string or null.
	/// </summary>
	internal class RequestInteractionListGetSubscriberIdAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestInteractionListGet)ctx.CurrentObject).SubscriberId = ((String)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestInteractionListGet && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// PageMaxSize arrives as a boxed int. For example, 50 is stored as a NullableInt holding 50.
	/// </summary>
	internal class RequestInteractionListGetPageMaxSizeAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestInteractionListGet)ctx.CurrentObject).PageMaxSize = ((NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestInteractionListGet && (val is int || (val == null)));
		}
	}

	/// <summary>
	/// DataSource comes in as a string and is mapped to its enum value by
	/// DataSourceTypeEnumConverter.ToEnum.
	/// </summary>
	internal class RequestInteractionListGetDataSourceAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			((Requests.RequestInteractionListGet)ctx.CurrentObject).DataSource = ((DataSourceTypeEnumConverter.ToEnum((String)val)));
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestInteractionListGet && (val is String || (val == null)));
		}
	}

	/// <summary>
	/// Adds one search criterion per call. The value must be a KeyValueCollection, which
	/// BaseSearchCriteria.Resolve turns into a BaseSearchCriteria.
	/// </summary>
	internal class RequestInteractionListGetSearchCriteriaAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			SearchCriteriaCollection it = ((Requests.RequestInteractionListGet)ctx.CurrentObject).SearchCriteria;
			// The collection is created and attached to the request on the first criterion and
			// reused after that.
			if (it == null) {
				it = new SearchCriteriaCollection();
				((Requests.RequestInteractionListGet)ctx.CurrentObject).SearchCriteria = it;
			}
			// The child context carries the new criterion, so the parent context's CurrentObject
			// stays the request.
			UnmarshalContext myctx = ctx.CreateChildContext();
			myctx.CurrentObject = BaseSearchCriteria.Resolve(((KeyValueCollection)(val)));
			// The criterion is added to the collection before the context is returned, so it is
			// already listed when the child context is used.
			it.Add(((BaseSearchCriteria)(myctx.CurrentObject)));
			// Unlike the other actions, this returns the child context, not ctx, so the caller
			// receives the criterion as the current object.
			return myctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestInteractionListGet && (val is KeyValueCollection || (val == null)));
		}
	}

	/// <summary>
	/// Adds one sort criterion per call. The value is only type-checked and never read here, so the
	/// new SortCriteria starts out as a fresh default instance.
	/// </summary>
	internal class RequestInteractionListGetSortCriteriaAction : IAction {
		public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx) {
			SortCriteriaCollection it = ((Requests.RequestInteractionListGet)ctx.CurrentObject).SortCriteria;
			if (it == null) {
				it = new SortCriteriaCollection();
				((Requests.RequestInteractionListGet)ctx.CurrentObject).SortCriteria = it;
			}
			// A child context is used for the same reason as in the search-criteria action: the
			// request stays the parent's current object.
			UnmarshalContext myctx = ctx.CreateChildContext();
			myctx.CurrentObject = new SortCriteria();
			it.Add(((SortCriteria)(myctx.CurrentObject)));
			// Returns the child context, whose CurrentObject is the SortCriteria just added.
			return myctx;
		}

		public bool CheckConditions(String key, Object val, UnmarshalContext ctx) {
			return (ctx.CurrentObject is Requests.RequestInteractionListGet && (val is KeyValueCollection || (val == null)));
		}
	}
}
