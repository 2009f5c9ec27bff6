/*
 * Turns contact-server request and event objects, and a few entity attribute types, into
 * KeyValueCollection messages. The object-typed Marshal override is the single entry point. It
 * tests the runtime type against a fixed sequence of "is" checks, casts on the first hit, and
 * returns whatever the overload for that static type returns. It ends with an "as" cast that
 * passes a KeyValueCollection through unchanged and gives null for anything else. The two version
 * overloads show the typed side: each builds a new collection per call and adds only the fields
 * that are set, and neither reads any field of this factory.
 */
using System;
#pragma warning disable 1591

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	public partial class ContactServerFactory : Torravan.Platform.Commons.Collections.Binding.AbstractBindingFactory
	{
	/// <summary>
	/// Dispatches on the runtime type and returns the first match. The checks are plain "is" tests,
	/// so if one listed type ever derived from another, whichever check comes earlier would take
	/// it. Keep a more specific type above its base when adding entries. Each cast picks the typed
	/// overload at compile time, so these calls never come back into this method.
	/// </summary>
	public override Torravan.Platform.Commons.Collections.KeyValueCollection Marshal(object obj)
	{
		// Each request is paired with its event, which keeps the dispatch table easy to scan.
		// Adding a new message type means adding a check here as well as a typed overload.
		// Otherwise the object falls through to the final line and yields null.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetVersion)
		{
			// The cast cannot throw, because the "is" test just above proved the runtime type. The
			// typed overload's result is returned as it is: this method adds no keys, does not
			// check for null, and does not wrap the collection.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetVersion)obj);
		}
		// Every branch from here down has the same shape of one "is" test and one return. So at
		// most one overload runs per call. For example, an EventGetVersion fails the first test,
		// passes this one and returns after two tests, never reaching the checks below.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetVersion)
		{
			// An event and the request it answers are separate types with separate overloads.
			// Nothing in this method links them, so marshalling an event never depends on whether
			// its request was marshalled first.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetVersion)obj);
		}
		// Contact list retrieval is paged. There is a get, a next page and a release for each
		// list, and each has its own request and event overloads. The merge lists at 114 and the
		// interaction lists at 338 follow the same three-step pattern.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestContactListGet)
		{
			// The get, next-page and release steps are three distinct types. Each goes to its own
			// overload, even when two of them refer to the same list.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestContactListGet)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventContactListGet)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventContactListGet)obj);
		}
		// This method keeps no paging state between calls. A next-page object is marshalled only
		// from what the object itself holds, so calling the pages out of order makes no difference
		// here.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestContactListGetNextPage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestContactListGetNextPage)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventContactListGetNextPage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventContactListGetNextPage)obj);
		}
		// Release is dispatched like any other message. It gets no special handling, such as
		// clearing anything, in this method.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestContactListRelease)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestContactListRelease)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventContactListRelease)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventContactListRelease)obj);
		}
		// Checks run from top to bottom, so dispatch time grows with a type's position. A message
		// near the end is first tested against every earlier type, and an unrecognized object is
		// tested against all of them before it reaches the final cast.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetContacts)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetContacts)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetContacts)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetContacts)obj);
		}
		// RequestInsert and RequestInsertInteraction are unrelated as far as this method is
		// concerned. Each is matched only by its own check, and a shared prefix in the name has no
		// effect on dispatch.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInsert)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInsert)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInsert)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInsert)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDelete)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDelete)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDelete)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDelete)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRemoveAllAttributes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRemoveAllAttributes)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRemoveAllAttributes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRemoveAllAttributes)obj);
		}
		// The merge and unmerge pairs are checked apart from each other, with the attribute pairs
		// and EventError between them. The gap changes only how many tests run first, not which
		// overload is chosen.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeContacts)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeContacts)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeContacts)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeContacts)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAttributes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAttributes)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAttributes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAttributes)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateAttributes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateAttributes)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateAttributes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateAttributes)obj);
		}
		// EventError has no matching request. It can answer any request, so it is listed once. It
		// sits between the attribute and merge pairs, and that position only matters if a listed
		// type derives from it.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventError)
		{
			// The error object is the only input here. The request it answers plays no part in
			// choosing or running this overload.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventError)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUnMergeContacts)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUnMergeContacts)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUnMergeContacts)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUnMergeContacts)obj);
		}
		// This pair starts the second get, next page and release family. It has six checks in all,
		// one request and one event per step, in the same order as the contact-list family above.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeListGet)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeListGet)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeListGet)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeListGet)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeListGetNextPage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeListGetNextPage)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeListGetNextPage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeListGetNextPage)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeListRelease)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestMergeListRelease)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeListRelease)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventMergeListRelease)obj);
		}
		// The interaction messages from here through the stop and status pairs all route to typed
		// overloads in the same way. Only the dispatch order differs between them.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetInteractionsForContact)
		{
			// If the typed overload for a listed type were removed while its check stayed, this
			// call would bind to Marshal(object) instead. That call would match the same check
			// again and recurse without end, so a check and its overload must be removed together.
			// Renaming a listed type, by contrast, breaks the build at the cast.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetInteractionsForContact)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetInteractionsForContact)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetInteractionsForContact)obj);
		}
		// The request and the event for inserting an interaction are not adjacent. The six
		// attribute checks that follow sit between them.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInsertInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInsertInteraction)obj);
		}
		// The entity attribute types have no namespace prefix, so they resolve within this
		// namespace. They sit between the insert-interaction request and event. The position has
		// no effect on which overload runs unless these types share a hierarchy with a listed
		// message.
		if (obj is EmailInEntityAttributes)
		{
			// Entity attribute objects are accepted by the same entry point as whole messages. A
			// caller holding only an attribute object can pass it here and get a collection back
			// without wrapping it in a request.
			return Marshal((EmailInEntityAttributes)obj);
		}
		if (obj is EmailOutEntityAttributes)
		{
			return Marshal((EmailOutEntityAttributes)obj);
		}
		if (obj is ChatEntityAttributes)
		{
			return Marshal((ChatEntityAttributes)obj);
		}
		// PhoneCallEntityAttributes is checked well before RequestFindOrCreatePhoneCall. The
		// similar wording does not matter: only an actual inheritance link between the two types
		// would let this check take the request.
		if (obj is PhoneCallEntityAttributes)
		{
			return Marshal((PhoneCallEntityAttributes)obj);
		}
		if (obj is CallbackEntityAttributes)
		{
			return Marshal((CallbackEntityAttributes)obj);
		}
		if (obj is CoBrowseEntityAttributes)
		{
			return Marshal((CoBrowseEntityAttributes)obj);
		}
		// The insert-interaction event is tested only after all six attribute types. Dispatching
		// it therefore costs six more failed "is" tests than it would beside its request. The
		// chosen overload is the same either way.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInsertInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInsertInteraction)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateInteraction)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateInteraction)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteInteraction)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteInteraction)obj);
		}
		// RequestSetInteractionStatus and RequestGetInteractionsWithStatus share a word but are
		// separate types. Each is caught only by its own test.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestSetInteractionStatus)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestSetInteractionStatus)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventSetInteractionStatus)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventSetInteractionStatus)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetInteractionContent)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetInteractionContent)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetInteractionContent)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetInteractionContent)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetInteractionsWithStatus)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetInteractionsWithStatus)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetInteractionsWithStatus)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetInteractionsWithStatus)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestCheckForUpdates)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestCheckForUpdates)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventCheckForUpdates)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventCheckForUpdates)obj);
		}
		// The category lookups are split. All categories are checked here, while root categories
		// and single categories come much later, after the boost pair. The distance affects only
		// how many tests run before a match.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAllCategories)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAllCategories)obj);
		}
		// The document operations (get, add, remove, update, boost) are each listed as a request
		// followed by its event. Boost comes later, at 386, next to search and index properties.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetDocument)
		{
			// Each document operation has its own request type, so get, add, remove and update
			// never share an overload. An object is marshalled as the operation its runtime type
			// names.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRemoveDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRemoveDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRemoveDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRemoveDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateDocument)obj);
		}
		// The field-code render and validate pairs follow the document pairs. Like them, each one
		// relies only on its own exact type test.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRenderFieldCodes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRenderFieldCodes)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRenderFieldCodes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRenderFieldCodes)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestValidateFieldCodes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestValidateFieldCodes)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventValidateFieldCodes)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventValidateFieldCodes)obj);
		}
		// The find-or-create request is marshalled as a message, not as phone-call attributes.
		// This holds as long as it does not derive from the attribute type checked earlier.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestFindOrCreatePhoneCall)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestFindOrCreatePhoneCall)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventFindOrCreatePhoneCall)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventFindOrCreatePhoneCall)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAssignInteractionToContact)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAssignInteractionToContact)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAssignInteractionToContact)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAssignInteractionToContact)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestIdentifyContact)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestIdentifyContact)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventIdentifyContact)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventIdentifyContact)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestStopInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestStopInteraction)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventStopInteraction)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventStopInteraction)obj);
		}
		// The standard-response favorites, usage, add, update and delete pairs all use the same
		// scheme. None of them has a special case in this method.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAgentStdRespFavorites)
		{
			// The favorites pairs begin here. Their add and delete pairs follow directly, so all
			// three favorite operations are dispatched together.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAgentStdRespFavorites)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAgentStdRespFavorites)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAgentStdRespFavorites)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddAgentStdRespFavorite)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddAgentStdRespFavorite)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddAgentStdRespFavorite)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddAgentStdRespFavorite)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteAgentStdRespFavorite)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteAgentStdRespFavorite)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteAgentStdRespFavorite)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteAgentStdRespFavorite)obj);
		}
		// This is the third paged family, again with get, next page and release, each as a request
		// then an event. Its six checks follow the same order as the contact-list and merge-list
		// families.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInteractionListGet)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInteractionListGet)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInteractionListGet)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInteractionListGet)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInteractionListGetNextPage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInteractionListGetNextPage)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInteractionListGetNextPage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInteractionListGetNextPage)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInteractionListRelease)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestInteractionListRelease)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInteractionListRelease)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInteractionListRelease)obj);
		}
		// The count pair sits beside the interaction-list paging but is not part of it. It has no
		// next-page or release step.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestCountInteractions)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestCountInteractions)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventCountInteractions)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventCountInteractions)obj);
		}
		// The search and index-property pairs come next. Each one is a plain request followed by
		// its event.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestSearch)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestSearch)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventSearch)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventSearch)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetIndexProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetIndexProperties)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetIndexProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetIndexProperties)obj);
		}
		// Boost is the last document operation checked. An object of this type still passes
		// through every earlier test, including the other document pairs, before it matches here.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestBoostDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestBoostDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventBoostDocument)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventBoostDocument)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetRootCategories)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetRootCategories)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetRootCategories)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetRootCategories)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetCategory)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetCategory)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetCategory)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetCategory)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetStandardResponse)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetStandardResponse)obj);
		}
		// The merge detail pair is checked far from the other merge pairs. Its own test is the
		// only one that can match it.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetMergeDetail)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetMergeDetail)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetMergeDetail)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetMergeDetail)obj);
		}
		// RequestAddStdRespUsage and RequestAddStandardResponse differ only in name. Each has its
		// own check, so adding or removing one pair never requires touching the other.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddStdRespUsage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddStdRespUsage)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddStdRespUsage)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddStdRespUsage)obj);
		}
		// The system settings and the property get, set and delete pairs are dispatched like every
		// other pair. Any field filtering happens only in their typed overloads.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetSystemSettings)
		{
			// The system settings request and event are matched by their own checks, like every
			// other pair here.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetSystemSettings)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetSystemSettings)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetSystemSettings)obj);
		}
		// The property pairs run in the order set, get, then delete. The order has no effect on
		// the result because each property type has its own check.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestSetProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestSetProperties)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventSetProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventSetProperties)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetProperties)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetProperties)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteProperties)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteProperties)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteProperties)obj);
		}
		// The add, update and delete standard-response pairs follow, each as request then event.
		// None of them depends on the favorites or usage pairs above.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddStandardResponse)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddStandardResponse)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateStandardResponse)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventUpdateStandardResponse)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteStandardResponse)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteStandardResponse)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteStandardResponse)obj);
		}
		// The server time and refresh pairs are the last explicit types checked. Anything after
		// them relies on the KeyValueCollection passthrough.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetServerTime)
		{
			// The server-time pair is dispatched the same way, one "is" test each for the request
			// and the event.
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetServerTime)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetServerTime)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetServerTime)obj);
		}
		// Refresh is the last explicit type. A new message type added without its own check here
		// never reaches its overload. It goes on to the final cast and yields null, unless it is
		// itself a KeyValueCollection.
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh)obj);
		}
		if (obj is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh)
		{
			return Marshal((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventRefresh)obj);
		}
		// Anything not matched above ends here. A KeyValueCollection is returned as it is, with no
		// copy. Any other type yields null, and so does a null argument, because "is" is false for
		// null and every check before this falls through. Callers must treat null as "this object
		// cannot be marshalled", not as an empty message.
		return obj as Torravan.Platform.Commons.Collections.KeyValueCollection;
	}

	/// <summary>
	/// The version request carries no fields. It always produces a new, empty collection and never
	/// reads obj, so a null argument is not dereferenced here.
	/// </summary>
	public Torravan.Platform.Commons.Collections.KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetVersion obj)
	{
		// No field is read, so the collection stays empty. It is still a new, non-null object.
		// This lets a caller tell a known message with no fields apart from the null that the
		// object-typed Marshal returns for an unrecognized type.
		Torravan.Platform.Commons.Collections.KeyValueCollection message = new Torravan.Platform.Commons.Collections.KeyValueCollection();
		// Each call returns a different instance, so two version requests never share one
		// collection, and changing one result leaves the next one untouched.
		return message;
	}

	/// <summary>
	/// Only the version string is sent. A fresh collection is built for every call, so callers may
	/// change the result without affecting later messages.
	/// </summary>
	public Torravan.Platform.Commons.Collections.KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetVersion obj)
	{
		// Object here is System.Object, which resolves through the using directive at the top of
		// the file. Removing that directive would break this declaration.
		Object version;
		// The collection is created before the property is read. If obj is null, reading
		// obj.Version throws a NullReferenceException. So unlike the version request overload,
		// this one needs a non-null argument.
		Torravan.Platform.Commons.Collections.KeyValueCollection message = new Torravan.Platform.Commons.Collections.KeyValueCollection();
		// The value is read through a local object so that the null test and the Add both use the
		// same single read of the property.
		version = obj.Version;
		// A null Version is left out instead of being stored as a null value. A receiver therefore
		// sees the "Version" key missing, not present and empty. Any check on the other side has
		// to test whether the key exists. For example, Version "8.1" gives one entry, while a null
		// Version gives a collection with zero entries.
		if (version != null)
			message.Add("Version", version);
		// The result holds either one entry, keyed "Version", or none. This overload never adds
		// any other key.
		return message;
	}
	}
}
#pragma warning restore 1591
