/*
 * Turns document, field-code, phone-call and interaction-assignment messages for the contact
 * server into KeyValueCollection lists. Each Marshal overload starts with an empty collection and
 * reads the message's fields in a fixed order. It adds a key only for a field whose value is not
 * null, so a field that was never set leaves no trace. Nested property objects go through their
 * own overloads and are stored as inner collections. Fields whose type has no overload here are
 * handed to the object-based Marshal inherited from AbstractBindingFactory.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
namespace Torravan.Platform.Contacts.Protocols.ContactServer {
    public partial class ContactServerFactory : AbstractBindingFactory {
        #region Marshaling
        /// <summary>
        /// Sends one pair for each non-null identifier. For example, DocumentId "d1" with no
        /// InteractionId gives a collection with the single pair DocumentId=d1.
        /// </summary>
        public KeyValueCollection Marshal(RequestRemoveDocument obj) {
            // fieldValue is reused as a scratch slot for each field in turn. Each read boxes the
            // field into object, so the null check below skips only null references and null
            // nullable values.
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.DocumentId;
            if (fieldValue != null) {
                res.Add("DocumentId", fieldValue);
            }
            fieldValue = obj.InteractionId;
            if (fieldValue != null) {
                res.Add("InteractionId", fieldValue);
            }
            return res;
        }
        /// <summary>
        /// The reply carries no fields, so the result is always an empty collection and obj is
        /// never read.
        /// </summary>
        public KeyValueCollection Marshal(EventRemoveDocument obj) {
            KeyValueCollection res = new KeyValueCollection();
            return res;
        }
        /// <summary>
        /// The fields are written in the order DocumentId, MimeType, TheName, Description, TheSize,
        /// Content. Any of them may be missing from the result, and the receiver gets no marker for
        /// a missing field.
        /// </summary>
        public KeyValueCollection Marshal(RequestUpdateDocument obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.DocumentId;
            if (fieldValue != null) {
                res.Add("DocumentId", fieldValue);
            }
            fieldValue = obj.MimeType;
            if (fieldValue != null) {
                res.Add("MimeType", fieldValue);
            }
            fieldValue = obj.TheName;
            if (fieldValue != null) {
                res.Add("TheName", fieldValue);
            }
            fieldValue = obj.Description;
            if (fieldValue != null) {
                res.Add("Description", fieldValue);
            }
            fieldValue = obj.TheSize;
            if (fieldValue != null) {
                res.Add("TheSize", fieldValue);
            }
            fieldValue = obj.Content;
            if (fieldValue != null) {
                res.Add("Content", fieldValue);
            }
            return res;
        }
        /// <summary>
        /// Like the remove reply, this always returns an empty collection.
        /// </summary>
        public KeyValueCollection Marshal(EventUpdateDocument obj) {
            KeyValueCollection res = new KeyValueCollection();
            return res;
        }
        /// <summary>
        /// Text is copied as it is. Interaction, Contact, Agent and CustomProperties are each
        /// passed to the overload for their own type, and the returned collection is stored under
        /// the field's key, which produces a nested list.
        /// </summary>
        public KeyValueCollection Marshal(RequestRenderFieldCodes obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Text;
            if (fieldValue != null) {
                res.Add("Text", fieldValue);
            }
            // Overload resolution uses the static type of obj.Interaction, so the property is read
            // a second time for the call and its overload is picked at compile time.
            fieldValue = obj.Interaction;
            if (fieldValue != null) {
                res.Add("Interaction", Marshal(obj.Interaction));
            }
            fieldValue = obj.Contact;
            if (fieldValue != null) {
                res.Add("Contact", Marshal(obj.Contact));
            }
            fieldValue = obj.Agent;
            if (fieldValue != null) {
                res.Add("Agent", Marshal(obj.Agent));
            }
            fieldValue = obj.CustomProperties;
            if (fieldValue != null) {
                res.Add("CustomProperties", Marshal(obj.CustomProperties));
            }
            return res;
        }
        /// <summary>
        /// These properties use the same null-skipping scheme as the requests. They also pass
        /// through NullAttributesManager at the end, which the top-level request overloads do not.
        /// </summary>
        public KeyValueCollection Marshal(ContactInteractionProperties obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Id;
            if (fieldValue != null) {
                res.Add("Id", fieldValue);
            }
            fieldValue = obj.Subject;
            if (fieldValue != null) {
                res.Add("Subject", fieldValue);
            }
            // StartDate is first run through DateTimeConverter.FromDateTime. The key is added only
            // when the converter returns a non-null value, so the null check applies to the
            // converted value and not to the raw date.
            fieldValue = DateTimeConverter.FromDateTime(obj.StartDate);
            if (fieldValue != null) {
                res.Add("StartDate", fieldValue);
            }
            fieldValue = obj.TimeZone;
            if (fieldValue != null) {
                res.Add("TimeZone", fieldValue);
            }
            fieldValue = obj.ToAddress;
            if (fieldValue != null) {
                res.Add("ToAddress", fieldValue);
            }
            fieldValue = obj.FromAddress;
            if (fieldValue != null) {
                res.Add("FromAddress", fieldValue);
            }
            // Add is called once for each Property under the same key AttachedData, each time with
            // that property's inner collection. An empty list adds nothing, while a null list
            // skips the loop entirely.
            fieldValue = obj.AttachedData;
            if (fieldValue != null) {
                foreach (Property v in obj.AttachedData) {
                    res.Add("AttachedData", Marshal(v));
                }
            }
            // The list is named OtherProperties, but each entry is written under the singular key
            // OtherProperty. This is the same key the contact, agent and custom overloads below
            // use.
            fieldValue = obj.OtherProperties;
            if (fieldValue != null) {
                foreach (Property v in obj.OtherProperties) {
                    res.Add("OtherProperty", Marshal(v));
                }
            }
            // This runs after every field has been added, so PrepareKVList receives the complete
            // list for this object. The argument is obj cast with as, and the cast gives null when
            // the type does not implement INullableAttributes.
            NullAttributesManager.PrepareKVList(res, obj as INullableAttributes);
            return res;
        }
        /// <summary>
        /// Builds the inner collection for a single name/value entry. It is called by every list
        /// loop in this file, so one Property shape is shared by attached data, other properties
        /// and custom properties.
        /// </summary>
        public KeyValueCollection Marshal(Property obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Name;
            if (fieldValue != null) {
                res.Add("Name", fieldValue);
            }
            fieldValue = obj.Value;
            if (fieldValue != null) {
                res.Add("Value", fieldValue);
            }
            NullAttributesManager.PrepareKVList(res, obj as INullableAttributes);
            return res;
        }
        /// <summary>
        /// Writes the fixed contact fields in order, then one OtherProperty entry for each item of
        /// the extra list, and finally lets NullAttributesManager see the finished list.
        /// </summary>
        public KeyValueCollection Marshal(ContactProperties obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Id;
            if (fieldValue != null) {
                res.Add("Id", fieldValue);
            }
            fieldValue = obj.FirstName;
            if (fieldValue != null) {
                res.Add("FirstName", fieldValue);
            }
            fieldValue = obj.LastName;
            if (fieldValue != null) {
                res.Add("LastName", fieldValue);
            }
            fieldValue = obj.FullName;
            if (fieldValue != null) {
                res.Add("FullName", fieldValue);
            }
            fieldValue = obj.Title;
            if (fieldValue != null) {
                res.Add("Title", fieldValue);
            }
            fieldValue = obj.PrimaryEmailAddress;
            if (fieldValue != null) {
                res.Add("PrimaryEmailAddress", fieldValue);
            }
            fieldValue = obj.PrimaryPhoneNumber;
            if (fieldValue != null) {
                res.Add("PrimaryPhoneNumber", fieldValue);
            }
            fieldValue = obj.OtherProperties;
            if (fieldValue != null) {
                foreach (Property v in obj.OtherProperties) {
                    res.Add("OtherProperty", Marshal(v));
                }
            }
            NullAttributesManager.PrepareKVList(res, obj as INullableAttributes);
            return res;
        }
        /// <summary>
        /// Follows the same layout as the contact overload but with agent fields. There is no Id,
        /// and Signature is written between FullName and the extra properties.
        /// </summary>
        public KeyValueCollection Marshal(AgentProperties obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.FirstName;
            if (fieldValue != null) {
                res.Add("FirstName", fieldValue);
            }
            fieldValue = obj.LastName;
            if (fieldValue != null) {
                res.Add("LastName", fieldValue);
            }
            fieldValue = obj.FullName;
            if (fieldValue != null) {
                res.Add("FullName", fieldValue);
            }
            fieldValue = obj.Signature;
            if (fieldValue != null) {
                res.Add("Signature", fieldValue);
            }
            fieldValue = obj.OtherProperties;
            if (fieldValue != null) {
                foreach (Property v in obj.OtherProperties) {
                    res.Add("OtherProperty", Marshal(v));
                }
            }
            NullAttributesManager.PrepareKVList(res, obj as INullableAttributes);
            return res;
        }
        /// <summary>
        /// The only content is the Properties list. Each item is written under the key
        /// OtherProperty, so a custom set of three properties becomes three OtherProperty entries.
        /// </summary>
        public KeyValueCollection Marshal(CustomProperties obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Properties;
            if (fieldValue != null) {
                foreach (Property v in obj.Properties) {
                    res.Add("OtherProperty", Marshal(v));
                }
            }
            NullAttributesManager.PrepareKVList(res, obj as INullableAttributes);
            return res;
        }
        /// <summary>
        /// Sends only Text when it is present. A null Text gives an empty collection.
        /// </summary>
        public KeyValueCollection Marshal(EventRenderFieldCodes obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Text;
            if (fieldValue != null) {
                res.Add("Text", fieldValue);
            }
            return res;
        }
        /// <summary>
        /// Sends only Text when it is present, in the same shape as the render reply above.
        /// </summary>
        public KeyValueCollection Marshal(RequestValidateFieldCodes obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Text;
            if (fieldValue != null) {
                res.Add("Text", fieldValue);
            }
            return res;
        }
        /// <summary>
        /// Errors is not marshaled by an overload in this file.
        /// </summary>
        public KeyValueCollection Marshal(EventValidateFieldCodes obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.Errors;
            if (fieldValue != null) {
                // Casting this to AbstractBindingFactory and Errors to object forces the call to
                // the object-based Marshal of the base class. That keeps overload resolution from
                // choosing one of the typed overloads declared here.
                res.Add("Errors", ((AbstractBindingFactory)this).Marshal((object)obj.Errors));
            }
            return res;
        }
        /// <summary>
        /// Writes a phone-call record field by field in the order listed below. Booleans, dates and
        /// Status pass through their converters before the null check, so a converter that returns
        /// null drops its key.
        /// </summary>
        public KeyValueCollection Marshal(RequestFindOrCreatePhoneCall obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            // The key on the wire is Id, not PhoneCallId. Anything that reads this collection back
            // must look for Id.
            fieldValue = obj.PhoneCallId;
            if (fieldValue != null) {
                res.Add("Id", fieldValue);
            }
            fieldValue = obj.Duration;
            if (fieldValue != null) {
                res.Add("Duration", fieldValue);
            }
            fieldValue = obj.OutCome;
            if (fieldValue != null) {
                res.Add("OutCome", fieldValue);
            }
            fieldValue = obj.PhoneNumber;
            if (fieldValue != null) {
                res.Add("PhoneNumber", fieldValue);
            }
            fieldValue = obj.TConnectionId;
            if (fieldValue != null) {
                res.Add("TConnectionId", fieldValue);
            }
            fieldValue = obj.OwnerId;
            if (fieldValue != null) {
                res.Add("OwnerId", fieldValue);
            }
            fieldValue = obj.TenantId;
            if (fieldValue != null) {
                res.Add("TenantId", fieldValue);
            }
            fieldValue = obj.SubscriberId;
            if (fieldValue != null) {
                res.Add("SubscriberId", fieldValue);
            }
            // CanBeParent is converted by BoolConverter.FromBool. The converted value, not the
            // original bool, decides whether the key is written.
            fieldValue = BoolConverter.FromBool(obj.CanBeParent);
            if (fieldValue != null) {
                res.Add("CanBeParent", fieldValue);
            }
            fieldValue = obj.CreatorAppId;
            if (fieldValue != null) {
                res.Add("CreatorAppId", fieldValue);
            }
            fieldValue = obj.TypeId;
            if (fieldValue != null) {
                res.Add("TypeId", fieldValue);
            }
            fieldValue = DateTimeConverter.FromDateTime(obj.StartDate);
            if (fieldValue != null) {
                res.Add("StartDate", fieldValue);
            }
            // Status is mapped by StatusesEnumConverter.FromEnum, and the converter's result is
            // both tested for null and stored.
            fieldValue = StatusesEnumConverter.FromEnum(obj.Status);
            if (fieldValue != null) {
                res.Add("Status", fieldValue);
            }
            fieldValue = obj.Timeshift;
            if (fieldValue != null) {
                res.Add("Timeshift", fieldValue);
            }
            fieldValue = obj.CategoryId;
            if (fieldValue != null) {
                res.Add("CategoryId", fieldValue);
            }
            fieldValue = obj.SubtypeId;
            if (fieldValue != null) {
                res.Add("SubtypeId", fieldValue);
            }
            fieldValue = obj.ExternalId;
            if (fieldValue != null) {
                res.Add("ExternalId", fieldValue);
            }
            fieldValue = obj.ThreadId;
            if (fieldValue != null) {
                res.Add("ThreadId", fieldValue);
            }
            fieldValue = obj.Subject;
            if (fieldValue != null) {
                res.Add("Subject", fieldValue);
            }
            fieldValue = BoolConverter.FromBool(obj.IsCategoryApproved);
            if (fieldValue != null) {
                res.Add("IsCategoryApproved", fieldValue);
            }
            fieldValue = obj.StoppedReason;
            if (fieldValue != null) {
                res.Add("StoppedReason", fieldValue);
            }
            fieldValue = obj.ContactId;
            if (fieldValue != null) {
                res.Add("ContactId", fieldValue);
            }
            fieldValue = obj.ParentId;
            if (fieldValue != null) {
                res.Add("ParentId", fieldValue);
            }
            fieldValue = obj.Lang;
            if (fieldValue != null) {
                res.Add("Lang", fieldValue);
            }
            fieldValue = obj.QueueName;
            if (fieldValue != null) {
                res.Add("QueueName", fieldValue);
            }
            fieldValue = BoolConverter.FromBool(obj.IsSpam);
            if (fieldValue != null) {
                res.Add("IsSpam", fieldValue);
            }
            fieldValue = obj.WebSafeEmailStatus;
            if (fieldValue != null) {
                res.Add("WebSafeEmailStatus", fieldValue);
            }
            fieldValue = obj.TheComment;
            if (fieldValue != null) {
                res.Add("TheComment", fieldValue);
            }
            // EndDate is handled like StartDate, by conversion first and then the null check,
            // which keeps the two dates consistent with each other.
            fieldValue = DateTimeConverter.FromDateTime(obj.EndDate);
            if (fieldValue != null) {
                res.Add("EndDate", fieldValue);
            }
            fieldValue = obj.AllAttributes;
            if (fieldValue != null) {
                // AllAttributes is passed, cast to object, to the base class's object-based
                // Marshal, just as Errors is. Its result is stored as one value under
                // AllAttributes after all the individual fields.
                res.Add("AllAttributes", ((AbstractBindingFactory)this).Marshal((object)obj.AllAttributes));
            }
            return res;
        }
        /// <summary>
        /// The reply also uses Id for PhoneCallId. IsCreated is sent in its converted form, and
        /// only when the converter returns non-null.
        /// </summary>
        public KeyValueCollection Marshal(EventFindOrCreatePhoneCall obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.PhoneCallId;
            if (fieldValue != null) {
                res.Add("Id", fieldValue);
            }
            fieldValue = BoolConverter.FromBool(obj.IsCreated);
            if (fieldValue != null) {
                res.Add("IsCreated", fieldValue);
            }
            return res;
        }
        /// <summary>
        /// Sends the interaction and contact identifiers together with the tenant and subscriber
        /// identifiers. Each one is optional here, so a request with none of them set marshals to
        /// an empty collection.
        /// </summary>
        public KeyValueCollection Marshal(RequestAssignInteractionToContact obj) {
            object fieldValue = null;
            KeyValueCollection res = new KeyValueCollection();
            fieldValue = obj.InteractionId;
            if (fieldValue != null) {
                res.Add("InteractionId", fieldValue);
            }
            fieldValue = obj.ContactId;
            if (fieldValue != null) {
                res.Add("ContactId", fieldValue);
            }
            fieldValue = obj.TenantId;
            if (fieldValue != null) {
                res.Add("TenantId", fieldValue);
            }
            fieldValue = obj.SubscriberId;
            if (fieldValue != null) {
                res.Add("SubscriberId", fieldValue);
            }
            return res;
        }
        /// <summary>
        /// The assignment reply has no fields and always marshals to an empty collection.
        /// </summary>
        public KeyValueCollection Marshal(EventAssignInteractionToContact obj) {
            KeyValueCollection res = new KeyValueCollection();
            return res;
        }
        #endregion //Marshaling
    }
}
