/*
 * Converts WorkbinTypeDetails, WorkbinStatisticDetails and InteractionAttributes objects into
 * KeyValueCollection entries, and registers one action per key for reading such entries back.
 * Marshal(object) dispatches on the runtime type to a typed overload. Each overload copies the
 * non-null fields under fixed keys, sending booleans, dates and the workbin type through
 * converters first. For reading, FillActions maps each key to an IAction: CheckConditions tests
 * the current object's type and the value's wire type, and PerformAction converts the value and
 * stores it on ctx.CurrentObject. WorkbinTypeEnumConverter and NullableWorkbinType translate
 * between the WorkbinType enum and the integer codes 1 to 4.
 */
using System;
using System.Collections;
using Torravan;
using Torravan.Platform;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
{
    /* Factory class to marshal %OpenMediaAttributes objects
     * to and from KeyValueCollection.
     */
    public class OpenMediaAttributesFactory : AbstractBindingFactory
    {   
        /// <summary>
        /// Each factory instance hands its own new MCRInteractionsResolver to the base factory;
        /// nothing else is set up here.
        /// </summary>
        public OpenMediaAttributesFactory() : base(new MCRInteractionsResolver())
        {
        }

        /// <summary>
        /// The keys registered here are the same strings the Marshal overloads write, so a
        /// collection produced by Marshal can be read back field by field. Renaming a key on only
        /// one side breaks the round trip for that field. Each key appears once, and keys are
        /// unique across the three types, so one table serves all of them.
        /// </summary>
        protected override void FillActions()
        {
            actions.Add("WorkbinType", new WorkbinTypeDetailsWorkbinTypeAction());
            actions.Add("View", new WorkbinTypeDetailsViewAction());
            actions.Add("Active", new WorkbinTypeDetailsActiveAction());
            actions.Add("NumberOfInteractions", new WorkbinStatisticDetailsNumberOfInteractionsAction());
            actions.Add("MinMovedToQueueAt", new WorkbinStatisticDetailsMinMovedToQueueAtAction());
            actions.Add("MaxMovedToQueueAt", new WorkbinStatisticDetailsMaxMovedToQueueAtAction());
            actions.Add("InteractionId", new InteractionAttributesInteractionIdAction());
            actions.Add("ParentId", new InteractionAttributesParentIdAction());
            actions.Add("ExternalId", new InteractionAttributesExternalIdAction());
            actions.Add("TenantId", new InteractionAttributesTenantIdAction());
            actions.Add("MediaType", new InteractionAttributesMediaTypeAction());
            actions.Add("InteractionType", new InteractionAttributesInteractionTypeAction());
            actions.Add("InteractionSubtype", new InteractionAttributesInteractionSubtypeAction());
            actions.Add("IsOnline", new InteractionAttributesIsOnlineAction());
            actions.Add("InteractionState", new InteractionAttributesInteractionStateAction());
            actions.Add("IsLocked", new InteractionAttributesIsLockedAction());
            actions.Add("IsLockOwner", new InteractionAttributesIsLockOwnerAction());
            actions.Add("Queue", new InteractionAttributesQueueAction());
            actions.Add("Workbin", new InteractionAttributesWorkbinAction());
            actions.Add("WorkbinAgentId", new InteractionAttributesWorkbinAgentIdAction());
            actions.Add("WorkbinAgentGroupId", new InteractionAttributesWorkbinAgentGroupIdAction());
            actions.Add("WorkbinPlaceId", new InteractionAttributesWorkbinPlaceIdAction());
            actions.Add("WorkbinPlaceGroupId", new InteractionAttributesWorkbinPlaceGroupIdAction());
            actions.Add("SubmittedBy", new InteractionAttributesSubmittedByAction());
            actions.Add("Priority", new InteractionAttributesPriorityAction());
            actions.Add("ReceivedAt", new InteractionAttributesReceivedAtAction());
            actions.Add("SubmittedAt", new InteractionAttributesSubmittedAtAction());
            actions.Add("DeliveredAt", new InteractionAttributesDeliveredAtAction());
            actions.Add("SubmittedToRouterAt", new InteractionAttributesSubmittedToRouterAtAction());
            actions.Add("PlacedInQueueAt", new InteractionAttributesPlacedInQueueAtAction());
            actions.Add("MovedToQueueAt", new InteractionAttributesMovedToQueueAtAction());
            actions.Add("AbandonedAt", new InteractionAttributesAbandonedAtAction());
            actions.Add("CustomerSegment", new InteractionAttributesCustomerSegmentAction());
            actions.Add("ContactId", new InteractionAttributesContactIdAction());
            actions.Add("ServiceType", new InteractionAttributesServiceTypeAction());
            actions.Add("ServiceObjective", new InteractionAttributesServiceObjectiveAction());
            actions.Add("CategoryId", new InteractionAttributesCategoryIdAction());
            actions.Add("CaseId", new InteractionAttributesCaseIdAction());
            actions.Add("ReasonCode", new InteractionAttributesReasonCodeAction());
            actions.Add("DispositionCode", new InteractionAttributesDispositionCodeAction());
            actions.Add("FlexibleProperties", new InteractionAttributesFlexiblePropertiesAction());
            actions.Add("Subject", new InteractionAttributesSubjectAction());
            actions.Add("FromPersonal", new InteractionAttributesFromPersonalAction());
            actions.Add("Mailbox", new InteractionAttributesMailboxAction());
            actions.Add("FromAddress", new InteractionAttributesFromAddressAction());
            actions.Add("InQueues", new InteractionAttributesInQueuesAction());
            actions.Add("OutQueues", new InteractionAttributesOutQueuesAction());
            actions.Add("Inviting", new InteractionAttributesInvitingAction());

            // InteractionAttributesAction is registered as the default rather than under a key.
            // Keys not listed above, such as those merged in from OtherFields, have no keyed
            // action of their own.
            actions.AddDefaultAction(new InteractionAttributesAction());
        }

        /// <summary>
        /// The is tests fail on null, so null input, like any unlisted type, yields null rather
        /// than an empty collection. Callers must be ready for a null result.
        /// </summary>
        public override KeyValueCollection Marshal(object obj)
        {
            if(obj is WorkbinTypeDetails)
                return Marshal((WorkbinTypeDetails)obj);
            if(obj is WorkbinStatisticDetails)
                return Marshal((WorkbinStatisticDetails)obj);
            if(obj is InteractionAttributes)
                return Marshal((InteractionAttributes)obj);
            return null;
        }

        /// <summary>
        /// WorkbinType is written as its integer code, so WorkbinType.PlaceGroup becomes 3. Active
        /// passes through BoolConverter. A null from either converter, or a null View, leaves that
        /// key out, so an object with nothing set marshals to an empty collection.
        /// </summary>
        public KeyValueCollection Marshal(WorkbinTypeDetails obj)
        {
            object vlocalVar;
            KeyValueCollection result = new KeyValueCollection();
            vlocalVar = WorkbinTypeEnumConverter.FromEnum(obj.WorkbinType);
            if(vlocalVar != null)
                result.Add("WorkbinType",vlocalVar);
            vlocalVar = obj.View;
            if(vlocalVar != null)
                result.Add("View",vlocalVar);
            vlocalVar = BoolConverter.FromBool(obj.Active);
            if(vlocalVar != null)
                result.Add("Active",vlocalVar);
            return result;
        }

        /// <summary>
        /// NumberOfInteractions is stored without conversion. Both times go through
        /// DateTimeConverter.FromDateTime, and the matching read actions accept only a string or
        /// null for these keys.
        /// </summary>
        public KeyValueCollection Marshal(WorkbinStatisticDetails obj)
        {
            object vlocalVar;
            KeyValueCollection result = new KeyValueCollection();
            vlocalVar = obj.NumberOfInteractions;
            if(vlocalVar != null)
                result.Add("NumberOfInteractions",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.MinMovedToQueueAt);
            if(vlocalVar != null)
                result.Add("MinMovedToQueueAt",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.MaxMovedToQueueAt);
            if(vlocalVar != null)
                result.Add("MaxMovedToQueueAt",vlocalVar);
            return result;
        }

        /// <summary>
        /// Each property is copied under a key equal to its own name, and null values are skipped.
        /// IsOnline and IsLocked pass through BoolConverter and the seven timestamp fields through
        /// DateTimeConverter. IsLockOwner and the remaining fields are copied as they are.
        /// </summary>
        public KeyValueCollection Marshal(InteractionAttributes obj)
        {
            object vlocalVar;
            KeyValueCollection result = new KeyValueCollection();
            vlocalVar = obj.InteractionId;
            if(vlocalVar != null)
                result.Add("InteractionId",vlocalVar);
            vlocalVar = obj.ParentId;
            if(vlocalVar != null)
                result.Add("ParentId",vlocalVar);
            vlocalVar = obj.ExternalId;
            if(vlocalVar != null)
                result.Add("ExternalId",vlocalVar);
            vlocalVar = obj.TenantId;
            if(vlocalVar != null)
                result.Add("TenantId",vlocalVar);
            vlocalVar = obj.MediaType;
            if(vlocalVar != null)
                result.Add("MediaType",vlocalVar);
            vlocalVar = obj.InteractionType;
            if(vlocalVar != null)
                result.Add("InteractionType",vlocalVar);
            vlocalVar = obj.InteractionSubtype;
            if(vlocalVar != null)
                result.Add("InteractionSubtype",vlocalVar);
            vlocalVar = BoolConverter.FromBool(obj.IsOnline);
            if(vlocalVar != null)
                result.Add("IsOnline",vlocalVar);
            vlocalVar = obj.InteractionState;
            if(vlocalVar != null)
                result.Add("InteractionState",vlocalVar);
            vlocalVar = BoolConverter.FromBool(obj.IsLocked);
            if(vlocalVar != null)
                result.Add("IsLocked",vlocalVar);
            vlocalVar = obj.IsLockOwner;
            if(vlocalVar != null)
                result.Add("IsLockOwner",vlocalVar);
            vlocalVar = obj.Queue;
            if(vlocalVar != null)
                result.Add("Queue",vlocalVar);
            vlocalVar = obj.Workbin;
            if(vlocalVar != null)
                result.Add("Workbin",vlocalVar);
            vlocalVar = obj.WorkbinAgentId;
            if(vlocalVar != null)
                result.Add("WorkbinAgentId",vlocalVar);
            vlocalVar = obj.WorkbinAgentGroupId;
            if(vlocalVar != null)
                result.Add("WorkbinAgentGroupId",vlocalVar);
            vlocalVar = obj.WorkbinPlaceId;
            if(vlocalVar != null)
                result.Add("WorkbinPlaceId",vlocalVar);
            vlocalVar = obj.WorkbinPlaceGroupId;
            if(vlocalVar != null)
                result.Add("WorkbinPlaceGroupId",vlocalVar);
            vlocalVar = obj.SubmittedBy;
            if(vlocalVar != null)
                result.Add("SubmittedBy",vlocalVar);
            vlocalVar = obj.Priority;
            if(vlocalVar != null)
                result.Add("Priority",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.ReceivedAt);
            if(vlocalVar != null)
                result.Add("ReceivedAt",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.SubmittedAt);
            if(vlocalVar != null)
                result.Add("SubmittedAt",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.DeliveredAt);
            if(vlocalVar != null)
                result.Add("DeliveredAt",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.SubmittedToRouterAt);
            if(vlocalVar != null)
                result.Add("SubmittedToRouterAt",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.PlacedInQueueAt);
            if(vlocalVar != null)
                result.Add("PlacedInQueueAt",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.MovedToQueueAt);
            if(vlocalVar != null)
                result.Add("MovedToQueueAt",vlocalVar);
            vlocalVar = DateTimeConverter.FromDateTime(obj.AbandonedAt);
            if(vlocalVar != null)
                result.Add("AbandonedAt",vlocalVar);
            vlocalVar = obj.CustomerSegment;
            if(vlocalVar != null)
                result.Add("CustomerSegment",vlocalVar);
            vlocalVar = obj.ContactId;
            if(vlocalVar != null)
                result.Add("ContactId",vlocalVar);
            vlocalVar = obj.ServiceType;
            if(vlocalVar != null)
                result.Add("ServiceType",vlocalVar);
            vlocalVar = obj.ServiceObjective;
            if(vlocalVar != null)
                result.Add("ServiceObjective",vlocalVar);
            vlocalVar = obj.CategoryId;
            if(vlocalVar != null)
                result.Add("CategoryId",vlocalVar);
            vlocalVar = obj.CaseId;
            if(vlocalVar != null)
                result.Add("CaseId",vlocalVar);
            vlocalVar = obj.ReasonCode;
            if(vlocalVar != null)
                result.Add("ReasonCode",vlocalVar);
            vlocalVar = obj.DispositionCode;
            if(vlocalVar != null)
                result.Add("DispositionCode",vlocalVar);
            vlocalVar = obj.FlexibleProperties;
            if(vlocalVar != null)
                result.Add("FlexibleProperties",vlocalVar);
            vlocalVar = obj.Subject;
            if(vlocalVar != null)
                result.Add("Subject",vlocalVar);
            vlocalVar = obj.FromPersonal;
            if(vlocalVar != null)
                result.Add("FromPersonal",vlocalVar);
            vlocalVar = obj.Mailbox;
            if(vlocalVar != null)
                result.Add("Mailbox",vlocalVar);
            vlocalVar = obj.FromAddress;
            if(vlocalVar != null)
                result.Add("FromAddress",vlocalVar);
            vlocalVar = obj.InQueues;
            if(vlocalVar != null)
                result.Add("InQueues",Marshal((object)obj.InQueues));
            vlocalVar = obj.OutQueues;
            if(vlocalVar != null)
                result.Add("OutQueues",Marshal((object)obj.OutQueues));
            vlocalVar = obj.Inviting;
            if(vlocalVar != null)
                result.Add("Inviting",vlocalVar);
            // OtherFields is merged in after all the named attributes, so its entries sit in the
            // same flat collection as the fixed keys.
            vlocalVar = obj.OtherFields;
            if(vlocalVar != null)
            {
                // A KeyValueCollection is added as a whole. An IDictionary is copied entry by
                // entry, with each key cast to string, so a non-string key throws
                // InvalidCastException. Any other type of OtherFields value is ignored without
                // error.
                if(vlocalVar is KeyValueCollection)
                    result.Add((KeyValueCollection)vlocalVar);
                else if(vlocalVar is IDictionary)
                {
                    foreach(DictionaryEntry entryLocalEntry in (IDictionary)vlocalVar)
                        result.Add((string)entryLocalEntry.Key, entryLocalEntry.Value);
                }
            }
            return result;
        }
    } // class OpenMediaAttributesFactory

    /// <summary>
    /// Wraps WorkbinType in a NullableEnum so that a WorkbinType property can hold null. The
    /// converter uses null to mean "absent or unknown code".
    /// </summary>
    public class NullableWorkbinType : NullableEnum
    {
        public NullableWorkbinType() : base()
        {
        }

        public NullableWorkbinType(WorkbinType v):base(v)
        {
        }

        /// <summary>
        /// Reads the value stored in the base class and casts it to WorkbinType. Conversion is
        /// explicit because the wrapper may carry no value.
        /// </summary>
        public static explicit operator WorkbinType(NullableWorkbinType n)
        {
            return (WorkbinType)n.val;
        }

        /// <summary>
        /// This implicit conversion lets ToEnum return plain enum members, and lets callers assign
        /// a WorkbinType directly to a NullableWorkbinType property.
        /// </summary>
        public static implicit operator NullableWorkbinType(WorkbinType val)
        {
            return new NullableWorkbinType(val);
        }
    }

    /// <summary>
    /// The code table is Agent 1, Place 2, PlaceGroup 3, AgentGroup 4. ToEnum and FromEnum each
    /// repeat it, so a change to one must be made in the other, or values will not survive a round
    /// trip.
    /// </summary>
    public class WorkbinTypeEnumConverter
    {
        /// <summary>
        /// Compares val with Equals against each code wrapped as NullableInt. For example, 4
        /// returns AgentGroup through the implicit conversion. Any value outside 1 to 4, such as 0
        /// or 5, returns null rather than raising an error.
        /// </summary>
        public static NullableWorkbinType ToEnum(NullableInt val)
        {
            if(val.Equals((NullableInt)1))
                return WorkbinType.Agent;
            if(val.Equals((NullableInt)2))
                return WorkbinType.Place;
            if(val.Equals((NullableInt)3))
                return WorkbinType.PlaceGroup;
            if(val.Equals((NullableInt)4))
                return WorkbinType.AgentGroup;
            return null;
        }
        public static NullableInt FromEnum(NullableWorkbinType val)
        {
            // The cast to object makes this a plain reference check, bypassing any == operator
            // defined on the nullable types. A null wrapper therefore returns null before the
            // explicit cast below is attempted.
            if((object)val == null)
                return null;
            if(((WorkbinType)val).Equals(WorkbinType.Agent))
                return (NullableInt)1;
            if(((WorkbinType)val).Equals(WorkbinType.Place))
                return (NullableInt)2;
            if(((WorkbinType)val).Equals(WorkbinType.PlaceGroup))
                return (NullableInt)3;
            if(((WorkbinType)val).Equals(WorkbinType.AgentGroup))
                return (NullableInt)4;
            // An enum value outside the four known members maps to null, so Marshal leaves the
            // WorkbinType key out entirely.
            return null;
        }
    }

// ******** WorkbinTypeDetails actions **********

    class WorkbinTypeDetailsWorkbinTypeAction : IAction
    {
        /// <summary>
        /// The value is unboxed to int and wrapped as NullableInt before ToEnum maps the code. An
        /// unrecognised code, such as 7, leaves WorkbinType set to null.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((WorkbinTypeDetails)ctx.CurrentObject).WorkbinType = WorkbinTypeEnumConverter.ToEnum((NullableInt)((int)val));
            return ctx;
        }

        /// <summary>
        /// The action applies only when the object being filled is a WorkbinTypeDetails and the
        /// value is an int or null. A value of any other wire type, such as the string "1", is not
        /// accepted by this action.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is WorkbinTypeDetails
            && (val is int || val == null);
        }
    } // class WorkbinTypeDetailsWorkbinTypeAction

    class WorkbinTypeDetailsViewAction : IAction
    {
        /// <summary>
        /// The string is assigned as received, with no trimming or validation.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((WorkbinTypeDetails)ctx.CurrentObject).View = (string)val;
            return ctx;
        }

        /// <summary>
        /// Accepts a string or null, matching the View value that Marshal writes unconverted.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is WorkbinTypeDetails
            && (val is string || val == null);
        }
    } // class WorkbinTypeDetailsViewAction

    class WorkbinTypeDetailsActiveAction : IAction
    {
        /// <summary>
        /// The int is wrapped as NullableInt and turned back into a boolean by
        /// BoolConverter.ToBool, reversing the FromBool call in Marshal.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((WorkbinTypeDetails)ctx.CurrentObject).Active = BoolConverter.ToBool((NullableInt)((int)val));
            return ctx;
        }

        /// <summary>
        /// The wire form of Active is an int, so only an int or null passes.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is WorkbinTypeDetails
            && (val is int || val == null);
        }
    } // class WorkbinTypeDetailsActiveAction

