/*
 * Copies decoded key/value pairs onto the properties of contact-server request and event objects
 * during unmarshalling. Each IAction class binds one property of one message type. CheckConditions
 * confirms that ctx.CurrentObject is that message type and that the value is null or has the
 * expected runtime type. PerformAction then casts the value, assigns it, sets ctx.ListParsed to
 * true and returns the same context. Integer properties take a boxed int, with null mapped to
 * default(NullableInt); boolean and date properties arrive as strings and go through BoolConverter
 * or DateTimeConverter, and Status goes through StatusesEnumConverter. None of the classes has
 * fields, so one instance can serve any number of contexts.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	using Requests;
	using Events;

	/// <summary>
	/// Binds CreatorAppId from a boxed int. The check "val is int" matches only a boxed int, so val
	/// = 5 gives CreatorAppId = 5 and val = null gives default(NullableInt). A boxed long such as
	/// 5L fails CheckConditions and never reaches the assignment.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallCreatorAppIdAction : IAction
	{
		/// <summary>
		/// The null test must come before the (int) unboxing, because unboxing a null reference
		/// throws NullReferenceException. The outer cast to RequestFindOrCreatePhoneCall assumes
		/// CheckConditions already returned true; with any other CurrentObject type it throws
		/// InvalidCastException.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).CreatorAppId = val == null ? default(NullableInt) : (NullableInt) (int) val;
			// Every PerformAction in this file sets this flag right after its assignment, so
			// ListParsed ends up true whichever property was bound.
			ctx.ListParsed = true;
			// Returns the very context instance it received rather than a new one, so the caller
			// keeps working with the object it passed in.
			return ctx;
		}
	
		/// <summary>
		/// Acts as the gate for PerformAction: both the target type and the value type must match.
		/// Null passes the value test, so an absent value still reaches the assignment instead of
		/// being refused.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is int) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallTypeIdAction : IAction
	{
		/// <summary>
		/// For string properties, casting null to string gives null, so a null value leaves TypeId
		/// null rather than throwing.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).TypeId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	/// <summary>
	/// StartDate is sent as text and parsed here. CheckConditions admits only string or null, so a
	/// value that was already decoded into a DateTime is refused.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallStartDateAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).StartDate = DateTimeConverter.ToDateTime((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallStatusAction : IAction
	{
		/// <summary>
		/// Status arrives as a boxed int. It is first turned into a NullableInt, with null becoming
		/// default(NullableInt), and StatusesEnumConverter.ToEnum then maps that to the property's
		/// type.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).Status = StatusesEnumConverter.ToEnum(val == null ? default(NullableInt) : (NullableInt) (int) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is int) || (val == null));
		}
	}

	/// <summary>
	/// Timeshift follows the same boxed-int pattern as CreatorAppId: val = -3 stores -3, null
	/// stores default(NullableInt), and any non-int box is refused by CheckConditions.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallTimeshiftAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).Timeshift = val == null ? default(NullableInt) : (NullableInt) (int) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is int) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallCategoryIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).CategoryId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallSubtypeIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).SubtypeId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallExternalIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).ExternalId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallThreadIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).ThreadId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallSubjectAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).Subject = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	/// <summary>
	/// The boolean IsCategoryApproved is carried as a string and converted by BoolConverter.ToBool.
	/// Because CheckConditions requires string or null, a boxed bool value is refused.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallIsCategoryApprovedAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).IsCategoryApproved = BoolConverter.ToBool((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallStoppedReasonAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).StoppedReason = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallContactIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).ContactId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallParentIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).ParentId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallLangAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).Lang = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallQueueNameAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).QueueName = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	/// <summary>
	/// IsSpam is also read from a string through BoolConverter, with the same rule that a boxed
	/// bool fails the check.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallIsSpamAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).IsSpam = BoolConverter.ToBool((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallWebSafeEmailStatusAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).WebSafeEmailStatus = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestFindOrCreatePhoneCallTheCommentAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).TheComment = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	/// <summary>
	/// EndDate is parsed like StartDate. Each of the two dates is bound by its own action, so the
	/// code here does not check that the end date follows the start date.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallEndDateAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).EndDate = DateTimeConverter.ToDateTime((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	/// <summary>
	/// AllAttributes receives the KeyValueCollection reference itself, not a copy, so later changes
	/// to that collection are visible through the request. Null is admitted and stored as null.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallAllAttributesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall) ctx.CurrentObject).AllAttributes = (KeyValueCollection) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestFindOrCreatePhoneCall 
						 && ((val is KeyValueCollection) || (val == null));
		}
	}

	/// <summary>
	/// This is the first action for EventFindOrCreatePhoneCall. It sets PhoneCallId, and its type
	/// check keeps a request object from receiving event properties.
	/// </summary>
	internal class EventFindOrCreatePhoneCallIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventFindOrCreatePhoneCall) ctx.CurrentObject).PhoneCallId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	internal class EventFindOrCreatePhoneCallIsCreatedAction : IAction
	{
		/// <summary>
		/// IsCreated is decoded from its string form by BoolConverter, in the same way as the
		/// request's boolean flags.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventFindOrCreatePhoneCall) ctx.CurrentObject).IsCreated = BoolConverter.ToBool((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventFindOrCreatePhoneCall 
						 && ((val is string) || (val == null));
		}
	}

	/// <summary>
	/// RequestAssignInteractionToContact uses four actions. InteractionId, ContactId and
	/// SubscriberId are plain strings, and TenantId is a boxed int.
	/// </summary>
	internal class RequestAssignInteractionToContactInteractionIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestAssignInteractionToContact) ctx.CurrentObject).InteractionId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestAssignInteractionToContact 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestAssignInteractionToContactContactIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestAssignInteractionToContact) ctx.CurrentObject).ContactId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestAssignInteractionToContact 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestAssignInteractionToContactTenantIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestAssignInteractionToContact) ctx.CurrentObject).TenantId = val == null ? default(NullableInt) : (NullableInt) (int) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestAssignInteractionToContact 
						 && ((val is int) || (val == null));
		}
	}

	internal class RequestAssignInteractionToContactSubscriberIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestAssignInteractionToContact) ctx.CurrentObject).SubscriberId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestAssignInteractionToContact 
						 && ((val is string) || (val == null));
		}
	}

	/// <summary>
	/// RequestIdentifyContact has three boolean flags, ReturnUnique, UpdateUserData and
	/// CreateContact, all parsed from strings. It also has DatePattern, parsed as a date, and
	/// TenantId, taken as a boxed int.
	/// </summary>
	internal class RequestIdentifyContactReturnUniqueAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestIdentifyContact) ctx.CurrentObject).ReturnUnique = BoolConverter.ToBool((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestIdentifyContact 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestIdentifyContactUpdateUserDataAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestIdentifyContact) ctx.CurrentObject).UpdateUserData = BoolConverter.ToBool((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestIdentifyContact 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestIdentifyContactDatePatternAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestIdentifyContact) ctx.CurrentObject).DatePattern = DateTimeConverter.ToDateTime((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestIdentifyContact 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestIdentifyContactCreateContactAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestIdentifyContact) ctx.CurrentObject).CreateContact = BoolConverter.ToBool((string) val);
			ctx.ListParsed = true;
			return ctx;
		}
	
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestIdentifyContact 
						 && ((val is string) || (val == null));
		}
	}

	internal class RequestIdentifyContactTenantIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestIdentifyContact) ctx.CurrentObject).TenantId = val == null ? default(NullableInt) : (NullableInt) (int) val;
			ctx.ListParsed = true;
			return ctx;
		}
	
		/// <summary>
		/// This check differs from the string checks above only in accepting a boxed int instead of
		/// a string, so the same key with a string value such as "101" is refused.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestIdentifyContact 
						 && ((val is int) || (val == null));
		}
	}

}
