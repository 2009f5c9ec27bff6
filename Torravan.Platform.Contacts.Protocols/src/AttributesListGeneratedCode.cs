/*
 * Unmarshals contact-server attribute, merge and error messages by binding one incoming key and
 * value at a time onto the request or event object held in ctx.CurrentObject. Each IAction class
 * pairs a CheckConditions guard, which tests both the current object's type and the runtime type
 * of the value, with a PerformAction that casts and stores it. The casts in PerformAction rely on
 * the guard having passed first, because a mismatched object or value makes them throw
 * InvalidCastException. Scalar actions assign a property, set ctx.ListParsed and return the same
 * context. List actions create the target list on first use and append to it. Actions for lists of
 * structured entries add a fresh child object and return a child context, so later keys fill that
 * child instead of the parent.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// Binds a tenant number onto a RequestRemoveAllAttributes, which receives the value boxed as
    /// object.
    /// </summary>
    internal class RequestRemoveAllAttributesTenantIdAction : IAction
    {
        /// <summary>
        /// The unboxing cast needs val to be exactly a boxed int, which is why CheckConditions
        /// tests val is int rather than accepting any numeric type such as a boxed long.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRemoveAllAttributes) ctx.CurrentObject).TenantId = (int) val;
            // Scalar actions raise ListParsed on the shared context, while the list-appending
            // actions further down leave that flag as it is.
            ctx.ListParsed = true;
            // Returning the same ctx keeps the following keys applied to this request object.
            return ctx;
        }

        /// <summary>
        /// Returns true only when the context currently holds a RequestRemoveAllAttributes and val
        /// is an int or null. For example, a string "5" is refused rather than parsed.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRemoveAllAttributes && (val is int || val is null);
        }
    }
    
    /// <summary>
    /// Same pattern as the TenantId action, here for the subscriber string of the same request.
    /// </summary>
    internal class RequestRemoveAllAttributesSubscriberIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRemoveAllAttributes) ctx.CurrentObject).SubscriberId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // A null value passes this check, and the reference cast in PerformAction then stores
            // null in SubscriberId.
            return ctx.CurrentObject is RequestRemoveAllAttributes && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// This is the first of seven actions that each set one field of RequestMergeContacts. Each
    /// action checks the object type itself, so a key that arrives while some other object is
    /// current is refused.
    /// </summary>
    internal class RequestMergeContactsAgentIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeContacts) ctx.CurrentObject).AgentId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeContacts && (val is int || val is null);
        }
    }
    
    internal class RequestMergeContactsDescriptionAction : IAction
    {
        /// <summary>
        /// Plain assignment means that if the key repeats, the later value replaces the earlier
        /// one.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeContacts) ctx.CurrentObject).Description = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Source and destination ids are set by independent actions, so their keys can arrive in
    /// either order.
    /// </summary>
    internal class RequestMergeContactsSourceContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeContacts) ctx.CurrentObject).SourceContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Stores the destination contact id exactly as received, with no comparison against the source
    /// id.
    /// </summary>
    internal class RequestMergeContactsDestinationContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeContacts) ctx.CurrentObject).DestinationContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Reason text is stored unchanged, and a null value leaves the property null.
    /// </summary>
    internal class RequestMergeContactsReasonAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeContacts) ctx.CurrentObject).Reason = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Shares the int-only guard of the other tenant actions, so a tenant id sent as text does not
    /// bind here.
    /// </summary>
    internal class RequestMergeContactsTenantIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeContacts) ctx.CurrentObject).TenantId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeContacts && (val is int || val is null);
        }
    }
    
    /// <summary>
    /// The last of the seven RequestMergeContacts field actions.
    /// </summary>
    internal class RequestMergeContactsSubscriberIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeContacts) ctx.CurrentObject).SubscriberId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// This is the only action here for EventMergeContacts. It stores the merge identifier string
    /// as received.
    /// </summary>
    internal class EventMergeContactsMergeIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((EventMergeContacts) ctx.CurrentObject).MergeId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is EventMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Sets the single contact id on RequestGetAttributes. The attribute names for that request are
    /// collected by the list action that follows.
    /// </summary>
    internal class RequestGetAttributesContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestGetAttributes) ctx.CurrentObject).ContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestGetAttributes && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Repeated occurrences of the key build up a list. The first one creates the StringList, and
    /// each later one appends, so values "a" then "b" give a list holding a and b in that order.
    /// </summary>
    internal class RequestGetAttributesAttributeListAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            var lst = ((RequestGetAttributes) ctx.CurrentObject).AttributeList;
            // The list is created only when the property is still null, so a list that is already
            // present keeps its earlier entries.
            if(lst == null)
            {
                lst = new StringList();
                ((RequestGetAttributes) ctx.CurrentObject).AttributeList = lst;
            }
            // Appends without setting ListParsed and returns ctx unchanged, so the request stays
            // current for the next key.
            lst.Add((string) val);
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestGetAttributes && (val is KeyValueCollection || val == null || val is string);
        }
    }
    
    /// <summary>
    /// Each occurrence of the key opens one AttributesHeader inside the event's Attributes list.
    /// </summary>
    internal class EventGetAttributesAttributesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            var lst = ((EventGetAttributes) ctx.CurrentObject).Attributes;
            if(lst == null)
            {
                lst = new AttributesList();
                ((EventGetAttributes) ctx.CurrentObject).Attributes = lst;
            }
            // Once the child context is returned it becomes the active one, so the keys that
            // follow apply to the new AttributesHeader rather than to the event.
            UnmarshalContext c = ctx.CreateChildContext();
            // A new header is made for every occurrence, so three occurrences give three separate
            // entries.
            c.CurrentObject = new AttributesHeader();
            // The header is added to the list before any of its fields are filled. The list
            // therefore holds the same instance that the child context will go on to populate.
            lst.Add((AttributesHeader)c.CurrentObject);
            return c;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Accepts only a KeyValueCollection or null, because this key opens a nested structure
            // instead of carrying a scalar.
            return ctx.CurrentObject is EventGetAttributes && (val is KeyValueCollection || val == null);
        }
    }
    
    /// <summary>
    /// Sets the contact id on RequestUpdateAttributes, the request whose delete, insert and update
    /// lists are built by the actions below.
    /// </summary>
    internal class RequestUpdateAttributesContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestUpdateAttributes) ctx.CurrentObject).ContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestUpdateAttributes && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Tenant id for the update request, limited to int values like the other tenant actions.
    /// </summary>
    internal class RequestUpdateAttributesTenantIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestUpdateAttributes) ctx.CurrentObject).TenantId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestUpdateAttributes && (val is int || val is null);
        }
    }
    
    /// <summary>
    /// Subscriber string for the update request. A repeated key overwrites the earlier value.
    /// </summary>
    internal class RequestUpdateAttributesSubscriberIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestUpdateAttributes) ctx.CurrentObject).SubscriberId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestUpdateAttributes && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Opens one DeleteAttributesInfo entry per occurrence and makes it current for the keys nested
    /// under it.
    /// </summary>
    internal class RequestUpdateAttributesDeleteAttributesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            var lst = ((RequestUpdateAttributes) ctx.CurrentObject).DeleteAttributes;
            if(lst == null)
            {
                lst = new DeleteAttributesList();
                ((RequestUpdateAttributes) ctx.CurrentObject).DeleteAttributes = lst;
            }
            UnmarshalContext c = ctx.CreateChildContext();
            // Two occurrences give two distinct DeleteAttributesInfo entries, each filled through
            // its own child context.
            c.CurrentObject = new DeleteAttributesInfo();
            lst.Add((DeleteAttributesInfo)c.CurrentObject);
            return c;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestUpdateAttributes && (val is KeyValueCollection || val == null);
        }
    }
    
    /// <summary>
    /// Runs inside the child context opened by the DeleteAttributes action, which is why its guard
    /// looks for a DeleteAttributesInfo rather than the request.
    /// </summary>
    internal class RequestUpdateAttributesDeleteAttributesInfoAttrNameAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((DeleteAttributesInfo) ctx.CurrentObject).AttrName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Once a DeleteAttributesInfo is current, the request-level actions for
            // RequestUpdateAttributes fail their guards until that child context is left.
            return ctx.CurrentObject is DeleteAttributesInfo && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Collects attribute ids for one delete entry. Each occurrence adds another id to that entry's
    /// own StringList.
    /// </summary>
    internal class RequestUpdateAttributesDeleteAttributesInfoAttrIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            var lst = ((DeleteAttributesInfo) ctx.CurrentObject).AttrId;
            // The list belongs to the current DeleteAttributesInfo, so ids never mix between
            // delete entries.
            if(lst == null)
            {
                lst = new StringList();
                ((DeleteAttributesInfo) ctx.CurrentObject).AttrId = lst;
            }
            // Unlike the scalar actions, this one does not set ListParsed, and it keeps the same
            // child context for further ids.
            lst.Add((string) val);
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is DeleteAttributesInfo && (val is string || val is null || val is string);
        }
    }
    
    /// <summary>
    /// Insert, update and delete entries are kept in separate properties. This key fills only
    /// InsertAttributes.
    /// </summary>
    internal class RequestUpdateAttributesInsertAttributesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            var lst = ((RequestUpdateAttributes) ctx.CurrentObject).InsertAttributes;
            if(lst == null)
            {
                lst = new AttributesList();
                ((RequestUpdateAttributes) ctx.CurrentObject).InsertAttributes = lst;
            }
            UnmarshalContext c = ctx.CreateChildContext();
            c.CurrentObject = new AttributesHeader();
            lst.Add((AttributesHeader)c.CurrentObject);
            // Returning the child makes the new AttributesHeader the target for its nested keys.
            return c;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestUpdateAttributes && (val is KeyValueCollection || val == null);
        }
    }
    
    /// <summary>
    /// Built the same way as the insert list but stored in UpdateAttributes, so the same header
    /// keys fill whichever list opened the child context.
    /// </summary>
    internal class RequestUpdateAttributesUpdateAttributesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            var lst = ((RequestUpdateAttributes) ctx.CurrentObject).UpdateAttributes;
            if(lst == null)
            {
                lst = new AttributesList();
                ((RequestUpdateAttributes) ctx.CurrentObject).UpdateAttributes = lst;
            }
            UnmarshalContext c = ctx.CreateChildContext();
            c.CurrentObject = new AttributesHeader();
            lst.Add((AttributesHeader)c.CurrentObject);
            return c;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestUpdateAttributes && (val is KeyValueCollection || val == null);
        }
    }
    
    /// <summary>
    /// Same nested-header pattern as EventGetAttributes, applied to the Attributes list of
    /// EventUpdateAttributes.
    /// </summary>
    internal class EventUpdateAttributesAttributesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            var lst = ((EventUpdateAttributes) ctx.CurrentObject).Attributes;
            if(lst == null)
            {
                lst = new AttributesList();
                ((EventUpdateAttributes) ctx.CurrentObject).Attributes = lst;
            }
            UnmarshalContext c = ctx.CreateChildContext();
            c.CurrentObject = new AttributesHeader();
            lst.Add((AttributesHeader)c.CurrentObject);
            return c;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is EventUpdateAttributes && (val is KeyValueCollection || val == null);
        }
    }
    
    /// <summary>
    /// The fault code arrives as text and is stored as an enum value. The mapping from text to enum
    /// lies in ErrorCodesEnumConverter.ToEnum.
    /// </summary>
    internal class EventErrorFaultCodeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((EventError) ctx.CurrentObject).FaultCode = ErrorCodesEnumConverter.ToEnum((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The guard checks only that val is a string or null. Converting it to the enum
            // happens later, in PerformAction.
            return ctx.CurrentObject is EventError && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// The description text is stored as given, next to the converted fault code.
    /// </summary>
    internal class EventErrorErrorDescriptionAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((EventError) ctx.CurrentObject).ErrorDescription = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is EventError && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// The fault string is kept as raw text, separate from the enum-typed FaultCode.
    /// </summary>
    internal class EventErrorFaultStringAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((EventError) ctx.CurrentObject).FaultString = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is EventError && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// The unmerge request carries a single contact id, set here.
    /// </summary>
    internal class RequestUnMergeContactsContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestUnMergeContacts) ctx.CurrentObject).ContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestUnMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// The unmerge event reports the source id and the destination id through two independent
    /// actions.
    /// </summary>
    internal class EventUnMergeContactsSourceContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((EventUnMergeContacts) ctx.CurrentObject).SourceContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is EventUnMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Sets the destination id on EventUnMergeContacts. A repeated key replaces the earlier value.
    /// </summary>
    internal class EventUnMergeContactsDestinationContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((EventUnMergeContacts) ctx.CurrentObject).DestinationContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is EventUnMergeContacts && (val is string || val is null);
        }
    }
    
    /// <summary>
    /// Agent id for RequestMergeListGet, bound as an int in the same way as the merge request's
    /// agent id.
    /// </summary>
    internal class RequestMergeListGetAgentIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeListGet) ctx.CurrentObject).AgentId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeListGet && (val is int || val is null);
        }
    }
    
    /// <summary>
    /// The page size is stored as given. There is no range check here, so zero or negative values
    /// pass through unchanged.
    /// </summary>
    internal class RequestMergeListGetPageMaxSizeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestMergeListGet) ctx.CurrentObject).PageMaxSize = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestMergeListGet && (val is int || val is null);
        }
    }
    
    /// <summary>
    /// The flag arrives as text and BoolConverter.ToBool turns it into a bool. The text forms it
    /// accepts are decided there.
    /// </summary>
    internal class EventMergeListGetHasNextAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((EventMergeListGet) ctx.CurrentObject).HasNext = BoolConverter.ToBool((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // A string or null passes the guard. Any other runtime type, such as an already-boxed
            // bool, is refused.
            return ctx.CurrentObject is EventMergeListGet && (val is string || val is null);
        }
    }
}
