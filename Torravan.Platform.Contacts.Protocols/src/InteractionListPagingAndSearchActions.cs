/*
 * Fills next-page, release, count and search requests and their events from decoded key/value
 * pairs, with one IAction per field. CheckConditions returns true only when the context's
 * CurrentObject is the expected request, event or element type and the value has the type that
 * PerformAction casts to (int, string or KeyValueCollection); null is also accepted in each case.
 * Scalar actions write the value and return the same context with ListParsed set. Collection
 * actions create their list on first use, append a new element and return a child context that
 * holds it, so DocumentData-level actions apply to the newest document while the parent context
 * keeps the event.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;


#pragma warning disable 1591
namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	/// <summary>
	/// Stores the scroll id string from a next-page request unchanged.
	/// </summary>
	internal class RequestInteractionListGetNextPageScrollIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestInteractionListGetNextPage)ctx.CurrentObject).ScrollId = (string)val;
			// ListParsed is set on the same context that is returned, so the flag travels with the
			// context used for the next key.
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// Returns false for a RequestInteractionListRelease even though it also carries a
		/// ScrollId; that request has its own action further down.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestInteractionListGetNextPage) && ((val is string) || (val == null));
		}
	} // class RequestInteractionListGetNextPageScrollIdAction

	internal class RequestInteractionListGetNextPagePageMaxSizeAction : IAction
	{
		/// <summary>
		/// Integers are wrapped in NullableInt before assignment, the same conversion used for
		/// every int field in this file.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestInteractionListGetNextPage)ctx.CurrentObject).PageMaxSize = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestInteractionListGetNextPage) && ((val is int) || (val == null));
		}
	} // class RequestInteractionListGetNextPagePageMaxSizeAction

	/// <summary>
	/// As with the first-page event, HasNext arrives as a string and BoolConverter.ToBool turns it
	/// into a bool.
	/// </summary>
	internal class EventInteractionListGetNextPageHasNextAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventInteractionListGetNextPage)ctx.CurrentObject).HasNext = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventInteractionListGetNextPage) && ((val is string) || (val == null));
		}
	} // class EventInteractionListGetNextPageHasNextAction

	internal class EventInteractionListGetNextPagePageSizeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventInteractionListGetNextPage)ctx.CurrentObject).PageSize = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventInteractionListGetNextPage) && ((val is int) || (val == null));
		}
	} // class EventInteractionListGetNextPagePageSizeAction

	/// <summary>
	/// Mirrors the first-page InteractionData action for the next-page event: each value appends
	/// one InteractionData, and the returned child context becomes the target for that element's
	/// fields.
	/// </summary>
	internal class EventInteractionListGetNextPageInteractionDataAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			InteractionDataList l = ((Events.EventInteractionListGetNextPage)ctx.CurrentObject).InteractionData;
			if (l == null)
			{
				l = new InteractionDataList();
				((Events.EventInteractionListGetNextPage)ctx.CurrentObject).InteractionData = l;
			}
			// The child's CurrentObject is the new element, which is the type the
			// InteractionData-level actions test for.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new InteractionData();
			l.Add((InteractionData)childCtx.CurrentObject);
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventInteractionListGetNextPage) && ((val is KeyValueCollection) || (val == null));
		}
	} // class EventInteractionListGetNextPageInteractionDataAction

	/// <summary>
	/// A release request reads only its scroll id here.
	/// </summary>
	internal class RequestInteractionListReleaseScrollIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestInteractionListRelease)ctx.CurrentObject).ScrollId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestInteractionListRelease) && ((val is string) || (val == null));
		}
	} // class RequestInteractionListReleaseScrollIdAction

	/// <summary>
	/// TenantId on the count request is an int wrapped in NullableInt, while SubscriberId on the
	/// same request is kept as a plain string.
	/// </summary>
	internal class RequestCountInteractionsTenantIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestCountInteractions)ctx.CurrentObject).TenantId = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestCountInteractions) && ((val is int) || (val == null));
		}
	} // class RequestCountInteractionsTenantIdAction

	internal class RequestCountInteractionsSubscriberIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestCountInteractions)ctx.CurrentObject).SubscriberId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestCountInteractions) && ((val is string) || (val == null));
		}
	} // class RequestCountInteractionsSubscriberIdAction

	internal class RequestCountInteractionsDataSourceAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestCountInteractions)ctx.CurrentObject).DataSource = DataSourceTypeEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestCountInteractions) && ((val is string) || (val == null));
		}
	} // class RequestCountInteractionsDataSourceAction

	/// <summary>
	/// Each search criteria value adds one element to SearchCriteria. Unlike the other collection
	/// actions, the element is not constructed empty; it is the object that
	/// BaseSearchCriteria.Resolve returns for the raw KeyValueCollection.
	/// </summary>
	internal class RequestCountInteractionsSearchCriteriaAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			SearchCriteriaCollection l = ((Requests.RequestCountInteractions)ctx.CurrentObject).SearchCriteria;
			// With three criteria values, the first call creates the collection, and all three
			// Resolve results end up in it in arrival order, each with its own child context.
			if (l == null)
			{
				l = new SearchCriteriaCollection();
				((Requests.RequestCountInteractions)ctx.CurrentObject).SearchCriteria = l;
			}
			UnmarshalContext childCtx = ctx.CreateChildContext();
			// The object is built from the value itself, whereas InteractionData, Attribute and
			// DocumentData start empty; if the result were not a BaseSearchCriteria, the cast on
			// the next line would throw InvalidCastException.
			childCtx.CurrentObject = BaseSearchCriteria.Resolve((KeyValueCollection)val);
			l.Add((BaseSearchCriteria)childCtx.CurrentObject);
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestCountInteractions) && ((val is KeyValueCollection) || (val == null));
		}
	} // class RequestCountInteractionsSearchCriteriaAction

	/// <summary>
	/// The count event's total is stored as a NullableInt.
	/// </summary>
	internal class EventCountInteractionsTotalCountAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventCountInteractions)ctx.CurrentObject).TotalCount = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventCountInteractions) && ((val is int) || (val == null));
		}
	} // class EventCountInteractionsTotalCountAction

	/// <summary>
	/// Each search request field arrives as a separate key: IndexName, SubscriberId, Query and
	/// DefaultFields as strings, and MaxResults and TenantId as integers.
	/// </summary>
	internal class RequestSearchIndexNameAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestSearch)ctx.CurrentObject).IndexName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestSearch) && ((val is string) || (val == null));
		}
	} // class RequestSearchIndexNameAction

	internal class RequestSearchMaxResultsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestSearch)ctx.CurrentObject).MaxResults = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestSearch) && ((val is int) || (val == null));
		}
	} // class RequestSearchMaxResultsAction

	internal class RequestSearchSubscriberIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestSearch)ctx.CurrentObject).SubscriberId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestSearch) && ((val is string) || (val == null));
		}
	} // class RequestSearchSubscriberIdAction

	internal class RequestSearchTenantIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestSearch)ctx.CurrentObject).TenantId = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestSearch) && ((val is int) || (val == null));
		}
	} // class RequestSearchTenantIdAction

	internal class RequestSearchQueryAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestSearch)ctx.CurrentObject).Query = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestSearch) && ((val is string) || (val == null));
		}
	} // class RequestSearchQueryAction

	internal class RequestSearchDefaultFieldsAction : IAction
	{
		/// <summary>
		/// DefaultFields is kept as a single string; nothing here splits it into separate field
		/// names.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Requests.RequestSearch)ctx.CurrentObject).DefaultFields = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Requests.RequestSearch) && ((val is string) || (val == null));
		}
	} // class RequestSearchDefaultFieldsAction

	/// <summary>
	/// FoundDocuments and ReturnedDocuments are separate integer fields, and nothing here relates
	/// them to each other or to the length of Documents.
	/// </summary>
	internal class EventSearchFoundDocumentsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventSearch)ctx.CurrentObject).FoundDocuments = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventSearch) && ((val is int) || (val == null));
		}
	} // class EventSearchFoundDocumentsAction

	internal class EventSearchReturnedDocumentsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventSearch)ctx.CurrentObject).ReturnedDocuments = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventSearch) && ((val is int) || (val == null));
		}
	} // class EventSearchReturnedDocumentsAction

	/// <summary>
	/// Each document value adds an empty DocumentData to Documents and returns a child context for
	/// it.
	/// </summary>
	internal class EventSearchDocumentsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			DocumentList l = ((Events.EventSearch)ctx.CurrentObject).Documents;
			// The first document creates the list and later documents reuse it, so three values
			// yield three entries in arrival order.
			if (l == null)
			{
				l = new DocumentList();
				((Events.EventSearch)ctx.CurrentObject).Documents = l;
			}
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new DocumentData();
			l.Add((DocumentData)childCtx.CurrentObject);
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is Events.EventSearch) && ((val is KeyValueCollection) || (val == null));
		}
	} // class EventSearchDocumentsAction

	/// <summary>
	/// Acts on the DocumentData held by a child context from EventSearchDocumentsAction, not on the
	/// search event itself.
	/// </summary>
	internal class EventSearchDocumentDataDocumentIndexAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DocumentData)ctx.CurrentObject).DocumentIndex = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DocumentData) && ((val is int) || (val == null));
		}
	} // class EventSearchDocumentDataDocumentIndexAction

	internal class EventSearchDocumentDataBoostFactorAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DocumentData)ctx.CurrentObject).BoostFactor = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// BoostFactor is checked as an int like DocumentIndex, so a boxed double or a numeric
		/// string fails this test.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DocumentData) && ((val is int) || (val == null));
		}
	} // class EventSearchDocumentDataBoostFactorAction

} // namespace Torravan.Platform.Contacts.Protocols.ContactServer
#pragma warning restore 1591
