/*
 * Reads key/value pairs onto an InteractionAttributes object that the unmarshal context holds as
 * its current object. Each IAction class here writes one property. CheckConditions accepts a pair
 * only when the current object is an InteractionAttributes and the value is null or has that
 * property's incoming type: string, int, byte[] or KeyValueCollection. PerformAction casts the
 * value, converts it where the property type differs, assigns it, and hands back the same context.
 * Neither method reads the key, so the action class alone decides which property a pair sets.
 */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
namespace Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
{
	/// <summary>
	/// Template for every string-valued action below. A null value passes the guard and is stored
	/// as null, which clears any earlier value. If the same field arrives twice, the later pair
	/// overwrites the earlier one, because nothing checks whether the property was already set.
	/// </summary>
	internal class InteractionAttributesInteractionIdAction : IAction
	{
		/// <summary>
		/// The casts assume CheckConditions has already passed for these arguments. If the current
		/// object is not an InteractionAttributes, or the value is not a string, the cast throws.
		/// The method returns ctx itself, so the caller continues filling the same current object
		/// with the next pair.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).InteractionId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The is test is false when CurrentObject is null, so a context with no current object
			// is rejected. For example, "abc" or null with an InteractionAttributes current object
			// gives true, while a boxed 42 gives false.
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// Same string pattern as InteractionId, applied to ParentId.
	/// </summary>
	internal class InteractionAttributesParentIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).ParentId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesExternalIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).ExternalId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// Template for the int-valued actions (TenantId, InteractionState, Priority, Inviting): the
	/// incoming value is a boxed int, and the property is a NullableInt.
	/// </summary>
	internal class InteractionAttributesTenantIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).TenantId = (Torravan.Platform.Commons.Collections.NullableInt)(int) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The guard accepts only a boxed System.Int32. A boxed long such as 7L, or a short,
			// fails `val is int`, so the pair is not taken by this action even though the number
			// would fit.
			return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
		}
	}

	/// <summary>
	/// MediaType, InteractionType and InteractionSubtype below are plain strings and are assigned
	/// without any check against a set of known values.
	/// </summary>
	internal class InteractionAttributesMediaTypeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).MediaType = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesInteractionTypeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).InteractionType = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesInteractionSubtypeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).InteractionSubtype = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// Flag stored through a two-step path: int on the wire, then NullableInt, then whatever
	/// BoolConverter.ToBool returns for it.
	/// </summary>
	internal class InteractionAttributesIsOnlineAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).IsOnline = BoolConverter.ToBool((Torravan.Platform.Commons.Collections.NullableInt)(int) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The guard checks for int, not bool, so a boxed true is rejected even though the
			// property is a flag.
			return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
		}
	}

	/// <summary>
	/// InteractionState is kept as a raw number. No enum or range is applied here, so any int is
	/// stored as given.
	/// </summary>
	internal class InteractionAttributesInteractionStateAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).InteractionState = (Torravan.Platform.Commons.Collections.NullableInt)(int) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
		}
	}

	/// <summary>
	/// Same int-to-NullableInt-to-BoolConverter path as IsOnline, applied to IsLocked.
	/// </summary>
	internal class InteractionAttributesIsLockedAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).IsLocked = BoolConverter.ToBool((Torravan.Platform.Commons.Collections.NullableInt)(int) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
		}
	}

	/// <summary>
	/// IsLockOwner does not follow the IsOnline and IsLocked path. It is declared and guarded as a
	/// string and is stored with no BoolConverter call.
	/// </summary>
	internal class InteractionAttributesIsLockOwnerAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).IsLockOwner = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A boxed int is rejected here, unlike the IsLocked guard.
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// Queue and Workbin store names as given. No lookup or check that they exist happens during
	/// unmarshalling.
	/// </summary>
	internal class InteractionAttributesQueueAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).Queue = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesWorkbinAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).Workbin = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// WorkbinAgentId and the three workbin group and place ids after it are independent strings.
	/// Setting one does not clear or check the others.
	/// </summary>
	internal class InteractionAttributesWorkbinAgentIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).WorkbinAgentId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesWorkbinAgentGroupIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).WorkbinAgentGroupId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesWorkbinPlaceIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).WorkbinPlaceId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesWorkbinPlaceGroupIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).WorkbinPlaceGroupId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// SubmittedBy uses the plain string pattern.
	/// </summary>
	internal class InteractionAttributesSubmittedByAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).SubmittedBy = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// Priority uses the int-to-NullableInt path, so a priority sent as the string "5" fails the
	/// guard.
	/// </summary>
	internal class InteractionAttributesPriorityAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).Priority = (Torravan.Platform.Commons.Collections.NullableInt)(int) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
		}
	}

	/// <summary>
	/// Template for the timestamp actions down to AbandonedAt: the value arrives as text and is
	/// stored as whatever DateTimeConverter.ToDateTime returns.
	/// </summary>
	internal class InteractionAttributesReceivedAtAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).ReceivedAt = DateTimeConverter.ToDateTime((string) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Only string is accepted, so a value that is already a DateTime fails the guard and
			// is not stored by this action.
			return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
		}
	}

	/// <summary>
	/// Same string-to-DateTime path as ReceivedAt, applied to SubmittedAt.
	/// </summary>
	internal class InteractionAttributesSubmittedAtAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).SubmittedAt = DateTimeConverter.ToDateTime((string) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
		}
	}

	/// <summary>
	/// DeliveredAt, SubmittedToRouterAt, PlacedInQueueAt, MovedToQueueAt and AbandonedAt each
	/// repeat the ReceivedAt path for their own property. No ordering between the timestamps is
	/// enforced, so any combination is stored as received.
	/// </summary>
	internal class InteractionAttributesDeliveredAtAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).DeliveredAt = DateTimeConverter.ToDateTime((string) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
		}
	}

	internal class InteractionAttributesSubmittedToRouterAtAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).SubmittedToRouterAt = DateTimeConverter.ToDateTime((string) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
		}
	}

	internal class InteractionAttributesPlacedInQueueAtAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).PlacedInQueueAt = DateTimeConverter.ToDateTime((string) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
		}
	}

	internal class InteractionAttributesMovedToQueueAtAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).MovedToQueueAt = DateTimeConverter.ToDateTime((string) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
		}
	}

	internal class InteractionAttributesAbandonedAtAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).AbandonedAt = DateTimeConverter.ToDateTime((string) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is string || val == null);
		}
	}

	/// <summary>
	/// CustomerSegment through DispositionCode use the plain string pattern, each writing only its
	/// own property.
	/// </summary>
	internal class InteractionAttributesCustomerSegmentAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).CustomerSegment = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesContactIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).ContactId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesServiceTypeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).ServiceType = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesServiceObjectiveAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).ServiceObjective = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// CategoryId and CaseId are kept as strings, so numeric-looking ids keep their exact text,
	/// including any leading zeros.
	/// </summary>
	internal class InteractionAttributesCategoryIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).CategoryId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesCaseIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).CaseId = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesReasonCodeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).ReasonCode = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesDispositionCodeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).DispositionCode = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// The byte array is assigned as it arrives. Its contents are not decoded or checked here, so
	/// their layout is left to the code that reads FlexibleProperties.
	/// </summary>
	internal class InteractionAttributesFlexiblePropertiesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).FlexibleProperties = (byte[]) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A byte[] or null passes the guard. Other array types, such as int[], fail it.
			return ctx.CurrentObject is InteractionAttributes && (val is byte[] || val == null);
		}
	}

	/// <summary>
	/// Subject, FromPersonal, Mailbox and FromAddress use the plain string pattern. An empty string
	/// passes and is stored just like any other text.
	/// </summary>
	internal class InteractionAttributesSubjectAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).Subject = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesFromPersonalAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).FromPersonal = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesMailboxAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).Mailbox = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	internal class InteractionAttributesFromAddressAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).FromAddress = (System.String) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is System.String || val == null);
		}
	}

	/// <summary>
	/// Template for the collection actions (InQueues and OutQueues).
	/// </summary>
	internal class InteractionAttributesInQueuesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).InQueues = new KeyValueCollection((KeyValueCollection) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A null value passes this guard as well. What the constructor does with a null
			// argument is decided by KeyValueCollection.
			return ctx.CurrentObject is InteractionAttributes && (val is KeyValueCollection || val == null);
		}
	}

	/// <summary>
	/// Same new-collection path as InQueues, applied to OutQueues.
	/// </summary>
	internal class InteractionAttributesOutQueuesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).OutQueues = new KeyValueCollection((KeyValueCollection) val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is InteractionAttributes && (val is KeyValueCollection || val == null);
		}
	}

	/// <summary>
	/// Inviting is stored as a NullableInt through the same unbox-and-convert steps as TenantId.
	/// </summary>
	internal class InteractionAttributesInvitingAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((InteractionAttributes)ctx.CurrentObject).Inviting = (Torravan.Platform.Commons.Collections.NullableInt)(int) val;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The last guard repeats the same boxed-int rule, so a value of any other numeric type
			// is rejected.
			return ctx.CurrentObject is InteractionAttributes && (val is int || val == null);
		}
	}
}
