/*
 * Converts ContactServer attribute objects, requests and events into KeyValueCollection lists
 * whose keys are the property names. Each Marshal overload starts an empty list and reads the
 * object's properties in a fixed order. Some values first pass through a converter, and an entry
 * is added only when the resulting value is non-null, so an unset property leaves no key at all.
 * The attribute overloads then hand the finished list and the source object to
 * NullAttributesManager.PrepareKVList; the request and event overloads return without that step.
 * RequestUpdateInteraction builds nested lists by calling the attribute and content overloads in
 * this same class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections.Binding;
using ContactEvents = Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using ContactRequests = Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  /// <summary>
  /// Factory class for ContactServer protocol messages and its ingredients marshalling.
  /// </summary>
  
  public partial class ContactServerFactory : AbstractBindingFactory
  {

    #region InteractionAttributes

    /// <summary>
    /// Marshal InteractionAttributes object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> InteractionAttributes element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(InteractionAttributes obj)
    {
      // objectValue is a scratch slot reused for every property in turn. It is reassigned before
      // each null test, so a value from one field is never carried into the next key. A null obj
      // throws NullReferenceException at the first property read.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      // Bool values go through BoolConverter.FromBool, and the key is added only if the converter
      // returns non-null. CanBeParent, IsCategoryApproved and IsSpam all follow this pattern.
      objectValue = BoolConverter.FromBool(obj.CanBeParent);
      if (objectValue != null)
      {
        objResult.Add("CanBeParent", objectValue);
      }
      objectValue = obj.CreatorAppId;
      if (objectValue != null)
      {
        objResult.Add("CreatorAppId", objectValue);
      }
      objectValue = obj.Timeshift;
      if (objectValue != null)
      {
        objResult.Add("Timeshift", objectValue);
      }
      // EntityTypeId is stored as whatever EntityTypesEnumConverter.FromEnum returns rather than
      // as the enum itself. If the converter yields null, the key is omitted.
      objectValue = EntityTypesEnumConverter.FromEnum(obj.EntityTypeId);
      if (objectValue != null)
      {
        objResult.Add("EntityTypeId", objectValue);
      }
      objectValue = obj.Id;
      if (objectValue != null)
      {
        objResult.Add("Id", objectValue);
      }
      objectValue = obj.MediaTypeId;
      if (objectValue != null)
      {
        objResult.Add("MediaTypeId", objectValue);
      }
      objectValue = obj.ParentId;
      if (objectValue != null)
      {
        objResult.Add("ParentId", objectValue);
      }
      // StartDate is converted by DateTimeConverter.FromDateTime. EndDate further down uses the
      // same converter, so both dates reach the list in one representation.
      objectValue = DateTimeConverter.FromDateTime(obj.StartDate);
      if (objectValue != null)
      {
        objResult.Add("StartDate", objectValue);
      }
      objectValue = StatusesEnumConverter.FromEnum(obj.Status);
      if (objectValue != null)
      {
        objResult.Add("Status", objectValue);
      }
      objectValue = obj.Subject;
      if (objectValue != null)
      {
        objResult.Add("Subject", objectValue);
      }
      objectValue = obj.TenantId;
      if (objectValue != null)
      {
        objResult.Add("TenantId", objectValue);
      }
      objectValue = obj.SubscriberId;
      if (objectValue != null)
      {
        objResult.Add("SubscriberId", objectValue);
      }
      objectValue = obj.TypeId;
      if (objectValue != null)
      {
        objResult.Add("TypeId", objectValue);
      }
      objectValue = obj.CategoryId;
      if (objectValue != null)
      {
        objResult.Add("CategoryId", objectValue);
      }
      objectValue = obj.SubtypeId;
      if (objectValue != null)
      {
        objResult.Add("SubtypeId", objectValue);
      }
      objectValue = obj.ExternalId;
      if (objectValue != null)
      {
        objResult.Add("ExternalId", objectValue);
      }
      objectValue = obj.ThreadId;
      if (objectValue != null)
      {
        objResult.Add("ThreadId", objectValue);
      }
      objectValue = BoolConverter.FromBool(obj.IsCategoryApproved);
      if (objectValue != null)
      {
        objResult.Add("IsCategoryApproved", objectValue);
      }
      objectValue = obj.StoppedReason;
      if (objectValue != null)
      {
        objResult.Add("StoppedReason", objectValue);
      }
      objectValue = obj.ContactId;
      if (objectValue != null)
      {
        objResult.Add("ContactId", objectValue);
      }
      objectValue = obj.Lang;
      if (objectValue != null)
      {
        objResult.Add("Lang", objectValue);
      }
      objectValue = obj.QueueName;
      if (objectValue != null)
      {
        objResult.Add("QueueName", objectValue);
      }
      objectValue = BoolConverter.FromBool(obj.IsSpam);
      if (objectValue != null)
      {
        objResult.Add("IsSpam", objectValue);
      }
      objectValue = obj.WebSafeEmailStatus;
      if (objectValue != null)
      {
        objResult.Add("WebSafeEmailStatus", objectValue);
      }
      objectValue = obj.OwnerId;
      if (objectValue != null)
      {
        objResult.Add("OwnerId", objectValue);
      }
      objectValue = obj.TheComment;
      if (objectValue != null)
      {
        objResult.Add("TheComment", objectValue);
      }
      objectValue = DateTimeConverter.FromDateTime(obj.EndDate);
      if (objectValue != null)
      {
        objResult.Add("EndDate", objectValue);
      }
      // The property value itself is only used for the null test. The stored value is the result
      // of a fresh Marshal call, which yields a nested list under the AllAttributes key.
      objectValue = obj.AllAttributes;
      if (objectValue != null)
      {
        // The (object) cast makes the compiler bind to the Marshal(object) overload rather than a
        // typed one. The explicit cast back throws InvalidCastException if that call returns
        // anything other than a KeyValueCollection or null.
        objResult.Add("AllAttributes", (KeyValueCollection)Marshal((object)obj.AllAttributes));
      }
      objectValue = obj.OtherFields;
      if (objectValue != null)
      {

      // OtherFields gets no key of its own; its entries are added into the same list as the named
      // fields. The KeyValueCollection test comes first, so such a value takes the
      // Add(IDictionary) path instead of the entry loop. A value that is neither a
      // KeyValueCollection nor an IDictionary is dropped without error.
      if(objectValue is KeyValueCollection)
      {
        objResult.Add((IDictionary)objectValue);
      }
      else if (objectValue is IDictionary)
      {
        var dic = (IDictionary)objectValue;
        // The cast (string)entry.Key throws InvalidCastException for a non-string key. A key that
        // is already in the list, such as "Id", is added again and not replaced, because the list
        // is built only with Add.
        foreach(DictionaryEntry entry in dic)
        {
          objResult.Add(((string)entry.Key), entry.Value);
        }
      }
      }
      // This runs after every field and the OtherFields merge, so it receives the complete list
      // together with the source object.
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region InteractionContent

    /// <summary>
    /// Marshal InteractionContent object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> InteractionContent element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(InteractionContent obj)
    {
      // Five string-keyed entries copied without conversion, in the order Content, MimeType,
      // StructuredText, StructTextMimeType, Text. For example, an object with only Text and
      // MimeType set yields two entries, MimeType then Text, before PrepareKVList.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.Content;
      if (objectValue != null)
      {
        objResult.Add("Content", objectValue);
      }
      objectValue = obj.MimeType;
      if (objectValue != null)
      {
        objResult.Add("MimeType", objectValue);
      }
      objectValue = obj.StructuredText;
      if (objectValue != null)
      {
        objResult.Add("StructuredText", objectValue);
      }
      objectValue = obj.StructTextMimeType;
      if (objectValue != null)
      {
        objResult.Add("StructTextMimeType", objectValue);
      }
      objectValue = obj.Text;
      if (objectValue != null)
      {
        objResult.Add("Text", objectValue);
      }
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region EmailInEntityAttributes

    /// <summary>
    /// Marshal EmailInEntityAttributes object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> EmailInEntityAttributes element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(EmailInEntityAttributes obj)
    {
      // Shares its first seven keys and their order with the EmailOutEntityAttributes overload:
      // FromAddress through SentDate. It ends instead with Mailbox, WhichRuleMatched and
      // EmailOutId. SentDate is the only value that passes through a converter here.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.FromAddress;
      if (objectValue != null)
      {
        objResult.Add("FromAddress", objectValue);
      }
      objectValue = obj.FromPersonal;
      if (objectValue != null)
      {
        objResult.Add("FromPersonal", objectValue);
      }
      objectValue = obj.ReplyToAddress;
      if (objectValue != null)
      {
        objResult.Add("ReplyToAddress", objectValue);
      }
      objectValue = obj.ToAddresses;
      if (objectValue != null)
      {
        objResult.Add("ToAddresses", objectValue);
      }
      objectValue = obj.CcAddresses;
      if (objectValue != null)
      {
        objResult.Add("CcAddresses", objectValue);
      }
      objectValue = obj.BccAddresses;
      if (objectValue != null)
      {
        objResult.Add("BccAddresses", objectValue);
      }
      // Same DateTimeConverter path as the interaction dates; a null result leaves SentDate out.
      objectValue = DateTimeConverter.FromDateTime(obj.SentDate);
      if (objectValue != null)
      {
        objResult.Add("SentDate", objectValue);
      }
      objectValue = obj.Mailbox;
      if (objectValue != null)
      {
        objResult.Add("Mailbox", objectValue);
      }
      objectValue = obj.WhichRuleMatched;
      if (objectValue != null)
      {
        objResult.Add("WhichRuleMatched", objectValue);
      }
      objectValue = obj.EmailOutId;
      if (objectValue != null)
      {
        objResult.Add("EmailOutId", objectValue);
      }
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region EmailOutEntityAttributes

    /// <summary>
    /// Marshal EmailOutEntityAttributes object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> EmailOutEntityAttributes element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(EmailOutEntityAttributes obj)
    {
      // Matches the inbound email overload for FromAddress through SentDate. It then adds
      // ReferenceId, ReviewerId and StandardResponseId, so code reading either list can rely on
      // the shared keys.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.FromAddress;
      if (objectValue != null)
      {
        objResult.Add("FromAddress", objectValue);
      }
      objectValue = obj.FromPersonal;
      if (objectValue != null)
      {
        objResult.Add("FromPersonal", objectValue);
      }
      objectValue = obj.ReplyToAddress;
      if (objectValue != null)
      {
        objResult.Add("ReplyToAddress", objectValue);
      }
      objectValue = obj.ToAddresses;
      if (objectValue != null)
      {
        objResult.Add("ToAddresses", objectValue);
      }
      objectValue = obj.CcAddresses;
      if (objectValue != null)
      {
        objResult.Add("CcAddresses", objectValue);
      }
      objectValue = obj.BccAddresses;
      if (objectValue != null)
      {
        objResult.Add("BccAddresses", objectValue);
      }
      objectValue = DateTimeConverter.FromDateTime(obj.SentDate);
      if (objectValue != null)
      {
        objResult.Add("SentDate", objectValue);
      }
      objectValue = obj.ReferenceId;
      if (objectValue != null)
      {
        objResult.Add("ReferenceId", objectValue);
      }
      objectValue = obj.ReviewerId;
      if (objectValue != null)
      {
        objResult.Add("ReviewerId", objectValue);
      }
      objectValue = obj.StandardResponseId;
      if (objectValue != null)
      {
        objResult.Add("StandardResponseId", objectValue);
      }
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region ChatEntityAttributes

    /// <summary>
    /// Marshal ChatEntityAttributes object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> ChatEntityAttributes element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(ChatEntityAttributes obj)
    {
      // Holds only the two chat timestamps, both converted by DateTimeConverter. If both
      // conversions give null, the list is still empty when it reaches PrepareKVList.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = DateTimeConverter.FromDateTime(obj.EstablishedDate);
      if (objectValue != null)
      {
        objResult.Add("EstablishedDate", objectValue);
      }
      objectValue = DateTimeConverter.FromDateTime(obj.ReleasedDate);
      if (objectValue != null)
      {
        objResult.Add("ReleasedDate", objectValue);
      }
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region PhoneCallEntityAttributes

    /// <summary>
    /// Marshal PhoneCallEntityAttributes object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> PhoneCallEntityAttributes element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(PhoneCallEntityAttributes obj)
    {
      // Four values are copied as-is, with no converter: Duration, Outcome, PhoneNumber and
      // TConnectionId.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.Duration;
      if (objectValue != null)
      {
        objResult.Add("Duration", objectValue);
      }
      objectValue = obj.Outcome;
      if (objectValue != null)
      {
        objResult.Add("Outcome", objectValue);
      }
      objectValue = obj.PhoneNumber;
      if (objectValue != null)
      {
        objResult.Add("PhoneNumber", objectValue);
      }
      objectValue = obj.TConnectionId;
      if (objectValue != null)
      {
        objResult.Add("TConnectionId", objectValue);
      }
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region CallbackEntityAttributes

    /// <summary>
    /// Marshal CallbackEntityAttributes object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> CallbackEntityAttributes element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(CallbackEntityAttributes obj)
    {
      // Thirteen possible keys. StartTime and EndTime are the only ones passed through a
      // converter; the rest, including CustomData and Attempts, are stored as the raw property
      // values.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.CallBackStatus;
      if (objectValue != null)
      {
        objResult.Add("CallBackStatus", objectValue);
      }
      objectValue = obj.DetailedDescription;
      if (objectValue != null)
      {
        objResult.Add("DetailedDescription", objectValue);
      }
      objectValue = obj.CustomData;
      if (objectValue != null)
      {
        objResult.Add("CustomData", objectValue);
      }
      objectValue = obj.DesiredResponseType;
      if (objectValue != null)
      {
        objResult.Add("DesiredResponseType", objectValue);
      }
      // StartTime and EndTime are converted independently, so a list may carry one without the
      // other.
      objectValue = DateTimeConverter.FromDateTime(obj.StartTime);
      if (objectValue != null)
      {
        objResult.Add("StartTime", objectValue);
      }
      objectValue = DateTimeConverter.FromDateTime(obj.EndTime);
      if (objectValue != null)
      {
        objResult.Add("EndTime", objectValue);
      }
      objectValue = obj.CustomerNumber;
      if (objectValue != null)
      {
        objResult.Add("CustomerNumber", objectValue);
      }
      objectValue = obj.Attempts;
      if (objectValue != null)
      {
        objResult.Add("Attempts", objectValue);
      }
      objectValue = obj.DN;
      if (objectValue != null)
      {
        objResult.Add("DN", objectValue);
      }
      objectValue = obj.Location;
      if (objectValue != null)
      {
        objResult.Add("Location", objectValue);
      }
      objectValue = obj.CallbackServerID;
      if (objectValue != null)
      {
        objResult.Add("CallbackServerID", objectValue);
      }
      objectValue = obj.CallResult;
      if (objectValue != null)
      {
        objResult.Add("CallResult", objectValue);
      }
      objectValue = obj.TheType;
      if (objectValue != null)
      {
        objResult.Add("TheType", objectValue);
      }
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region CoBrowseEntityAttributes

    /// <summary>
    /// Marshal CoBrowseEntityAttributes object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> CoBrowseEntityAttributes element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(CoBrowseEntityAttributes obj)
    {
      // VisitedURL is first turned into a list by DateTimeList.ToKVList and then merged, so the
      // result has no VisitedURL key. Only the entries that ToKVList produced appear.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = DateTimeList.ToKVList(obj.VisitedURL);
      if (objectValue != null)
      {
        // The same two-way branch as the OtherFields merge. objResult is still empty at this
        // point, so no named key can collide with a merged one.
        if(objectValue is KeyValueCollection)
      {
          objResult.Add((IDictionary)objectValue);
        }
      else if (objectValue is IDictionary)
      {
          var dic = (IDictionary)objectValue;
          foreach(DictionaryEntry entry in dic)
          {
            // (string)entry.Key throws InvalidCastException if ToKVList ever yields a dictionary
            // with a non-string key.
            objResult.Add(((string)entry.Key), entry.Value);
          }
        }                            
      }
      NullAttributesManager.PrepareKVList(objResult, obj);
      return objResult;
    }
    #endregion      
    #region EventInsertInteraction

    /// <summary>
    /// Marshal EventInsertInteraction object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> EventInsertInteraction element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(ContactEvents.EventInsertInteraction obj)
    {
      // Carries only InteractionId. Unlike the attribute overloads, the list is returned without a
      // PrepareKVList call.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.InteractionId;
      if (objectValue != null)
      {
        objResult.Add("InteractionId", objectValue);
      }
      return objResult;
    }
    #endregion  
    #region RequestUpdateInteraction

    /// <summary>
    /// Marshal RequestUpdateInteraction object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> RequestUpdateInteraction element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(ContactRequests.RequestUpdateInteraction obj)
    {
      // Builds up to four entries. Three of them are nested lists, so the result is a tree of
      // KeyValueCollections rather than a flat list.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.InteractionAttributes;
      if (objectValue != null)
      {
        // Overload resolution picks the typed InteractionAttributes and InteractionContent methods
        // above. The nested lists therefore include the OtherFields merge and the PrepareKVList
        // step.
        objResult.Add("InteractionAttributes", Marshal(obj.InteractionAttributes));
      }
      objectValue = obj.InteractionContent;
      if (objectValue != null)
      {
        objResult.Add("InteractionContent", Marshal(obj.InteractionContent));
      }
      objectValue = obj.EntityAttributes;
      if (objectValue != null)
      {
        // The (object) cast sends EntityAttributes to Marshal(object) whatever its runtime type.
        // The cast back throws InvalidCastException if the result is neither a KeyValueCollection
        // nor null.
        objResult.Add("EntityAttributes", (KeyValueCollection)Marshal((object)obj.EntityAttributes));
      }
      // Action is stored as whatever CoBrowseActionEnumConverter.FromEnum returns, and is omitted
      // when that is null.
      objectValue = CoBrowseActionEnumConverter.FromEnum(obj.Action);
      if (objectValue != null)
      {
        objResult.Add("Action", objectValue);
      }
      return objResult;
    }
    #endregion  
    #region EventUpdateInteraction

    /// <summary>
    /// Marshal EventUpdateInteraction object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> EventUpdateInteraction element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(ContactEvents.EventUpdateInteraction obj)
    {
      // obj is never read, so this always returns a new empty list, and a null argument does not
      // throw.
      KeyValueCollection objResult = new KeyValueCollection();
      return objResult;
    }
    #endregion  
    #region RequestDeleteInteraction

    /// <summary>
    /// Marshal RequestDeleteInteraction object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> RequestDeleteInteraction element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(ContactRequests.RequestDeleteInteraction obj)
    {
      // Only InteractionId is sent. It is omitted when null, in which case the returned list is
      // empty.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.InteractionId;
      if (objectValue != null)
      {
        objResult.Add("InteractionId", objectValue);
      }
      return objResult;
    }
    #endregion  
    #region EventDeleteInteraction

    /// <summary>
    /// Marshal EventDeleteInteraction object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> EventDeleteInteraction element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(ContactEvents.EventDeleteInteraction obj)
    {
      // Like the EventUpdateInteraction overload, this ignores obj and always returns a new empty
      // list.
      KeyValueCollection objResult = new KeyValueCollection();
      return objResult;
    }
    #endregion  
    #region RequestSetInteractionStatus

    /// <summary>
    /// Marshal RequestSetInteractionStatus object to KVList.
    /// Must not be overridden by subclasses.
    /// </summary>
    /// <param name="obj"> RequestSetInteractionStatus element to marshal. </param>
    /// <returns>Marshalled element. </returns>
    public KeyValueCollection Marshal(ContactRequests.RequestSetInteractionStatus obj)
    {
      // Up to five entries, with no PrepareKVList step. For example, a request with only
      // InteractionId and Status set gives two entries, InteractionId then Status.
      object objectValue = null;
      KeyValueCollection objResult = new KeyValueCollection();
      objectValue = obj.InteractionId;
      if (objectValue != null)
      {
        objResult.Add("InteractionId", objectValue);
      }
      objectValue = obj.TenantId;
      if (objectValue != null)
      {
        objResult.Add("TenantId", objectValue);
      }
      objectValue = obj.SubscriberId;
      if (objectValue != null)
      {
        objResult.Add("SubscriberId", objectValue);
      }
      objectValue = obj.StoppedReason;
      if (objectValue != null)
      {
        objResult.Add("StoppedReason", objectValue);
      }
      // Uses the same StatusesEnumConverter as the InteractionAttributes overload, so a Status
      // sent here has the same form as one inside an attributes list.
      objectValue = StatusesEnumConverter.FromEnum(obj.Status);
      if (objectValue != null)
      {
        objResult.Add("Status", objectValue);
      }
      return objResult;
    }
    #endregion 
  }
}
