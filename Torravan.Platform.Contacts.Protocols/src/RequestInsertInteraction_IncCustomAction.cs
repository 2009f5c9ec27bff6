/*
 * Maps the key/value pairs of an insert-interaction request onto typed objects. Each class is one
 * unmarshalling action. CheckConditions tests the runtime type of the context's CurrentObject and
 * of the incoming value. PerformAction casts the value, converts it if needed and stores it in one
 * property. Leaf actions set ListParsed and return the same context. The InteractionContent and
 * EntityAttributes actions instead return a child context whose CurrentObject is a fresh object
 * attached to the request, and the matching leaf actions only pass their guards while that object
 * is current.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer {
    /// <summary>
    /// Sets InteractionAttributes.Id and is the template most leaf actions here follow: a type
    /// guard over CurrentObject and value, then a cast-and-assign on the same context.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesIdAction : IAction {
        /// <summary>
        /// Relies on CheckConditions having passed first; called with any other CurrentObject type,
        /// the cast throws InvalidCastException. A null value goes through the string cast
        /// unchanged and so clears Id.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).Id = (string) val;
            // Returns the same context rather than a child, so the following keys are still
            // applied to this InteractionAttributes.
            ctx.ListParsed = true;
            return ctx;
        }

        /// <summary>
        /// The null branch lets an explicit null reach the property. A value of any other type, for
        /// example a boxed int under this key, makes the guard false.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// Stores MediaTypeId as the raw string, with no lookup or validation against known media
    /// types.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesMediaTypeIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).MediaTypeId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// Stores ParentId as the raw string, with no check that it names an existing interaction.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesParentIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).ParentId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// The start date arrives as text. The guard checks only that the value is a string or null,
    /// not its format, and the conversion happens in DateTimeConverter.ToDateTime inside
    /// PerformAction.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesStartDateAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).StartDate = DateTimeConverter.ToDateTime((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// Status arrives as a boxed int. It is unboxed, wrapped as NullableInt and mapped to the enum
    /// through StatusesEnumConverter.ToEnum; for example, a boxed 3 becomes NullableInt 3 before
    /// the enum mapping.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesStatusAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).Status = StatusesEnumConverter.ToEnum((NullableInt)(int) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            // `val is int` matches only a boxed Int32, so a boxed long, short or numeric string
            // fails here rather than being widened or parsed.
            return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
        }
    }
    /// <summary>
    /// Subject is copied as the raw string with no trimming or length limit.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesSubjectAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).Subject = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// TenantId takes the same unbox-and-wrap path as Status but keeps the number, with no enum
    /// step.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesTenantIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).TenantId = (NullableInt)(int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
        }
    }
    /// <summary>
    /// SubscriberId is kept as a string even though TenantId and OwnerId are integers.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesSubscriberIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).SubscriberId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// TypeId is stored as the raw string.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesTypeIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).TypeId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// CategoryId is stored as the raw string. Whether the category is approved is a separate key,
    /// handled by the IsCategoryApproved action.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesCategoryIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).CategoryId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// SubtypeId is stored as the raw string, independent of TypeId; no pairing between the two is
    /// checked.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesSubtypeIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).SubtypeId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// ExternalId is stored as given.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesExternalIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).ExternalId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// ThreadId is stored as given, with no link made to ParentId.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesThreadIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).ThreadId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// The flag arrives as a string rather than a bool, and BoolConverter.ToBool turns it into the
    /// property value. A boxed bool therefore fails this guard.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesIsCategoryApprovedAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).IsCategoryApproved = BoolConverter.ToBool((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// StoppedReason is kept as free text.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesStoppedReasonAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).StoppedReason = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// ContactId is stored as the raw string.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesContactIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).ContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// Lang is stored as given, without normalising its case or format.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesLangAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).Lang = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// QueueName is stored as given.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesQueueNameAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).QueueName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// Uses the same string-to-bool path through BoolConverter as IsCategoryApproved.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesIsSpamAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).IsSpam = BoolConverter.ToBool((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// WebSafeEmailStatus stays a plain string. Unlike Status, it goes through no enum converter.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesWebSafeEmailStatusAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).WebSafeEmailStatus = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// OwnerId is unboxed from an int and wrapped as NullableInt, like TenantId.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesOwnerIdAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).OwnerId = (NullableInt)(int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
        }
    }
    /// <summary>
    /// TheComment is copied as free text.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesTheCommentAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).TheComment = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// Same string-to-DateTime path as StartDate. Nothing here checks how EndDate relates to
    /// StartDate.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesEndDateAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).EndDate = DateTimeConverter.ToDateTime((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// Stores the nested KeyValueCollection as a single property value. Unlike the
    /// InteractionContent and EntityAttributes actions, it opens no child context and returns the
    /// same context.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesAllAttributesAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionAttributes)ctx.CurrentObject).AllAttributes = (KeyValueCollection) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes && (val is KeyValueCollection || val == null);
        }
    }
    /// <summary>
    /// Collects keys into OtherFields for InteractionAttributes. The guard tests only the object
    /// type, so it accepts any key and any value type, including values the typed guards above
    /// reject.
    /// </summary>
    class RequestInsertInteractionInteractionAttributesDefaultAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            // OtherFields is created on the first key that reaches this action, and later keys
            // append to that same collection. If no key ever reaches it, OtherFields stays null.
            if (((InteractionAttributes)ctx.CurrentObject).OtherFields == null) {
                ((InteractionAttributes)ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((InteractionAttributes)ctx.CurrentObject).OtherFields.Add(key, val);
            // The key is added as received, so the value keeps its original boxed type.
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionAttributes;
        }
    }
    /// <summary>
    /// Opens the InteractionContent level. A new InteractionContent becomes the CurrentObject of a
    /// child context and is also attached to the request, so the content leaf actions fill the
    /// object the request already holds.
    /// </summary>
    class RequestInsertInteractionInteractionContentAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            // The child is created from the request-level context, which stays unchanged for keys
            // that follow the nested collection.
            var child = ctx.CreateChildContext();
            var interactionContent = new InteractionContent();
            child.CurrentObject = interactionContent;
            ((RequestInsertInteraction)ctx.CurrentObject).InteractionContent = interactionContent;
            // ListParsed is not set here; returning the child moves the following keys to the
            // InteractionContent guards.
            return child;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            // The value's type is checked but never read. A null value still creates and attaches
            // an empty InteractionContent.
            return ctx.CurrentObject is RequestInsertInteraction && (val is KeyValueCollection || val == null);
        }
    }
    /// <summary>
    /// Stores binary content; the guard requires an exact byte[], so a string body must come in
    /// under the Text key instead.
    /// </summary>
    class RequestInsertInteractionInteractionContentContentAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionContent) ctx.CurrentObject).Content = (byte[]) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionContent && (val is byte[] || val == null);
        }
    }
    /// <summary>
    /// MimeType describes Content and is stored independently, with no check that the two agree.
    /// </summary>
    class RequestInsertInteractionInteractionContentMimeTypeAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionContent) ctx.CurrentObject).MimeType = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionContent && (val is string || val == null);
        }
    }
    /// <summary>
    /// StructuredText is one of the textual forms of the content. Nothing here makes it exclusive
    /// with Text or Content.
    /// </summary>
    class RequestInsertInteractionInteractionContentStructuredTextAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionContent) ctx.CurrentObject).StructuredText = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionContent && (val is string || val == null);
        }
    }
    /// <summary>
    /// StructTextMimeType is paired by name with StructuredText; each is set on its own.
    /// </summary>
    class RequestInsertInteractionInteractionContentStructTextMimeTypeAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionContent) ctx.CurrentObject).StructTextMimeType = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionContent && (val is string || val == null);
        }
    }
    /// <summary>
    /// Text is stored as given.
    /// </summary>
    class RequestInsertInteractionInteractionContentTextAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((InteractionContent) ctx.CurrentObject).Text = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is InteractionContent && (val is string || val == null);
        }
    }
    /// <summary>
    /// Opens the EntityAttributes level. The concrete object comes from
    /// BaseEntityAttributes.Resolve, which receives the request-level context, not the child.
    /// </summary>
    class RequestInsertInteractionEntityAttributesAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            var child = ctx.CreateChildContext();
            // Resolve runs before the child gets a CurrentObject, so it sees only the parent
            // context. Its result type decides which leaf guards, such as the
            // EmailInEntityAttributes ones below, can match afterwards.
            var entityAttributes = BaseEntityAttributes.Resolve(ctx);
            child.CurrentObject = entityAttributes;
            ((RequestInsertInteraction)ctx.CurrentObject).EntityAttributes = entityAttributes;
            return child;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            // As with InteractionContent, the nested collection is not read here; a null value
            // still resolves and attaches an entity-attributes object.
            return ctx.CurrentObject is RequestInsertInteraction && (val is KeyValueCollection || val == null);
        }
    }
    /// <summary>
    /// Sets FromAddress. Like every email action below, it passes its guard only while an
    /// EmailInEntityAttributes is the CurrentObject, as in a child context where Resolve produced
    /// that type.
    /// </summary>
    class EmailInEntityAttributesFromAddressAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((EmailInEntityAttributes) ctx.CurrentObject).FromAddress = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is EmailInEntityAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// FromPersonal is stored separately from FromAddress and is not combined with it.
    /// </summary>
    class EmailInEntityAttributesFromPersonalAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((EmailInEntityAttributes) ctx.CurrentObject).FromPersonal = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is EmailInEntityAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// ReplyToAddress is stored as a single string.
    /// </summary>
    class EmailInEntityAttributesReplyToAddressAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((EmailInEntityAttributes) ctx.CurrentObject).ReplyToAddress = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is EmailInEntityAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// ToAddresses is stored as one string. Nothing here splits it into individual addresses or
    /// validates them.
    /// </summary>
    class EmailInEntityAttributesToAddressesAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((EmailInEntityAttributes) ctx.CurrentObject).ToAddresses = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is EmailInEntityAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// CcAddresses, like ToAddresses, stays one unsplit string.
    /// </summary>
    class EmailInEntityAttributesCcAddressesAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((EmailInEntityAttributes) ctx.CurrentObject).CcAddresses = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is EmailInEntityAttributes && (val is string || val == null);
        }
    }
    /// <summary>
    /// BccAddresses follows the same single-string handling as ToAddresses and CcAddresses.
    /// </summary>
    class EmailInEntityAttributesBccAddressesAction : IAction {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
            ((EmailInEntityAttributes) ctx.CurrentObject).BccAddresses = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
            return ctx.CurrentObject is EmailInEntityAttributes && (val is string || val == null);
        }
    }
}