// ******** WorkbinStatisticDetails actions **********

    class WorkbinStatisticDetailsNumberOfInteractionsAction : IAction
    {
        /// <summary>
        /// The int is unboxed and wrapped as NullableInt without any range check, so zero and
        /// negative counts are stored as given.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((WorkbinStatisticDetails)ctx.CurrentObject).NumberOfInteractions = (NullableInt)((int)val);
            return ctx;
        }

        /// <summary>
        /// Requires a WorkbinStatisticDetails target and an int or null value.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is WorkbinStatisticDetails
            && (val is int || val == null);
        }
    } // class WorkbinStatisticDetailsNumberOfInteractionsAction

    class WorkbinStatisticDetailsMinMovedToQueueAtAction : IAction
    {
        /// <summary>
        /// The string is parsed back with DateTimeConverter.ToDateTime, the counterpart of
        /// FromDateTime in Marshal.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((WorkbinStatisticDetails)ctx.CurrentObject).MinMovedToQueueAt = DateTimeConverter.ToDateTime((string)val);
            return ctx;
        }

        /// <summary>
        /// Only a string or null is accepted, matching the string form the read side expects for
        /// dates.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is WorkbinStatisticDetails
            && (val is string || val == null);
        }
    } // class WorkbinStatisticDetailsMinMovedToQueueAtAction

    class WorkbinStatisticDetailsMaxMovedToQueueAtAction : IAction
    {
        /// <summary>
        /// Same handling as MinMovedToQueueAt, but the parsed time is written to MaxMovedToQueueAt.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((WorkbinStatisticDetails)ctx.CurrentObject).MaxMovedToQueueAt = DateTimeConverter.ToDateTime((string)val);
            return ctx;
        }

        /// <summary>
        /// Requires a WorkbinStatisticDetails target and a string or null value, as for
        /// MinMovedToQueueAt.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is WorkbinStatisticDetails
            && (val is string || val == null);
        }
    } // class WorkbinStatisticDetailsMaxMovedToQueueAtAction
} // namespace Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
