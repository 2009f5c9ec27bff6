/*
 * Turns version 8.1.1 and 8.1.2 standard-response, server-time and refresh messages into
 * KeyValueCollection form, and builds empty message objects from their names. Each Marshal
 * overload creates a new collection and adds one entry for each field whose value is non-null,
 * keyed by the field's name, so unset fields are left out rather than sent as null. Nested
 * standard responses go through the Marshal overload for their own type, and enum and date fields
 * pass through their converters before the null check. Create maps a name string to a new instance
 * of the matching request, event or attribute class, and IsListEmpty returns true for a fixed set
 * of those types.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  public partial class ContactServerFactory: AbstractBindingFactory 
  {

    #region Contact Server

    #region Contacts (Version 8.0.0)

    #region Version

    #endregion

    #region Contact List

    #endregion

    #region Contact Manipulation

    #endregion

    #region Merge

    #endregion

    #region Interactions

#endregion

    #region Multimedia

    #endregion

    #region Search

    #endregion

    #region Standard Responses

    #endregion

    #region Administration

    #endregion

    #endregion
    #endregion

    #region Version 8.1.1


    #region Standard Responses

    #endregion

    #region Administration
    /// <summary>
    /// Builds the add-standard-response request, which carries only the nested StandardResponse;
    /// that object is marshaled by the overload for its own type and stored under the key
    /// "StandardResponse", and a null response gives an empty collection.
    /// </summary>
    public KeyValueCollection Marshal(RequestAddStandardResponse obj)
    {
      // The variable fieldValue is reused for each field so that every null check runs on the value that
      // is about to be added.
      object fieldValue=null;
      // A new collection is made on every call, so each caller owns its result and one call never
      // sees another call's keys.
      KeyValueCollection value=new KeyValueCollection();
      fieldValue = obj.StandardResponse;
      if (fieldValue != null)
      {
        // obj.StandardResponse is passed here rather than fieldValue because fieldValue is typed
        // object, and passing it would not select the overload for the response's declared type.
        value.Add("StandardResponse", Marshal(obj.StandardResponse));
      }
      // The collection is returned even when it is empty, so this method never returns null.
      return value;
    }

    /// <summary>
    /// Returns the event's StandardResponseId under the key of the same name, or an empty
    /// collection when the id is null.
    /// </summary>
    public KeyValueCollection Marshal(EventAddStandardResponse obj)
    {
      object fieldValue=null;
      KeyValueCollection value=new KeyValueCollection();
      fieldValue = obj.StandardResponseId;
      if (fieldValue != null)
      {
        // The id is stored as it is, with no converter, unlike the Time and IndexName fields
        // further down.
        value.Add("StandardResponseId", fieldValue);
      }
      return value;
    }

    /// <summary>
    /// Same shape as the add request: the update carries only the nested StandardResponse, so a
    /// null response gives an empty collection.
    /// </summary>
    public KeyValueCollection Marshal(RequestUpdateStandardResponse obj)
    {
      object fieldValue=null;
      KeyValueCollection value=new KeyValueCollection();
      fieldValue = obj.StandardResponse;
      if (fieldValue != null)
      {
        value.Add("StandardResponse", Marshal(obj.StandardResponse));
      }
      return value;
    }

    /// <summary>
    /// The update event carries no fields, so the result is always an empty collection; IsListEmpty
    /// also returns true for this type.
    /// </summary>
    public KeyValueCollection Marshal(EventUpdateStandardResponse obj)
    {
      KeyValueCollection value=new KeyValueCollection();
      return value;
    }

    /// <summary>
    /// The delete request sends two optional keys, StandardResponseId and Version, each added only
    /// when non-null, so the result holds zero, one or two entries. For example, an id that is set
    /// with a null Version gives one entry, StandardResponseId.
    /// </summary>
    public KeyValueCollection Marshal(RequestDeleteStandardResponse obj)
    {
      object fieldValue=null;
      KeyValueCollection value=new KeyValueCollection();
      fieldValue = obj.StandardResponseId;
      if (fieldValue != null)
      {
        value.Add("StandardResponseId", fieldValue);
      }
      fieldValue = obj.Version;
      if (fieldValue != null)
      {
        value.Add("Version", fieldValue);
      }
      return value;
    }

    /// <summary>
    /// Always returns an empty collection; IsListEmpty returns true for this type as well.
    /// </summary>
    public KeyValueCollection Marshal(EventDeleteStandardResponse obj)
    {
      KeyValueCollection value=new KeyValueCollection();
      return value;
    }
    #endregion

    #endregion

    #region Version 8.1.2

    #region Administration

    #region GetServerTime
    /// <summary>
    /// The server-time request has no fields, so it marshals to an empty collection, and
    /// IsListEmpty returns true for it.
    /// </summary>
    public KeyValueCollection Marshal(RequestGetServerTime obj)
    {
      KeyValueCollection value=new KeyValueCollection();
      return value;
    }

    /// <summary>
    /// The reply carries one entry, Time, when the converter yields a value, and is empty
    /// otherwise.
    /// </summary>
    public KeyValueCollection Marshal(EventGetServerTime obj)
    {
      object fieldValue=null;
      KeyValueCollection value=new KeyValueCollection();
      // Time is converted by DateTimeConverter.FromDateTime before the null check, so whether the
      // Time key appears depends on what the converter returns, not on obj.Time itself.
      fieldValue = DateTimeConverter.FromDateTime(obj.Time);
      if (fieldValue != null)
      {
        value.Add("Time", fieldValue);
      }
      return value;
    }
    #endregion

    #endregion

    #region Management
    #region RequestRefresh

    /// <summary>
    /// Builds a refresh request from four optional fields, added in the order IndexName,
    /// Persistents, File, Query; an object with none of them set gives an empty collection.
    /// </summary>
    public KeyValueCollection Marshal(RequestRefresh obj)
    {
      object fieldValue=null;
      KeyValueCollection value=new KeyValueCollection();
      // The IndexName enum is converted by IndexNameTypeEnumConverter first; if the converter
      // returns null, the IndexName key is left out.
      fieldValue = IndexNameTypeEnumConverter.FromEnum(obj.IndexName);
      if (fieldValue != null)
      {
        value.Add("IndexName", fieldValue);
      }
      // Persistents, File and Query are copied without conversion, each only when non-null.
      fieldValue = obj.Persistents;
      if (fieldValue != null)
      {
        value.Add("Persistents", fieldValue);
      }
      fieldValue = obj.File;
      if (fieldValue != null)
      {
        value.Add("File", fieldValue);
      }
      fieldValue = obj.Query;
      if (fieldValue != null)
      {
        value.Add("Query", fieldValue);
      }
      return value;
    }

    /// <summary>
    /// Marshals the refresh result counts Updated, Deleted, Processed and Errors in that order,
    /// each under a key matching its property name and each left out when null.
    /// </summary>
    public KeyValueCollection Marshal(EventRefresh obj)
    {
      object fieldValue=null;
      KeyValueCollection value=new KeyValueCollection();
      fieldValue = obj.Updated;
      if (fieldValue != null)
      {
        value.Add("Updated", fieldValue);
      }
      fieldValue = obj.Deleted;
      if (fieldValue != null)
      {
        value.Add("Deleted", fieldValue);
      }
      fieldValue = obj.Processed;
      if (fieldValue != null)
      {
        value.Add("Processed", fieldValue);
      }
      fieldValue = obj.Errors;
      if (fieldValue != null)
      {
        value.Add("Errors", fieldValue);
      }
      return value;
    }
#endregion
    #endregion

#endregion

    #region Factory

    /// <summary>
    /// Maps a message name to a new, empty instance of the class with that name, for the caller to
    /// fill in. The switch matches names exactly and is case-sensitive. An unknown key, or a null
    /// one, falls to default, so callers must check the result for null.
    /// </summary>
    public static object Create(string key)
    {
      switch (key)
      {

        #region Contact Server

        #region Contacts (Version 8.0.0)

        #region Version

        // Each case builds a fresh object, so two calls with the same key return independent
        // instances.
        case "RequestGetVersion":
          return new RequestGetVersion();

        case "EventGetVersion":
          return new EventGetVersion();

        #endregion

        #region Contact List

        case "RequestContactListGet":
          return new RequestContactListGet();

        case "EventContactListGet":
          return new EventContactListGet();

        case "RequestContactListGetNextPage":
          return new RequestContactListGetNextPage();

        case "EventContactListGetNextPage":
          return new EventContactListGetNextPage();

        case "RequestContactListRelease":
          return new RequestContactListRelease();

        case "EventContactListRelease":
          return new EventContactListRelease();

        #endregion

        #region Contact Manipulation

        case "RequestGetContacts":
          return new RequestGetContacts();

        case "EventGetContacts":
          return new EventGetContacts();

        case "RequestInsert":
          return new RequestInsert();

        case "EventInsert":
          return new EventInsert();

        case "RequestDelete":
          return new RequestDelete();

        case "EventDelete":
          return new EventDelete();

        case "RequestRemoveAllAttributes":
          return new RequestRemoveAllAttributes();

        case "EventRemoveAllAttributes":
          return new EventRemoveAllAttributes();

        #endregion

        #region Merge

        case "RequestMergeContacts":
          return new RequestMergeContacts();

        case "EventMergeContacts":
          return new EventMergeContacts();

        case "RequestGetAttributes":
          return new RequestGetAttributes();

        case "EventGetAttributes":
          return new EventGetAttributes();

        case "RequestUpdateAttributes":
          return new RequestUpdateAttributes();

        case "EventUpdateAttributes":
          return new EventUpdateAttributes();

        // EventError has no matching request key in this table; every other event name here is
        // paired with a request.
        case "EventError":
          return new EventError();

        case "RequestUnMergeContacts":
          return new RequestUnMergeContacts();

        case "EventUnMergeContacts":
          return new EventUnMergeContacts();

        case "RequestMergeListGet":
          return new RequestMergeListGet();

        case "EventMergeListGet":
          return new EventMergeListGet();

        case "RequestMergeListGetNextPage":
          return new RequestMergeListGetNextPage();

        case "EventMergeListGetNextPage":
          return new EventMergeListGetNextPage();

        case "RequestMergeListRelease":
          return new RequestMergeListRelease();

        case "EventMergeListRelease":
          return new EventMergeListRelease();

        #endregion

        #region Interactions

        case "RequestGetInteractionsForContact":
          return new RequestGetInteractionsForContact();

        case "EventGetInteractionsForContact":
          return new EventGetInteractionsForContact();

        case "RequestInsertInteraction":
          return new RequestInsertInteraction();

        // These six keys create interaction attribute objects rather than request or event
        // messages; placing them between RequestInsertInteraction and EventInsertInteraction does
        // not change either of those mappings.
        case "EmailInEntityAttributes":
          return new EmailInEntityAttributes();
        case "EmailOutEntityAttributes":
          return new EmailOutEntityAttributes();
        case "ChatEntityAttributes":
          return new ChatEntityAttributes();
        case "PhoneCallEntityAttributes":
          return new PhoneCallEntityAttributes();
        case "CallbackEntityAttributes":
          return new CallbackEntityAttributes();
        case "CoBrowseEntityAttributes":
          return new CoBrowseEntityAttributes();
        
        case "EventInsertInteraction":
          return new EventInsertInteraction();

        case "RequestUpdateInteraction":
          return new RequestUpdateInteraction();

        case "EventUpdateInteraction":
          return new EventUpdateInteraction();

        case "RequestDeleteInteraction":
          return new RequestDeleteInteraction();

        case "EventDeleteInteraction":
          return new EventDeleteInteraction();

        case "RequestSetInteractionStatus":
          return new RequestSetInteractionStatus();

        case "EventSetInteractionStatus":
          return new EventSetInteractionStatus();
#endregion

        #region Multimedia

        case "RequestGetInteractionContent":
          return new RequestGetInteractionContent();

        case "EventGetInteractionContent":
          return new EventGetInteractionContent();

        case "RequestGetInteractionsWithStatus":
          return new RequestGetInteractionsWithStatus();

        case "EventGetInteractionsWithStatus":
          return new EventGetInteractionsWithStatus();

        case "RequestCheckForUpdates":
          return new RequestCheckForUpdates();

        case "EventCheckForUpdates":
          return new EventCheckForUpdates();

        case "RequestGetAllCategories":
          return new RequestGetAllCategories();

        case "EventGetAllCategories":
          return new EventGetAllCategories();

        case "RequestGetDocument":
          return new RequestGetDocument();

        case "EventGetDocument":
          return new EventGetDocument();

        case "RequestAddDocument":
          return new RequestAddDocument();

        case "EventAddDocument":
          return new EventAddDocument();

        case "RequestRemoveDocument":
          return new RequestRemoveDocument();

        case "EventRemoveDocument":
          return new EventRemoveDocument();

        case "RequestUpdateDocument":
          return new RequestUpdateDocument();
          
        case "EventUpdateDocument":
          return new EventUpdateDocument();

        case "RequestRenderFieldCodes":
          return new RequestRenderFieldCodes();
          
        case "EventRenderFieldCodes":
          return new EventRenderFieldCodes();

        case "RequestValidateFieldCodes":
          return new RequestValidateFieldCodes();
          
        case "EventValidateFieldCodes":
          return new EventValidateFieldCodes();
          
        case "RequestFindOrCreatePhoneCall":
          return new RequestFindOrCreatePhoneCall();
        case "EventFindOrCreatePhoneCall":
          return new EventFindOrCreatePhoneCall();

        case "RequestAssignInteractionToContact":
          return new RequestAssignInteractionToContact();
        case "EventAssignInteractionToContact":
          return new EventAssignInteractionToContact();

        case "RequestIdentifyContact":
          return new RequestIdentifyContact();
        case "EventIdentifyContact":
          return new EventIdentifyContact();

        case "RequestStopInteraction":
          return new RequestStopInteraction();
        case "EventStopInteraction":
          return new EventStopInteraction();
        
        case "RequestGetAgentStdRespFavorites":
          return new RequestGetAgentStdRespFavorites();
        case "EventGetAgentStdRespFavorites":
          return new EventGetAgentStdRespFavorites();

        case "RequestAddAgentStdRespFavorite":
          return new RequestAddAgentStdRespFavorite();
        case "EventAddAgentStdRespFavorite":
          return new EventAddAgentStdRespFavorite();

        case "RequestDeleteAgentStdRespFavorite":
          return new RequestDeleteAgentStdRespFavorite();
        case "EventDeleteAgentStdRespFavorite":
          return new EventDeleteAgentStdRespFavorite();

        case "RequestInteractionListGet":
          return new RequestInteractionListGet();
        case "EventInteractionListGet":
          return new EventInteractionListGet();

        case "RequestInteractionListGetNextPage":
          return new RequestInteractionListGetNextPage();
        case "EventInteractionListGetNextPage":
          return new EventInteractionListGetNextPage();

        case "RequestInteractionListRelease":
          return new RequestInteractionListRelease();
        case "EventInteractionListRelease":
          return new EventInteractionListRelease();
#endregion

        #region Search

        case "RequestCountInteractions":
          return new RequestCountInteractions();
        case "EventCountInteractions":
          return new EventCountInteractions();

        case "RequestSearch":
          return new RequestSearch();
        case "EventSearch":
          return new EventSearch();

        case "RequestGetIndexProperties":
          return new RequestGetIndexProperties();
        case "EventGetIndexProperties":
          return new EventGetIndexProperties();

        case "RequestBoostDocument":
          return new RequestBoostDocument();
        case "EventBoostDocument":
          return new EventBoostDocument();
#endregion

        #region Standard Responses

        case "RequestGetRootCategories":
          return new RequestGetRootCategories();
        case "EventGetRootCategories":
          return new EventGetRootCategories();

        case "RequestGetCategory":
          return new RequestGetCategory();
        case "EventGetCategory":
          return new EventGetCategory();

        case "RequestGetStandardResponse":
          return new RequestGetStandardResponse();
        case "EventGetStandardResponse":
          return new EventGetStandardResponse();

        case "RequestGetMergeDetail":
          return new RequestGetMergeDetail();
        case "EventGetMergeDetail":
          return new EventGetMergeDetail();

        case "RequestAddStdRespUsage":
          return new RequestAddStdRespUsage();
        case "EventAddStdRespUsage":
          return new EventAddStdRespUsage();
#endregion

        #region Administration

        case "RequestGetSystemSettings":
          return new RequestGetSystemSettings();
        case "EventGetSystemSettings":
          return new EventGetSystemSettings();

        case "RequestSetProperties":
          return new RequestSetProperties();
        case "EventSetProperties":
          return new EventSetProperties();

        case "RequestGetProperties":
          return new RequestGetProperties();
        case "EventGetProperties":
          return new EventGetProperties();

        case "RequestDeleteProperties":
          return new RequestDeleteProperties();
        case "EventDeleteProperties":
          return new EventDeleteProperties();
#endregion
#endregion
        #endregion

        #region Version 8.1.1


        #region Standard Responses

        // Version 8.1.1 keys; the Marshal overloads above give these types their key/value form.
        case "RequestAddStandardResponse":
          return new RequestAddStandardResponse();
        case "EventAddStandardResponse":
          return new EventAddStandardResponse();

        case "RequestUpdateStandardResponse":
          return new RequestUpdateStandardResponse();
        case "EventUpdateStandardResponse":
          return new EventUpdateStandardResponse();

        case "RequestDeleteStandardResponse":
          return new RequestDeleteStandardResponse();
        case "EventDeleteStandardResponse":
          return new EventDeleteStandardResponse();
#endregion

        #region Administration

#endregion

        #endregion

        #region Version 8.1.2

        #region Administration
        // Version 8.1.2 keys, matched by the Marshal overloads for server time and refresh above.
        case "RequestGetServerTime":
          return new RequestGetServerTime();
        case "EventGetServerTime":
          return new EventGetServerTime();
        #endregion

        #region Management
        case "RequestRefresh":
          return new RequestRefresh();
        
        case "EventRefresh":
          return new EventRefresh();        
        #endregion
        #endregion

        // An unrecognised name returns null rather than throwing, which leaves the caller to
        // decide how to handle an unknown message type.
        default:
          return null;
      }
    }

    #endregion

    #region Constant parameters

    /// <summary>
    /// Returns true only for the 24 types tested below and false for anything else, including null,
    /// because an is test on null is false. Since the checks use is, a subclass of a listed type
    /// also returns true. EventUpdateStandardResponse, EventDeleteStandardResponse and
    /// RequestGetServerTime are on the list, and their Marshal overloads here always return an
    /// empty collection.
    /// </summary>
    public static bool IsListEmpty(object obj)
      {
        // Each check returns on its own, so their order does not change the result.
        if (obj is RequestGetVersion) { return true; }
        if (obj is EventContactListRelease) { return true; }
        if (obj is EventDelete) { return true; }
        if (obj is EventRemoveAllAttributes) { return true; }
        if (obj is EventMergeListRelease) { return true; }
        if (obj is EventUpdateInteraction) { return true; }
        if (obj is EventDeleteInteraction) { return true; }
        if (obj is EventSetInteractionStatus) { return true; }
        if (obj is EventRemoveDocument) { return true; }
        if (obj is EventUpdateDocument) { return true; }
        if (obj is EventAssignInteractionToContact) { return true; }
        if (obj is EventStopInteraction) { return true; }
        if (obj is EventAddAgentStdRespFavorite) { return true; }
        if (obj is EventDeleteAgentStdRespFavorite) { return true; }
        if (obj is EventInteractionListRelease) { return true; }
        if (obj is RequestGetIndexProperties) { return true; }
        if (obj is EventBoostDocument) { return true; }
        if (obj is EventAddStdRespUsage) { return true; }
        if (obj is RequestGetSystemSettings) { return true; }
        if (obj is EventSetProperties) { return true; }
        if (obj is EventDeleteProperties) { return true; }
        if (obj is EventUpdateStandardResponse) { return true; }
        if (obj is EventDeleteStandardResponse) { return true; }
        if (obj is RequestGetServerTime) { return true; }
        return false;
    }

    #endregion
  }
}
