/*
 * Registers the binding actions for the contact server protocol. FillActions overrides the hook
 * inherited from AbstractBindingFactory and appends to the inherited actions collection one newly
 * constructed action object per entry, keyed by a field name string. Entries are laid out message
 * by message, usually request fields before the matching event fields, with the fields of nested
 * structures (criteria, attribute headers, entity attributes, categories, contact info) placed
 * right after the field that holds them. Many key strings recur across messages, each time with a
 * different action class, and six groups also add a keyless entry through AddDefaultAction.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	public partial class ContactServerFactory : AbstractBindingFactory
	{
		/// <summary>
		/// As a protected override, this is reached through the base type rather than by outside
		/// callers. It reads no input and only appends to actions, so every run constructs a fresh
		/// set of action objects and no instance is shared between two entries. The key gives only
		/// the field's own name, while the class name spells out the message and nesting path. For
		/// example, "Id" recurs for contact, interaction, standard-response and phone-call classes.
		/// To add a field, add one line inside its message's group, with the key spelled exactly as
		/// the field is named.
		/// </summary>
		protected override void FillActions()
		{
			// The version event contributes a single entry. The key "Version" is registered again
			// further down, for the standard-response fields in the category event and for the
			// standard-response get and delete requests, each time with its own class.
			actions.Add("Version", new EventGetVersionVersionAction());
			// The contact-list query request starts here. TenantId and SubscriberId open this
			// group and recur in many request groups below, each time paired with a class named
			// after that message. Changing one of these entries therefore leaves the same key in
			// other messages untouched.
			actions.Add("TenantId", new RequestContactListGetTenantIdAction());
			actions.Add("SubscriberId", new RequestContactListGetSubscriberIdAction());
			actions.Add("ContactCount", new RequestContactListGetContactCountAction());
			actions.Add("Restricted", new RequestContactListGetRestrictedAction());
			actions.Add("PageMaxSize", new RequestContactListGetPageMaxSizeAction());
			// AttributeList and SearchCriteria are the request's own top-level fields. The entries
			// after them, up to SortCriteria, belong to the criteria structures nested inside
			// SearchCriteria.
			actions.Add("AttributeList", new RequestContactListGetAttributeListAction());
			actions.Add("SearchCriteria", new RequestContactListGetSearchCriteriaAction());
			// These two keys belong to the complex search-criteria structure, as the class names
			// show. "Criterias" is the key exactly as written and must stay spelled that way to
			// line up with this entry.
			actions.Add("Prefix", new RequestContactListGetComplexSearchCriteriaPrefixAction());
			actions.Add("Criterias", new RequestContactListGetComplexSearchCriteriaCriteriasAction());
			// The simple search-criteria structure has an operator plus an attribute name and
			// value. Its "AttrName" key appears again a few entries down for sort criteria, and
			// later for the insert attributes header and the update delete-attributes info, each
			// with its own class.
			actions.Add("SimpleOperator", new RequestContactListGetSimpleSearchCriteriaSimpleOperatorAction());
			actions.Add("AttrName", new RequestContactListGetSimpleSearchCriteriaAttrNameAction());
			actions.Add("AttrValue", new RequestContactListGetSimpleSearchCriteriaAttrValueAction());
			// SortCriteria is the top-level field. The three entries that follow belong to the
			// sort structure nested under it, which gives this request group a second "AttrName"
			// entry beside the one for simple search criteria.
			actions.Add("SortCriteria", new RequestContactListGetSortCriteriaAction());
			actions.Add("AttrName", new RequestContactListGetSortCriteriaAttrNameAction());
			actions.Add("SortIndex", new RequestContactListGetSortCriteriaSortIndexAction());
			actions.Add("SortOperator", new RequestContactListGetSortCriteriaSortOperatorAction());
			// Event side of the contact-list query. Four paging fields (HasNext, PageSize,
			// ScrollId, TotalCount) come first, then ContactData and the per-contact structure it
			// holds.
			actions.Add("HasNext", new EventContactListGetHasNextAction());
			actions.Add("PageSize", new EventContactListGetPageSizeAction());
			actions.Add("ScrollId", new EventContactListGetScrollIdAction());
			actions.Add("TotalCount", new EventContactListGetTotalCountAction());
			actions.Add("ContactData", new EventContactListGetContactDataAction());
			// Id and Index belong to a single contact inside ContactData. The Contact level
			// appears only in the class names, for example EventContactListGetContactIdAction,
			// while the key is just "Id".
			actions.Add("Id", new EventContactListGetContactIdAction());
			actions.Add("Index", new EventContactListGetContactIndexAction());
			// Each contact carries an attribute list. The two entries after it register the name
			// and value of one attribute within that list.
			actions.Add("ContactAttributesList", new EventContactListGetContactContactAttributesListAction());
			actions.Add("AttributeName", new EventContactListGetContactAttributeAttributeNameAction());
			actions.Add("AttributeValue", new EventContactListGetContactAttributeAttributeValueAction());
			// The follow-up page request, its event and the release request each register their
			// own PageMaxSize, ScrollId, PageSize, HasNext or ContactData actions. None of them
			// reuses an action object from the first query's groups.
			actions.Add("PageMaxSize", new RequestContactListGetNextPagePageMaxSizeAction());
			actions.Add("ScrollId", new RequestContactListGetNextPageScrollIdAction());
			actions.Add("PageSize", new EventContactListGetNextPagePageSizeAction());
			actions.Add("HasNext", new EventContactListGetNextPageHasNextAction());
			actions.Add("ContactData", new EventContactListGetNextPageContactDataAction());
			// The release request registers only one field, ScrollId.
			actions.Add("ScrollId", new RequestContactListReleaseScrollIdAction());
			// Request for contacts by position. It shares the tenant, subscriber, restriction,
			// attribute and criteria keys with the list query, but it uses IndexOfFirst and
			// MaxCount where the list query uses PageMaxSize and scroll paging.
			actions.Add("TenantId", new RequestGetContactsTenantIdAction());
			actions.Add("SubscriberId", new RequestGetContactsSubscriberIdAction());
			actions.Add("Restricted", new RequestGetContactsRestrictedAction());
			actions.Add("ContactCount", new RequestGetContactsContactCountAction());
			actions.Add("AttributeList", new RequestGetContactsAttributeListAction());
			actions.Add("SearchCriteria", new RequestGetContactsSearchCriteriaAction());
			actions.Add("SortCriteria", new RequestGetContactsSortCriteriaAction());
			actions.Add("IndexOfFirst", new RequestGetContactsIndexOfFirstAction());
			actions.Add("MaxCount", new RequestGetContactsMaxCountAction());
			// Event for the positional contact request. It carries the returned ContactData plus
			// CurrentCount and TotalCount, with no HasNext or ScrollId entries.
			actions.Add("ContactData", new EventGetContactsContactDataAction());
			actions.Add("CurrentCount", new EventGetContactsCurrentCountAction());
			actions.Add("TotalCount", new EventGetContactsTotalCountAction());
			// Insert-contact request. The top-level Attributes field is followed by the attributes
			// header (AttrName and AttributesInfoList), then by the fields of one info item within
			// that list.
			actions.Add("TenantId", new RequestInsertTenantIdAction());
			actions.Add("SubscriberId", new RequestInsertSubscriberIdAction());
			actions.Add("Attributes", new RequestInsertAttributesAction());
			actions.Add("AttrName", new RequestInsertAttributesHeaderAttrNameAction());
			actions.Add("AttributesInfoList", new RequestInsertAttributesHeaderAttributesInfoListAction());
			// Fields of a single attribute info item: index, id, value, MIME type and description.
			// The "MimeType" and "Description" keys recur in many later groups with other classes.
			actions.Add("AttrIndex", new RequestInsertAttributesHeaderAttributesInfoAttrIndexAction());
			actions.Add("AttrId", new RequestInsertAttributesHeaderAttributesInfoAttrIdAction());
			actions.Add("AttrValue", new RequestInsertAttributesHeaderAttributesInfoAttrValueAction());
			actions.Add("MimeType", new RequestInsertAttributesHeaderAttributesInfoMimeTypeAction());
			actions.Add("Description", new RequestInsertAttributesHeaderAttributesInfoDescriptionAction());
			// The insert event returns one ContactId. The next three ContactId entries belong to
			// the delete request and the remove-all-attributes request, not to this event.
			actions.Add("ContactId", new EventInsertContactIdAction());
			actions.Add("ContactId", new RequestDeleteContactIdAction());
			// The remove-all-attributes request registers ContactId together with TenantId and
			// SubscriberId.
			actions.Add("ContactId", new RequestRemoveAllAttributesContactIdAction());
			actions.Add("TenantId", new RequestRemoveAllAttributesTenantIdAction());
			actions.Add("SubscriberId", new RequestRemoveAllAttributesSubscriberIdAction());
			// The merge request registers seven fields: agent, description, source and destination
			// contact ids, reason, tenant and subscriber. Its event registers only MergeId.
			actions.Add("AgentId", new RequestMergeContactsAgentIdAction());
			actions.Add("Description", new RequestMergeContactsDescriptionAction());
			actions.Add("SourceContactId", new RequestMergeContactsSourceContactIdAction());
			actions.Add("DestinationContactId", new RequestMergeContactsDestinationContactIdAction());
			actions.Add("Reason", new RequestMergeContactsReasonAction());
			actions.Add("TenantId", new RequestMergeContactsTenantIdAction());
			actions.Add("SubscriberId", new RequestMergeContactsSubscriberIdAction());
			actions.Add("MergeId", new EventMergeContactsMergeIdAction());
			// The get-attributes request takes a ContactId and an AttributeList. Its event
			// registers a single Attributes entry.
			actions.Add("ContactId", new RequestGetAttributesContactIdAction());
			actions.Add("AttributeList", new RequestGetAttributesAttributeListAction());
			actions.Add("Attributes", new EventGetAttributesAttributesAction());
			// The update-attributes request carries three attribute lists. Only DeleteAttributes
			// has nested info entries, AttrName and AttrId, placed right after it.
			// InsertAttributes and UpdateAttributes get list-level entries only.
			actions.Add("ContactId", new RequestUpdateAttributesContactIdAction());
			actions.Add("TenantId", new RequestUpdateAttributesTenantIdAction());
			actions.Add("SubscriberId", new RequestUpdateAttributesSubscriberIdAction());
			actions.Add("DeleteAttributes", new RequestUpdateAttributesDeleteAttributesAction());
			actions.Add("AttrName", new RequestUpdateAttributesDeleteAttributesInfoAttrNameAction());
			actions.Add("AttrId", new RequestUpdateAttributesDeleteAttributesInfoAttrIdAction());
			actions.Add("InsertAttributes", new RequestUpdateAttributesInsertAttributesAction());
			actions.Add("UpdateAttributes", new RequestUpdateAttributesUpdateAttributesAction());
			// The update-attributes event registers one Attributes entry, the same key used by the
			// get-attributes event and the insert request, each with a different class.
			actions.Add("Attributes", new EventUpdateAttributesAttributesAction());
			// The error event registers three fields: FaultCode, ErrorDescription and FaultString.
			actions.Add("FaultCode", new EventErrorFaultCodeAction());
			actions.Add("ErrorDescription", new EventErrorErrorDescriptionAction());
			actions.Add("FaultString", new EventErrorFaultStringAction());
			// The unmerge request registers one ContactId. Its event registers two ids,
			// SourceContactId and DestinationContactId.
			actions.Add("ContactId", new RequestUnMergeContactsContactIdAction());
			actions.Add("SourceContactId", new EventUnMergeContactsSourceContactIdAction());
			actions.Add("DestinationContactId", new EventUnMergeContactsDestinationContactIdAction());
			// Merge-list query: the request takes AgentId and PageMaxSize. The event lists
			// HasNext, MergeListId, RecordCount and MergeData, and the entries after MergeData
			// belong to a details structure inside it.
			actions.Add("AgentId", new RequestMergeListGetAgentIdAction());
			actions.Add("PageMaxSize", new RequestMergeListGetPageMaxSizeAction());
			actions.Add("HasNext", new EventMergeListGetHasNextAction());
			actions.Add("MergeListId", new EventMergeListGetMergeListIdAction());
			actions.Add("RecordCount", new EventMergeListGetRecordCountAction());
			actions.Add("MergeData", new EventMergeListGetMergeDataAction());
			// Details of one merge record within MergeData. MergeDate appears only here and in the
			// merge-detail event further down.
			actions.Add("MergeId", new EventMergeListGetMergeDataDetailsMergeIdAction());
			actions.Add("Description", new EventMergeListGetMergeDataDetailsDescriptionAction());
			actions.Add("SourceContactId", new EventMergeListGetMergeDataDetailsSourceContactIdAction());
			actions.Add("DestinationContactId", new EventMergeListGetMergeDataDetailsDestinationContactIdAction());
			actions.Add("Reason", new EventMergeListGetMergeDataDetailsReasonAction());
			actions.Add("MergeDate", new EventMergeListGetMergeDataDetailsMergeDateAction());
			// The next-page and release requests for merge lists are keyed by MergeListId, where
			// the contact-list counterparts use ScrollId.
			actions.Add("MergeListId", new RequestMergeListGetNextPageMergeListIdAction());
			actions.Add("PageMaxSize", new RequestMergeListGetNextPagePageMaxSizeAction());
			actions.Add("HasNext", new EventMergeListGetNextPageHasNextAction());
			actions.Add("RecordCount", new EventMergeListGetNextPageRecordCountAction());
			actions.Add("MergeData", new EventMergeListGetNextPageMergeDataAction());
			actions.Add("MergeListId", new RequestMergeListReleaseMergeListIdAction());
			// Request for a contact's interactions. It registers seven fields, including
			// DataSource, a key later reused by the interaction-content, document,
			// interaction-list and count requests.
			actions.Add("AttributeList", new RequestGetInteractionsForContactAttributeListAction());
			actions.Add("ContactId", new RequestGetInteractionsForContactContactIdAction());
			actions.Add("SearchCriteria", new RequestGetInteractionsForContactSearchCriteriaAction());
			actions.Add("SortCriteria", new RequestGetInteractionsForContactSortCriteriaAction());
			actions.Add("TenantId", new RequestGetInteractionsForContactTenantIdAction());
			actions.Add("DataSource", new RequestGetInteractionsForContactDataSourceAction());
			actions.Add("SubscriberId", new RequestGetInteractionsForContactSubscriberIdAction());
			// The event returns ContactInteractions. Index, InteractionId and
			// InteractionAttributes belong to a single interaction inside that list.
			actions.Add("ContactInteractions", new EventGetInteractionsForContactContactInteractionsAction());
			actions.Add("Index", new EventGetInteractionsForContactContactInteractionIndexAction());
			actions.Add("InteractionId", new EventGetInteractionsForContactContactInteractionInteractionIdAction());
			actions.Add("InteractionAttributes", new EventGetInteractionsForContactContactInteractionInteractionAttributesAction());
			// Insert-interaction request: InteractionAttributes is the section field. The long run
			// after it holds that section's scalar fields, many of which are repeated almost key
			// for key in the find-or-create phone-call request.
			actions.Add("InteractionAttributes", new RequestInsertInteractionInteractionAttributesAction());
			actions.Add("CanBeParent", new RequestInsertInteractionInteractionAttributesCanBeParentAction());
			actions.Add("CreatorAppId", new RequestInsertInteractionInteractionAttributesCreatorAppIdAction());
			actions.Add("Timeshift", new RequestInsertInteractionInteractionAttributesTimeshiftAction());
			actions.Add("EntityTypeId", new RequestInsertInteractionInteractionAttributesEntityTypeIdAction());
			actions.Add("Id", new RequestInsertInteractionInteractionAttributesIdAction());
			actions.Add("MediaTypeId", new RequestInsertInteractionInteractionAttributesMediaTypeIdAction());
			actions.Add("ParentId", new RequestInsertInteractionInteractionAttributesParentIdAction());
			actions.Add("StartDate", new RequestInsertInteractionInteractionAttributesStartDateAction());
			actions.Add("Status", new RequestInsertInteractionInteractionAttributesStatusAction());
			actions.Add("Subject", new RequestInsertInteractionInteractionAttributesSubjectAction());
			actions.Add("TenantId", new RequestInsertInteractionInteractionAttributesTenantIdAction());
			actions.Add("SubscriberId", new RequestInsertInteractionInteractionAttributesSubscriberIdAction());
			actions.Add("TypeId", new RequestInsertInteractionInteractionAttributesTypeIdAction());
			actions.Add("CategoryId", new RequestInsertInteractionInteractionAttributesCategoryIdAction());
			actions.Add("SubtypeId", new RequestInsertInteractionInteractionAttributesSubtypeIdAction());
			actions.Add("ExternalId", new RequestInsertInteractionInteractionAttributesExternalIdAction());
			actions.Add("ThreadId", new RequestInsertInteractionInteractionAttributesThreadIdAction());
			actions.Add("IsCategoryApproved", new RequestInsertInteractionInteractionAttributesIsCategoryApprovedAction());
			actions.Add("StoppedReason", new RequestInsertInteractionInteractionAttributesStoppedReasonAction());
			actions.Add("ContactId", new RequestInsertInteractionInteractionAttributesContactIdAction());
			actions.Add("Lang", new RequestInsertInteractionInteractionAttributesLangAction());
			actions.Add("QueueName", new RequestInsertInteractionInteractionAttributesQueueNameAction());
			actions.Add("IsSpam", new RequestInsertInteractionInteractionAttributesIsSpamAction());
			actions.Add("WebSafeEmailStatus", new RequestInsertInteractionInteractionAttributesWebSafeEmailStatusAction());
			actions.Add("OwnerId", new RequestInsertInteractionInteractionAttributesOwnerIdAction());
			actions.Add("TheComment", new RequestInsertInteractionInteractionAttributesTheCommentAction());
			actions.Add("EndDate", new RequestInsertInteractionInteractionAttributesEndDateAction());
			// AllAttributes is the last keyed entry of the interaction-attributes section in this
			// request.
			actions.Add("AllAttributes", new RequestInsertInteractionInteractionAttributesAllAttributesAction());
			// AddDefaultAction takes no key. It is placed between the keyed interaction-attribute
			// entries and the content section, so it stays next to the attribute entries it
			// follows.
			actions.AddDefaultAction(new RequestInsertInteractionInteractionAttributesDefaultAction());
			// Content section of the inserted interaction: binary Content with its MimeType,
			// structured text with its own MIME type, and plain Text.
			actions.Add("InteractionContent", new RequestInsertInteractionInteractionContentAction());
			actions.Add("Content", new RequestInsertInteractionInteractionContentContentAction());
			actions.Add("MimeType", new RequestInsertInteractionInteractionContentMimeTypeAction());
			actions.Add("StructuredText", new RequestInsertInteractionInteractionContentStructuredTextAction());
			actions.Add("StructTextMimeType", new RequestInsertInteractionInteractionContentStructTextMimeTypeAction());
			actions.Add("Text", new RequestInsertInteractionInteractionContentTextAction());
			// EntityAttributes fans out into one group per entity kind: inbound email, outbound
			// email, chat, phone call, callback, and a co-browse default. Keys such as
			// FromAddress, ToAddresses and SentDate are registered once for the inbound kind and
			// again for the outbound kind.
			actions.Add("EntityAttributes", new RequestInsertInteractionEntityAttributesAction());
			actions.Add("FromAddress", new EmailInEntityAttributesFromAddressAction());
			actions.Add("FromPersonal", new EmailInEntityAttributesFromPersonalAction());
			actions.Add("ReplyToAddress", new EmailInEntityAttributesReplyToAddressAction());
			actions.Add("ToAddresses", new EmailInEntityAttributesToAddressesAction());
			actions.Add("CcAddresses", new EmailInEntityAttributesCcAddressesAction());
			actions.Add("BccAddresses", new EmailInEntityAttributesBccAddressesAction());
			actions.Add("SentDate", new EmailInEntityAttributesSentDateAction());
			// Mailbox, WhichRuleMatched and EmailOutId are registered only for the inbound email
			// kind.
			actions.Add("Mailbox", new EmailInEntityAttributesMailboxAction());
			actions.Add("WhichRuleMatched", new EmailInEntityAttributesWhichRuleMatchedAction());
			actions.Add("EmailOutId", new EmailInEntityAttributesEmailOutIdAction());
			actions.Add("FromAddress", new EmailOutEntityAttributesFromAddressAction());
			actions.Add("FromPersonal", new EmailOutEntityAttributesFromPersonalAction());
			actions.Add("ReplyToAddress", new EmailOutEntityAttributesReplyToAddressAction());
			actions.Add("ToAddresses", new EmailOutEntityAttributesToAddressesAction());
			actions.Add("CcAddresses", new EmailOutEntityAttributesCcAddressesAction());
			actions.Add("BccAddresses", new EmailOutEntityAttributesBccAddressesAction());
			actions.Add("SentDate", new EmailOutEntityAttributesSentDateAction());
			// ReferenceId, ReviewerId and StandardResponseId are registered only for the outbound
			// email kind.
			actions.Add("ReferenceId", new EmailOutEntityAttributesReferenceIdAction());
			actions.Add("ReviewerId", new EmailOutEntityAttributesReviewerIdAction());
			actions.Add("StandardResponseId", new EmailOutEntityAttributesStandardResponseIdAction());
			// The chat kind registers two dates and the phone-call kind registers four fields. The
			// Duration, PhoneNumber and TConnectionId keys recur in the find-or-create phone-call
			// request.
			actions.Add("EstablishedDate", new ChatEntityAttributesEstablishedDateAction());
			actions.Add("ReleasedDate", new ChatEntityAttributesReleasedDateAction());
			actions.Add("Duration", new PhoneCallEntityAttributesDurationAction());
			actions.Add("Outcome", new PhoneCallEntityAttributesOutcomeAction());
			actions.Add("PhoneNumber", new PhoneCallEntityAttributesPhoneNumberAction());
			actions.Add("TConnectionId", new PhoneCallEntityAttributesTConnectionIdAction());
			// The callback kind registers thirteen keyed fields. CallbackServerID and DN are kept
			// exactly as spelled.
			actions.Add("CallBackStatus", new CallbackEntityAttributesCallBackStatusAction());
			actions.Add("DetailedDescription", new CallbackEntityAttributesDetailedDescriptionAction());
			actions.Add("CustomData", new CallbackEntityAttributesCustomDataAction());
			actions.Add("DesiredResponseType", new CallbackEntityAttributesDesiredResponseTypeAction());
			actions.Add("StartTime", new CallbackEntityAttributesStartTimeAction());
			actions.Add("EndTime", new CallbackEntityAttributesEndTimeAction());
			actions.Add("CustomerNumber", new CallbackEntityAttributesCustomerNumberAction());
			actions.Add("Attempts", new CallbackEntityAttributesAttemptsAction());
			actions.Add("DN", new CallbackEntityAttributesDNAction());
			actions.Add("Location", new CallbackEntityAttributesLocationAction());
			actions.Add("CallbackServerID", new CallbackEntityAttributesCallbackServerIDAction());
			actions.Add("CallResult", new CallbackEntityAttributesCallResultAction());
			actions.Add("TheType", new CallbackEntityAttributesTheTypeAction());
			// The co-browse kind has no keyed entries here, only this default action. It is the
			// last entity-kind entry before the insert-interaction event.
			actions.AddDefaultAction(new CoBrowseEntityAttributesDefaultAction());
			// The insert-interaction event registers only the new InteractionId.
			actions.Add("InteractionId", new EventInsertInteractionInteractionIdAction());
			// The update-interaction request reuses the three section keys from the insert request
			// with its own classes and adds an "Action" key.
			actions.Add("InteractionAttributes", new RequestUpdateInteractionInteractionAttributesAction());
			actions.Add("InteractionContent", new RequestUpdateInteractionInteractionContentAction());
			actions.Add("EntityAttributes", new RequestUpdateInteractionEntityAttributesAction());
			actions.Add("Action", new RequestUpdateInteractionActionAction());
			// Deleting an interaction registers only InteractionId. Setting its status registers
			// the id, tenant, subscriber, StoppedReason and Status.
			actions.Add("InteractionId", new RequestDeleteInteractionInteractionIdAction());
			actions.Add("InteractionId", new RequestSetInteractionStatusInteractionIdAction());
			actions.Add("TenantId", new RequestSetInteractionStatusTenantIdAction());
			actions.Add("SubscriberId", new RequestSetInteractionStatusSubscriberIdAction());
			actions.Add("StoppedReason", new RequestSetInteractionStatusStoppedReasonAction());
			actions.Add("Status", new RequestSetInteractionStatusStatusAction());
			// The interaction-content request registers two flags, IncludeBinaryContent and
			// IncludeAttachments, along with the id and DataSource. Its event returns the three
			// sections plus Attachments.
			actions.Add("InteractionId", new RequestGetInteractionContentInteractionIdAction());
			actions.Add("IncludeBinaryContent", new RequestGetInteractionContentIncludeBinaryContentAction());
			actions.Add("IncludeAttachments", new RequestGetInteractionContentIncludeAttachmentsAction());
			actions.Add("DataSource", new RequestGetInteractionContentDataSourceAction());
			actions.Add("InteractionAttributes", new EventGetInteractionContentInteractionAttributesAction());
			actions.Add("InteractionContent", new EventGetInteractionContentInteractionContentAction());
			actions.Add("EntityAttributes", new EventGetInteractionContentEntityAttributesAction());
			actions.Add("Attachments", new EventGetInteractionContentAttachmentsAction());
			// Fields of one attachment inside Attachments: document id, MIME type, name,
			// description and size. They are keyed TheName and TheSize as written.
			actions.Add("DocumentId", new EventGetInteractionContentAttachmentDocumentIdAction());
			actions.Add("MimeType", new EventGetInteractionContentAttachmentMimeTypeAction());
			actions.Add("TheName", new EventGetInteractionContentAttachmentTheNameAction());
			actions.Add("Description", new EventGetInteractionContentAttachmentDescriptionAction());
			actions.Add("TheSize", new EventGetInteractionContentAttachmentTheSizeAction());
			// Query for interactions by status, filtered by subtype, type, media type, status and
			// submitter. Its event registers one IdList.
			actions.Add("InteractionSubtype", new RequestGetInteractionsWithStatusInteractionSubtypeAction());
			actions.Add("InteractionType", new RequestGetInteractionsWithStatusInteractionTypeAction());
			actions.Add("MediaType", new RequestGetInteractionsWithStatusMediaTypeAction());
			actions.Add("Status", new RequestGetInteractionsWithStatusStatusAction());
			actions.Add("SubmittedBy", new RequestGetInteractionsWithStatusSubmittedByAction());
			actions.Add("IdList", new EventGetInteractionsWithStatusIdListAction());
			// The check-for-updates request sends Language, tenant, subscriber and LastUpdate. Its
			// event registers one NeedsUpdate flag.
			actions.Add("Language", new RequestCheckForUpdatesLanguageAction());
			actions.Add("TenantId", new RequestCheckForUpdatesTenantIdAction());
			actions.Add("SubscriberId", new RequestCheckForUpdatesSubscriberIdAction());
			actions.Add("LastUpdate", new RequestCheckForUpdatesLastUpdateAction());
			actions.Add("NeedsUpdate", new EventCheckForUpdatesNeedsUpdateAction());
			// The all-categories request lists SubscriberId before TenantId. Order within a group
			// only sets the order of the calls.
			actions.Add("Language", new RequestGetAllCategoriesLanguageAction());
			actions.Add("SubscriberId", new RequestGetAllCategoriesSubscriberIdAction());
			actions.Add("TenantId", new RequestGetAllCategoriesTenantIdAction());
			// The all-categories event: LastUpdate and SRLContent, then the category tree. Each
			// category holds ChildrenCategories and ChildrenStdResponses.
			actions.Add("LastUpdate", new EventGetAllCategoriesLastUpdateAction());
			actions.Add("SRLContent", new EventGetAllCategoriesSRLContentAction());
			actions.Add("ChildrenCategories", new EventGetAllCategoriesCategoryChildrenCategoriesAction());
			actions.Add("CategoryId", new EventGetAllCategoriesCategoryCategoryIdAction());
			actions.Add("ChildrenStdResponses", new EventGetAllCategoriesCategoryChildrenStdResponsesAction());
			// Fields of a standard response nested in a category. There are more than twenty keys
			// here, including a second CategoryId entry (the response's own) and Attachments.
			actions.Add("StandardResponseId", new EventGetAllCategoriesCategoryStandardResponseStandardResponseIdAction());
			actions.Add("AckUsageType", new EventGetAllCategoriesCategoryStandardResponseAckUsageTypeAction());
			actions.Add("AgentDesktopUsageType", new EventGetAllCategoriesCategoryStandardResponseAgentDesktopUsageTypeAction());
			actions.Add("AutoRespUsageType", new EventGetAllCategoriesCategoryStandardResponseAutoRespUsageTypeAction());
			actions.Add("EmailOutUsageType", new EventGetAllCategoriesCategoryStandardResponseEmailOutUsageTypeAction());
			actions.Add("VoiceAutoRespUsageType", new EventGetAllCategoriesCategoryStandardResponseVoiceAutoRespUsageTypeAction());
			actions.Add("WSSUsageType", new EventGetAllCategoriesCategoryStandardResponseWSSUsageTypeAction());
			actions.Add("CategoryId", new EventGetAllCategoriesCategoryStandardResponseCategoryIdAction());
			actions.Add("Body", new EventGetAllCategoriesCategoryStandardResponseBodyAction());
			actions.Add("CustomFieldCodes", new EventGetAllCategoriesCategoryStandardResponseCustomFieldCodesAction());
			actions.Add("Description", new EventGetAllCategoriesCategoryStandardResponseDescriptionAction());
			actions.Add("ExpirationDate", new EventGetAllCategoriesCategoryStandardResponseExpirationDateAction());
			actions.Add("Id", new EventGetAllCategoriesCategoryStandardResponseIdAction());
			actions.Add("IsActive", new EventGetAllCategoriesCategoryStandardResponseIsActiveAction());
			actions.Add("Lang", new EventGetAllCategoriesCategoryStandardResponseLangAction());
			actions.Add("MimeType", new EventGetAllCategoriesCategoryStandardResponseMimeTypeAction());
			actions.Add("ModifiedDate", new EventGetAllCategoriesCategoryStandardResponseModifiedDateAction());
			actions.Add("OwnerId", new EventGetAllCategoriesCategoryStandardResponseOwnerIdAction());
			actions.Add("StartDate", new EventGetAllCategoriesCategoryStandardResponseStartDateAction());
			actions.Add("Status", new EventGetAllCategoriesCategoryStandardResponseStatusAction());
			actions.Add("StructuredBody", new EventGetAllCategoriesCategoryStandardResponseStructuredBodyAction());
			actions.Add("Subject", new EventGetAllCategoriesCategoryStandardResponseSubjectAction());
			actions.Add("TheName", new EventGetAllCategoriesCategoryStandardResponseTheNameAction());
			actions.Add("TenantId", new EventGetAllCategoriesCategoryStandardResponseTenantIdAction());
			actions.Add("Version", new EventGetAllCategoriesCategoryStandardResponseVersionAction());
			actions.Add("Attachments", new EventGetAllCategoriesCategoryStandardResponseAttachmentsAction());
			// The category's own descriptive fields come after its nested standard-response
			// entries. Description, ModifiedDate and Status therefore appear twice in this event
			// group with different classes.
			actions.Add("Description", new EventGetAllCategoriesCategoryDescriptionAction());
			actions.Add("ModifiedDate", new EventGetAllCategoriesCategoryModifiedDateAction());
			actions.Add("Name", new EventGetAllCategoriesCategoryNameAction());
			actions.Add("Status", new EventGetAllCategoriesCategoryStatusAction());
			actions.Add("Type", new EventGetAllCategoriesCategoryTypeAction());
			actions.Add("Lang", new EventGetAllCategoriesCategoryLangAction());
			// The get-document request takes DocumentId, IncludeBinaryContent and DataSource. Its
			// event returns MIME type, name, description, size and Content.
			actions.Add("DocumentId", new RequestGetDocumentDocumentIdAction());
			actions.Add("IncludeBinaryContent", new RequestGetDocumentIncludeBinaryContentAction());
			actions.Add("DataSource", new RequestGetDocumentDataSourceAction());
			actions.Add("MimeType", new EventGetDocumentMimeTypeAction());
			actions.Add("TheName", new EventGetDocumentTheNameAction());
			actions.Add("Description", new EventGetDocumentDescriptionAction());
			actions.Add("TheSize", new EventGetDocumentTheSizeAction());
			actions.Add("Content", new EventGetDocumentContentAction());
			// The add-document request ties a document to an InteractionId. Its event registers
			// the resulting DocumentId.
			actions.Add("InteractionId", new RequestAddDocumentInteractionIdAction());
			actions.Add("DocumentId", new RequestAddDocumentDocumentIdAction());
			actions.Add("MimeType", new RequestAddDocumentMimeTypeAction());
			actions.Add("TheName", new RequestAddDocumentTheNameAction());
			actions.Add("Description", new RequestAddDocumentDescriptionAction());
			actions.Add("TheSize", new RequestAddDocumentTheSizeAction());
			actions.Add("Content", new RequestAddDocumentContentAction());
			actions.Add("DocumentId", new EventAddDocumentDocumentIdAction());
			// The remove-document request registers DocumentId and InteractionId. The
			// update-document request mirrors the add request's fields, without InteractionId.
			actions.Add("DocumentId", new RequestRemoveDocumentDocumentIdAction());
			actions.Add("InteractionId", new RequestRemoveDocumentInteractionIdAction());
			actions.Add("DocumentId", new RequestUpdateDocumentDocumentIdAction());
			actions.Add("MimeType", new RequestUpdateDocumentMimeTypeAction());
			actions.Add("TheName", new RequestUpdateDocumentTheNameAction());
			actions.Add("Description", new RequestUpdateDocumentDescriptionAction());
			actions.Add("TheSize", new RequestUpdateDocumentTheSizeAction());
			actions.Add("Content", new RequestUpdateDocumentContentAction());
			// Field-code rendering request: Text plus three property groups (interaction, contact,
			// agent) and CustomProperties. Each group has its own OtherProperty entry, four in all
			// within this one request.
			actions.Add("Text", new RequestRenderFieldCodesTextAction());
			actions.Add("Interaction", new RequestRenderFieldCodesInteractionAction());
			actions.Add("Id", new RequestRenderFieldCodesContactInteractionPropertiesIdAction());
			actions.Add("Subject", new RequestRenderFieldCodesContactInteractionPropertiesSubjectAction());
			actions.Add("StartDate", new RequestRenderFieldCodesContactInteractionPropertiesStartDateAction());
			actions.Add("TimeZone", new RequestRenderFieldCodesContactInteractionPropertiesTimeZoneAction());
			actions.Add("ToAddress", new RequestRenderFieldCodesContactInteractionPropertiesToAddressAction());
			actions.Add("FromAddress", new RequestRenderFieldCodesContactInteractionPropertiesFromAddressAction());
			actions.Add("AttachedData", new RequestRenderFieldCodesContactInteractionPropertiesAttachedDataAction());
			// Name and Value belong to a property item inside the interaction properties. Their
			// class names carry PropertyName and PropertyValue, while the keys drop the Property
			// prefix.
			actions.Add("Name", new RequestRenderFieldCodesContactInteractionPropertiesPropertyNameAction());
			actions.Add("Value", new RequestRenderFieldCodesContactInteractionPropertiesPropertyValueAction());
			actions.Add("OtherProperty", new RequestRenderFieldCodesContactInteractionPropertiesOtherPropertyAction());
			// The contact property group registers Id, name parts, Title, primary email and phone,
			// and OtherProperty.
			actions.Add("Contact", new RequestRenderFieldCodesContactAction());
			actions.Add("Id", new RequestRenderFieldCodesContactPropertiesIdAction());
			actions.Add("FirstName", new RequestRenderFieldCodesContactPropertiesFirstNameAction());
			actions.Add("LastName", new RequestRenderFieldCodesContactPropertiesLastNameAction());
			actions.Add("FullName", new RequestRenderFieldCodesContactPropertiesFullNameAction());
			actions.Add("Title", new RequestRenderFieldCodesContactPropertiesTitleAction());
			actions.Add("PrimaryEmailAddress", new RequestRenderFieldCodesContactPropertiesPrimaryEmailAddressAction());
			actions.Add("PrimaryPhoneNumber", new RequestRenderFieldCodesContactPropertiesPrimaryPhoneNumberAction());
			actions.Add("OtherProperty", new RequestRenderFieldCodesContactPropertiesOtherPropertyAction());
			// The agent property group registers name parts, Signature and OtherProperty.
			// CustomProperties registers only OtherProperty.
			actions.Add("Agent", new RequestRenderFieldCodesAgentAction());
			actions.Add("FirstName", new RequestRenderFieldCodesAgentPropertiesFirstNameAction());
			actions.Add("LastName", new RequestRenderFieldCodesAgentPropertiesLastNameAction());
			actions.Add("FullName", new RequestRenderFieldCodesAgentPropertiesFullNameAction());
			actions.Add("Signature", new RequestRenderFieldCodesAgentPropertiesSignatureAction());
			actions.Add("OtherProperty", new RequestRenderFieldCodesAgentPropertiesOtherPropertyAction());
			actions.Add("CustomProperties", new RequestRenderFieldCodesCustomPropertiesAction());
			actions.Add("OtherProperty", new RequestRenderFieldCodesCustomPropertiesOtherPropertyAction());
			// The render event returns Text. The validate request sends Text, and its event
			// registers Errors, a key reused by the refresh event at the end.
			actions.Add("Text", new EventRenderFieldCodesTextAction());
			actions.Add("Text", new RequestValidateFieldCodesTextAction());
			actions.Add("Errors", new EventValidateFieldCodesErrorsAction());
			// The find-or-create phone-call request is flat. The phone fields and the
			// interaction-attribute fields sit in one group with no section entries between them.
			actions.Add("Id", new RequestFindOrCreatePhoneCallIdAction());
			actions.Add("Duration", new RequestFindOrCreatePhoneCallDurationAction());
			// The key here is "OutCome", cased differently from the "Outcome" key of the
			// phone-call entity kind. Each group keeps its own spelling.
			actions.Add("OutCome", new RequestFindOrCreatePhoneCallOutComeAction());
			actions.Add("PhoneNumber", new RequestFindOrCreatePhoneCallPhoneNumberAction());
			actions.Add("TConnectionId", new RequestFindOrCreatePhoneCallTConnectionIdAction());
			actions.Add("OwnerId", new RequestFindOrCreatePhoneCallOwnerIdAction());
			actions.Add("TenantId", new RequestFindOrCreatePhoneCallTenantIdAction());
			actions.Add("SubscriberId", new RequestFindOrCreatePhoneCallSubscriberIdAction());
			actions.Add("CanBeParent", new RequestFindOrCreatePhoneCallCanBeParentAction());
			actions.Add("CreatorAppId", new RequestFindOrCreatePhoneCallCreatorAppIdAction());
			actions.Add("TypeId", new RequestFindOrCreatePhoneCallTypeIdAction());
			actions.Add("StartDate", new RequestFindOrCreatePhoneCallStartDateAction());
			actions.Add("Status", new RequestFindOrCreatePhoneCallStatusAction());
			actions.Add("Timeshift", new RequestFindOrCreatePhoneCallTimeshiftAction());
			actions.Add("CategoryId", new RequestFindOrCreatePhoneCallCategoryIdAction());
			actions.Add("SubtypeId", new RequestFindOrCreatePhoneCallSubtypeIdAction());
			actions.Add("ExternalId", new RequestFindOrCreatePhoneCallExternalIdAction());
			actions.Add("ThreadId", new RequestFindOrCreatePhoneCallThreadIdAction());
			actions.Add("Subject", new RequestFindOrCreatePhoneCallSubjectAction());
			actions.Add("IsCategoryApproved", new RequestFindOrCreatePhoneCallIsCategoryApprovedAction());
			actions.Add("StoppedReason", new RequestFindOrCreatePhoneCallStoppedReasonAction());
			actions.Add("ContactId", new RequestFindOrCreatePhoneCallContactIdAction());
			actions.Add("ParentId", new RequestFindOrCreatePhoneCallParentIdAction());
			actions.Add("Lang", new RequestFindOrCreatePhoneCallLangAction());
			actions.Add("QueueName", new RequestFindOrCreatePhoneCallQueueNameAction());
			actions.Add("IsSpam", new RequestFindOrCreatePhoneCallIsSpamAction());
			actions.Add("WebSafeEmailStatus", new RequestFindOrCreatePhoneCallWebSafeEmailStatusAction());
			actions.Add("TheComment", new RequestFindOrCreatePhoneCallTheCommentAction());
			actions.Add("EndDate", new RequestFindOrCreatePhoneCallEndDateAction());
			actions.Add("AllAttributes", new RequestFindOrCreatePhoneCallAllAttributesAction());
			// The find-or-create event returns the interaction Id and an IsCreated flag.
			actions.Add("Id", new EventFindOrCreatePhoneCallIdAction());
			actions.Add("IsCreated", new EventFindOrCreatePhoneCallIsCreatedAction());
			// The assign-interaction request registers the interaction and contact ids along with
			// tenant and subscriber.
			actions.Add("InteractionId", new RequestAssignInteractionToContactInteractionIdAction());
			actions.Add("ContactId", new RequestAssignInteractionToContactContactIdAction());
			actions.Add("TenantId", new RequestAssignInteractionToContactTenantIdAction());
			actions.Add("SubscriberId", new RequestAssignInteractionToContactSubscriberIdAction());
			// Identify-contact request: seven keyed fields, then a default action. Its event then
			// registers four keyed fields and its own default, so two default actions sit in
			// neighbouring groups.
			actions.Add("ReturnUnique", new RequestIdentifyContactReturnUniqueAction());
			actions.Add("UpdateUserData", new RequestIdentifyContactUpdateUserDataAction());
			actions.Add("DatePattern", new RequestIdentifyContactDatePatternAction());
			actions.Add("CreateContact", new RequestIdentifyContactCreateContactAction());
			actions.Add("TenantId", new RequestIdentifyContactTenantIdAction());
			actions.Add("SubscriberId", new RequestIdentifyContactSubscriberIdAction());
			actions.Add("MediaType", new RequestIdentifyContactMediaTypeAction());
			actions.AddDefaultAction(new RequestIdentifyContactDefaultAction());
			actions.Add("NumberOfContactsFound", new EventIdentifyContactNumberOfContactsFoundAction());
			actions.Add("ContactIdList", new EventIdentifyContactContactIdListAction());
			actions.Add("ContactCreated", new EventIdentifyContactContactCreatedAction());
			actions.Add("ContactId", new EventIdentifyContactContactIdAction());
			actions.AddDefaultAction(new EventIdentifyContactDefaultAction());
			// The stop-interaction request registers seven keyed fields and closes with a default
			// action. This is the last default action before the search event's.
			actions.Add("Reason", new RequestStopInteractionReasonAction());
			actions.Add("Delete", new RequestStopInteractionDeleteAction());
			actions.Add("InteractionId", new RequestStopInteractionInteractionIdAction());
			actions.Add("InteractionType", new RequestStopInteractionInteractionTypeAction());
			actions.Add("MediaType", new RequestStopInteractionMediaTypeAction());
			actions.Add("TenantId", new RequestStopInteractionTenantIdAction());
			actions.Add("SubscriberId", new RequestStopInteractionSubscriberIdAction());
			actions.AddDefaultAction(new RequestStopInteractionDefaultAction());
			// Standard-response favorites: get by AgentId, add with AgentId and StdResp, delete
			// with AgentId, DeleteAll and StdResp.
			actions.Add("AgentId", new RequestGetAgentStdRespFavoritesAgentIdAction());
			actions.Add("StdResp", new EventGetAgentStdRespFavoritesStdRespAction());
			actions.Add("AgentId", new RequestAddAgentStdRespFavoriteAgentIdAction());
			actions.Add("StdResp", new RequestAddAgentStdRespFavoriteStdRespAction());
			actions.Add("AgentId", new RequestDeleteAgentStdRespFavoriteAgentIdAction());
			actions.Add("DeleteAll", new RequestDeleteAgentStdRespFavoriteDeleteAllAction());
			actions.Add("StdResp", new RequestDeleteAgentStdRespFavoriteStdRespAction());
			// Interaction-list query: scroll paging like the contact list, plus DataSource and
			// EntityTypeId. The event's InteractionData holds ContactIndex, Id and Attribute per
			// item.
			actions.Add("TenantId", new RequestInteractionListGetTenantIdAction());
			actions.Add("SubscriberId", new RequestInteractionListGetSubscriberIdAction());
			actions.Add("PageMaxSize", new RequestInteractionListGetPageMaxSizeAction());
			actions.Add("DataSource", new RequestInteractionListGetDataSourceAction());
			actions.Add("SearchCriteria", new RequestInteractionListGetSearchCriteriaAction());
			actions.Add("SortCriteria", new RequestInteractionListGetSortCriteriaAction());
			actions.Add("AttributeList", new RequestInteractionListGetAttributeListAction());
			actions.Add("EntityTypeId", new RequestInteractionListGetEntityTypeIdAction());
			actions.Add("HasNext", new EventInteractionListGetHasNextAction());
			actions.Add("PageSize", new EventInteractionListGetPageSizeAction());
			actions.Add("ScrollId", new EventInteractionListGetScrollIdAction());
			actions.Add("InteractionData", new EventInteractionListGetInteractionDataAction());
			actions.Add("ContactIndex", new EventInteractionListGetInteractionDataContactIndexAction());
			actions.Add("Id", new EventInteractionListGetInteractionDataIdAction());
			actions.Add("Attribute", new EventInteractionListGetInteractionDataAttributeAction());
			// The interaction-list next-page request, its event and its release each register
			// their own actions, keyed like the contact-list equivalents.
			actions.Add("ScrollId", new RequestInteractionListGetNextPageScrollIdAction());
			actions.Add("PageMaxSize", new RequestInteractionListGetNextPagePageMaxSizeAction());
			actions.Add("HasNext", new EventInteractionListGetNextPageHasNextAction());
			actions.Add("PageSize", new EventInteractionListGetNextPagePageSizeAction());
			actions.Add("InteractionData", new EventInteractionListGetNextPageInteractionDataAction());
			actions.Add("ScrollId", new RequestInteractionListReleaseScrollIdAction());
			// The count-interactions request registers tenant, subscriber, DataSource and
			// SearchCriteria. Its event registers one TotalCount.
			actions.Add("TenantId", new RequestCountInteractionsTenantIdAction());
			actions.Add("SubscriberId", new RequestCountInteractionsSubscriberIdAction());
			actions.Add("DataSource", new RequestCountInteractionsDataSourceAction());
			actions.Add("SearchCriteria", new RequestCountInteractionsSearchCriteriaAction());
			actions.Add("TotalCount", new EventCountInteractionsTotalCountAction());
			// The search request names an index and sends Query, DefaultFields and MaxResults. Its
			// event reports FoundDocuments and ReturnedDocuments, followed by per-document data.
			actions.Add("IndexName", new RequestSearchIndexNameAction());
			actions.Add("MaxResults", new RequestSearchMaxResultsAction());
			actions.Add("SubscriberId", new RequestSearchSubscriberIdAction());
			actions.Add("TenantId", new RequestSearchTenantIdAction());
			actions.Add("Query", new RequestSearchQueryAction());
			actions.Add("DefaultFields", new RequestSearchDefaultFieldsAction());
			actions.Add("FoundDocuments", new EventSearchFoundDocumentsAction());
			actions.Add("ReturnedDocuments", new EventSearchReturnedDocumentsAction());
			actions.Add("Documents", new EventSearchDocumentsAction());
			// Per-document data registers DocumentIndex and BoostFactor, then a default action.
			// This is the last AddDefaultAction call in the method.
			actions.Add("DocumentIndex", new EventSearchDocumentDataDocumentIndexAction());
			actions.Add("BoostFactor", new EventSearchDocumentDataBoostFactorAction());
			actions.AddDefaultAction(new EventSearchDocumentDataDefaultAction());
			// The index-properties event has no request entries in this method. Indexes holds
			// index data (name, description, Fields), and each field holds name, searchable and
			// stored flags.
			actions.Add("Indexes", new EventGetIndexPropertiesIndexesAction());
			actions.Add("IndexName", new EventGetIndexPropertiesIndexDataIndexNameAction());
			actions.Add("Description", new EventGetIndexPropertiesIndexDataDescriptionAction());
			actions.Add("Fields", new EventGetIndexPropertiesIndexDataFieldsAction());
			actions.Add("FieldName", new EventGetIndexPropertiesIndexDataFieldDataFieldNameAction());
			actions.Add("IsSearchable", new EventGetIndexPropertiesIndexDataFieldDataIsSearchableAction());
			actions.Add("IsStored", new EventGetIndexPropertiesIndexDataFieldDataIsStoredAction());
			// The boost-document request registers IndexName, DocumentId and BoostFactor.
			actions.Add("IndexName", new RequestBoostDocumentIndexNameAction());
			actions.Add("DocumentId", new RequestBoostDocumentDocumentIdAction());
			actions.Add("BoostFactor", new RequestBoostDocumentBoostFactorAction());
			// The root-categories request takes tenant and subscriber and its event returns
			// Categories. The get-category request adds two flags that request children categories
			// and children SRInfo.
			actions.Add("TenantId", new RequestGetRootCategoriesTenantIdAction());
			actions.Add("SubscriberId", new RequestGetRootCategoriesSubscriberIdAction());
			actions.Add("Categories", new EventGetRootCategoriesCategoriesAction());
			actions.Add("CategoryId", new RequestGetCategoryCategoryIdAction());
			actions.Add("ReturnChildrenCategories", new RequestGetCategoryReturnChildrenCategoriesAction());
			actions.Add("ReturnChildrenSRInfo", new RequestGetCategoryReturnChildrenSRInfoAction());
			actions.Add("Category", new EventGetCategoryCategoryAction());
			// The get-standard-response request takes an id and a Version. Its event returns one
			// StandardResponse entry.
			actions.Add("StandardResponseId", new RequestGetStandardResponseStandardResponseIdAction());
			actions.Add("Version", new RequestGetStandardResponseVersionAction());
			actions.Add("StandardResponse", new EventGetStandardResponseStandardResponseAction());
			// Merge-detail request: MergeId and SourceContactId, each keyed the same as an entry
			// in the event group that follows.
			actions.Add("MergeId", new RequestGetMergeDetailMergeIdAction());
			actions.Add("SourceContactId", new RequestGetMergeDetailSourceContactIdAction());
			actions.Add("SourceContactId", new EventGetMergeDetailSourceContactIdAction());
			actions.Add("DestinationContactId", new EventGetMergeDetailDestinationContactIdAction());
			actions.Add("AgentId", new EventGetMergeDetailAgentIdAction());
			actions.Add("MergeDate", new EventGetMergeDetailMergeDateAction());
			actions.Add("Reason", new EventGetMergeDetailReasonAction());
			actions.Add("Description", new EventGetMergeDetailDescriptionAction());
			// SourceContact and DestinationContact enclose the ContactInfo entries. Those entries
			// are named for a ContactInfo structure rather than for either contact.
			actions.Add("SourceContact", new EventGetMergeDetailSourceContactAction());
			actions.Add("Id", new EventGetMergeDetailContactInfoIdAction());
			actions.Add("TenantId", new EventGetMergeDetailContactInfoTenantIdAction());
			actions.Add("IsExternalResource", new EventGetMergeDetailContactInfoIsExternalResourceAction());
			actions.Add("CreatedDate", new EventGetMergeDetailContactInfoCreatedDateAction());
			actions.Add("ModifiedDate", new EventGetMergeDetailContactInfoModifiedDateAction());
			actions.Add("Attributes", new EventGetMergeDetailContactInfoAttributesAction());
			actions.Add("DestinationContact", new EventGetMergeDetailDestinationContactAction());
			// The add standard-response usage request registers agent, response id, interaction id
			// and ResponseType.
			actions.Add("AgentId", new RequestAddStdRespUsageAgentIdAction());
			actions.Add("StandardResponseId", new RequestAddStdRespUsageStandardResponseIdAction());
			actions.Add("InteractionId", new RequestAddStdRespUsageInteractionIdAction());
			actions.Add("ResponseType", new RequestAddStdRespUsageResponseTypeAction());
			// System-settings event: HostInformation, Ports and Database are each followed by the
			// fields of their nested info item. Options closes the group.
			actions.Add("HostInformation", new EventGetSystemSettingsHostInformationAction());
			actions.Add("HostName", new EventGetSystemSettingsHostInfoHostNameAction());
			actions.Add("IPAddress", new EventGetSystemSettingsHostInfoIPAddressAction());
			actions.Add("LCAPort", new EventGetSystemSettingsHostInfoLCAPortAction());
			actions.Add("Ports", new EventGetSystemSettingsPortsAction());
			actions.Add("Id", new EventGetSystemSettingsPortInfoIdAction());
			actions.Add("Port", new EventGetSystemSettingsPortInfoPortAction());
			actions.Add("Protocol", new EventGetSystemSettingsPortInfoProtocolAction());
			actions.Add("IsSecured", new EventGetSystemSettingsPortInfoIsSecuredAction());
			actions.Add("Database", new EventGetSystemSettingsDatabaseAction());
			actions.Add("DAPName", new EventGetSystemSettingsDatabaseInfoDAPNameAction());
			actions.Add("DBMSName", new EventGetSystemSettingsDatabaseInfoDBMSNameAction());
			actions.Add("DBMSType", new EventGetSystemSettingsDatabaseInfoDBMSTypeAction());
			actions.Add("DBMSRole", new EventGetSystemSettingsDatabaseInfoDBMSRoleAction());
			actions.Add("Options", new EventGetSystemSettingsOptionsAction());
			// Person properties: set with PersonId and Properties, get with PersonId and Keys,
			// delete with PersonId and Keys. The get event returns PersonId and Properties.
			actions.Add("PersonId", new RequestSetPropertiesPersonIdAction());
			actions.Add("Properties", new RequestSetPropertiesPropertiesAction());
			actions.Add("PersonId", new RequestGetPropertiesPersonIdAction());
			actions.Add("Keys", new RequestGetPropertiesKeysAction());
			actions.Add("PersonId", new EventGetPropertiesPersonIdAction());
			actions.Add("Properties", new EventGetPropertiesPropertiesAction());
			actions.Add("PersonId", new RequestDeletePropertiesPersonIdAction());
			actions.Add("Keys", new RequestDeletePropertiesKeysAction());
			// Standard-response maintenance: add sends a StandardResponse and gets back its id,
			// update sends a StandardResponse, and delete sends an id plus Version.
			actions.Add("StandardResponse", new RequestAddStandardResponseStandardResponseAction());
			actions.Add("StandardResponseId", new EventAddStandardResponseStandardResponseIdAction());
			actions.Add("StandardResponse", new RequestUpdateStandardResponseStandardResponseAction());
			actions.Add("StandardResponseId", new RequestDeleteStandardResponseStandardResponseIdAction());
			actions.Add("Version", new RequestDeleteStandardResponseVersionAction());
			// The server-time event registers one Time field.
			actions.Add("Time", new EventGetServerTimeTimeAction());
			// The refresh request registers IndexName, Persistents, File and Query. Its event
			// reports four fields: Updated, Deleted, Processed and Errors. These are the last
			// entries the method adds.
			actions.Add("IndexName", new RequestRefreshIndexNameAction());
			actions.Add("Persistents", new RequestRefreshPersistentsAction());
			actions.Add("File", new RequestRefreshFileAction());
			actions.Add("Query", new RequestRefreshQueryAction());
			actions.Add("Updated", new EventRefreshUpdatedAction());
			actions.Add("Deleted", new EventRefreshDeletedAction());
			actions.Add("Processed", new EventRefreshProcessedAction());
			actions.Add("Errors", new EventRefreshErrorsAction());
		}
	}
}
