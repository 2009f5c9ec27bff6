#pragma warning disable 109
using System;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// Writes the request's Language. A null value passes the guard and casts to a null string, so
    /// it is stored as null.
    /// </summary>
    internal class RequestGetAllCategoriesLanguageAction : IAction
    {
        /// <summary>
        /// The guard in CheckConditions must have passed first. Otherwise the cast of CurrentObject
        /// throws InvalidCastException when the current object is of another type.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories)ctx.CurrentObject).Language = (string)val;
            // Every scalar action here sets ListParsed before returning the same context. The four
            // collection actions set it on neither the parent nor the child context.
            ctx.ListParsed = true;
            return ctx;
        }

        /// <summary>
        /// The value test mirrors the cast in PerformAction, so (string)val cannot throw. For
        /// example, a boxed int 5 makes this return false, and the setter is never reached for it.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories && (val is string || val == null);
        }
    }

    /// <summary>
    /// Writes the request's SubscriberId. It follows the same string-or-null rule as Language, and
    /// a null value is stored as null.
    /// </summary>
    internal class RequestGetAllCategoriesSubscriberIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories)ctx.CurrentObject).SubscriberId = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories && (val is string || val == null);
        }
    }

    /// <summary>
    /// Writes the request's TenantId, converting a boxed int to NullableInt through an explicit
    /// cast.
    /// </summary>
    internal class RequestGetAllCategoriesTenantIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            // A null value skips the assignment entirely, so TenantId keeps whatever it held
            // before. A boxed 42 is unboxed to int 42 and then converted.
            if (val != null)
            {
                ((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories)ctx.CurrentObject).TenantId = (Torravan.Platform.Commons.Collections.NullableInt)((int)val);
            }
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Only an exact boxed int passes. A boxed long or a numeric string such as "42"
            // returns false, because the unboxing cast in PerformAction accepts int alone.
            return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetAllCategories && (val is int || val == null);
        }
    }

    /// <summary>
    /// Parses the event's LastUpdate from text with DateTimeConverter. The guard admits strings,
    /// not DateTime values, so the conversion always starts from a string.
    /// </summary>
    internal class EventGetAllCategoriesLastUpdateAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAllCategories)ctx.CurrentObject).LastUpdate = DateTimeConverter.ToDateTime((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAllCategories && (val is string || val == null);
        }
    }

    /// <summary>
    /// Builds the event's top-level SRLContent list, adding one Category per call.
    /// </summary>
    internal class EventGetAllCategoriesSRLContentAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            // The property is read through a cast of CurrentObject, so the guard must confirm an
            // EventGetAllCategories before this runs.
            CategoryList col = ((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAllCategories)ctx.CurrentObject).SRLContent;
            // The list is created lazily on the first call and reused afterwards. Three calls on
            // the same event therefore yield one list holding three categories, not three lists.
            if (col == null)
            {
                col = new CategoryList();
                ((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAllCategories)ctx.CurrentObject).SRLContent = col;
            }

            // A child context is created so the caller's context stays pointed at the event while
            // the new Category is filled.
            UnmarshalContext tempContext = ctx.CreateChildContext();
            tempContext.CurrentObject = new Category();
            // The element is added before any of its fields are set. Later actions mutate this
            // same instance, and the list holds a reference to it.
            col.Add((Category)tempContext.CurrentObject);
            // The child context is returned instead of ctx, so Category actions run against the
            // new element. Their guards would fail against the event.
            return tempContext;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The value must be a KeyValueCollection or null, but PerformAction never reads it.
            // Only its type decides whether a new Category is appended.
            return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetAllCategories && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }

    /// <summary>
    /// Nests categories: appends a Category to the ChildrenCategories of the current Category.
    /// </summary>
    internal class EventGetAllCategoriesCategoryChildrenCategoriesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            // It uses the same lazy-create-then-reuse pattern as SRLContent, applied to the
            // current Category's ChildrenCategories.
            CategoryList col = ((Category)ctx.CurrentObject).ChildrenCategories;
            if (col == null)
            {
                col = new CategoryList();
                ((Category)ctx.CurrentObject).ChildrenCategories = col;
            }

            // The returned child context makes the new sub-category current. Because the guard
            // accepts any Category, this action can run again at the next level down, giving trees
            // of any depth.
            UnmarshalContext tempContext = ctx.CreateChildContext();
            tempContext.CurrentObject = new Category();
            col.Add((Category)tempContext.CurrentObject);
            return tempContext;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The guard checks only that the current object is a Category, whether top-level or
            // nested.
            return ctx.CurrentObject is Category && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }

    /// <summary>
    /// Writes Category.CategoryId. It is separate from StandardResponse.CategoryId below, and the
    /// guard's type test decides which of the two setters applies.
    /// </summary>
    internal class EventGetAllCategoriesCategoryCategoryIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Category)ctx.CurrentObject).CategoryId = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Category && (val is string || val == null);
        }
    }

    /// <summary>
    /// Appends a StandardResponse to the current Category's ChildrenStdResponses, creating the list
    /// on first use.
    /// </summary>
    internal class EventGetAllCategoriesCategoryChildrenStdResponsesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            StandardResponseList col = ((Category)ctx.CurrentObject).ChildrenStdResponses;
            if (col == null)
            {
                col = new StandardResponseList();
                ((Category)ctx.CurrentObject).ChildrenStdResponses = col;
            }

            UnmarshalContext tempContext = ctx.CreateChildContext();
            // The new StandardResponse becomes the current object. Every StandardResponse setter
            // below requires exactly this type.
            tempContext.CurrentObject = new StandardResponse();
            col.Add((StandardResponse)tempContext.CurrentObject);
            // The child context is returned so the response's own fields are set on it rather than
            // on the Category.
            return tempContext;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Category && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }

    /// <summary>
    /// Writes StandardResponseId. It is a different property from the one the Id action below
    /// writes, and each action touches only its own.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseStandardResponseIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).StandardResponseId = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores AckUsageType as the raw string without parsing it. The other five UsageType actions
    /// below do the same.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseAckUsageTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).AckUsageType = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores AgentDesktopUsageType as the raw string, and a null value is stored as null.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseAgentDesktopUsageTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).AgentDesktopUsageType = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores AutoRespUsageType as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseAutoRespUsageTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).AutoRespUsageType = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores EmailOutUsageType as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseEmailOutUsageTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).EmailOutUsageType = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores VoiceAutoRespUsageType as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseVoiceAutoRespUsageTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).VoiceAutoRespUsageType = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores WSSUsageType as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseWSSUsageTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).WSSUsageType = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Writes the response's own CategoryId. It is selected over the Category version only when the
    /// current object is a StandardResponse.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseCategoryIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).CategoryId = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores Body exactly as received.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseBodyAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).Body = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores CustomFieldCodes as one string. It is not split into separate codes here.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseCustomFieldCodesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).CustomFieldCodes = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Writes StandardResponse.Description, which is distinct from Category.Description near the
    /// end of the file.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseDescriptionAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).Description = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Parses ExpirationDate from text with DateTimeConverter, as the other date fields here are
    /// parsed.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseExpirationDateAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).ExpirationDate = DateTimeConverter.ToDateTime((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Writes Id, which is separate from StandardResponseId.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).Id = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Converts IsActive from text with BoolConverter. The guard admits strings only, so a boxed
    /// bool returns false.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseIsActiveAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).IsActive = BoolConverter.ToBool((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores Lang as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseLangAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).Lang = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores MimeType as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseMimeTypeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).MimeType = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Parses the response's ModifiedDate from text with DateTimeConverter.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseModifiedDateAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).ModifiedDate = DateTimeConverter.ToDateTime((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Unboxes the value to int and converts it to NullableInt for OwnerId. The guard accepts only
    /// an exact boxed int or null.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseOwnerIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).OwnerId = (Torravan.Platform.Commons.Collections.NullableInt)((int)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is int || val == null);
        }
    }

    /// <summary>
    /// Parses StartDate from text with DateTimeConverter.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseStartDateAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).StartDate = DateTimeConverter.ToDateTime((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores Status as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseStatusAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).Status = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores StructuredBody as the raw string. It is kept separate from Body.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseStructuredBodyAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).StructuredBody = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores Subject as the raw string.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseSubjectAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).Subject = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Writes the response's TheName property from a string value.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseTheNameAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).TheName = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is string || val == null);
        }
    }

    /// <summary>
    /// Unboxes an int and converts it to NullableInt for the response's TenantId.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseTenantIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).TenantId = (Torravan.Platform.Commons.Collections.NullableInt)((int)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is int || val == null);
        }
    }

    /// <summary>
    /// Unboxes an int and converts it to NullableInt for Version. For example, a boxed 3 becomes a
    /// NullableInt holding 3.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseVersionAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((StandardResponse)ctx.CurrentObject).Version = (Torravan.Platform.Commons.Collections.NullableInt)((int)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is StandardResponse && (val is int || val == null);
        }
    }

    /// <summary>
    /// Appends an Attachment to the current StandardResponse's Attachments, creating the list on
    /// first use.
    /// </summary>
    internal class EventGetAllCategoriesCategoryStandardResponseAttachmentsAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            AttachmentList col = ((StandardResponse)ctx.CurrentObject).Attachments;
            if (col == null)
            {
                col = new AttachmentList();
                ((StandardResponse)ctx.CurrentObject).Attachments = col;
            }

            UnmarshalContext tempContext = ctx.CreateChildContext();
            // The new Attachment becomes current in the returned child context, and the parent
            // context stays on the StandardResponse.
            tempContext.CurrentObject = new Attachment();
            col.Add((Attachment)tempContext.CurrentObject);
            return tempContext;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The guard requires a StandardResponse and a KeyValueCollection or null, but the
            // value itself is not read.
            return ctx.CurrentObject is StandardResponse && (val is Torravan.Platform.Commons.Collections.KeyValueCollection || val == null);
        }
    }

    /// <summary>
    /// Writes Category.Description. It applies only when the current object is a Category.
    /// </summary>
    internal class EventGetAllCategoriesCategoryDescriptionAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Category)ctx.CurrentObject).Description = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Category && (val is string || val == null);
        }
    }

    /// <summary>
    /// Parses the Category's ModifiedDate from text with DateTimeConverter. It mirrors the
    /// StandardResponse date setter but has its own type guard.
    /// </summary>
    internal class EventGetAllCategoriesCategoryModifiedDateAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Category)ctx.CurrentObject).ModifiedDate = DateTimeConverter.ToDateTime((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is Category && (val is string || val == null);
        }
    }
}
