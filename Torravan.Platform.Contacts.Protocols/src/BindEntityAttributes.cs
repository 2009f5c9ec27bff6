using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{

	#region EmailInEntityAttributesSentDateAction
	
	/// <summary>
	/// Every action in this file has the same shape. CheckConditions guards both casts in
	/// PerformAction, so the two must change together. PerformAction writes one property and
	/// returns the same ctx, so later keys keep binding to the same object.
	/// </summary>
	internal class EmailInEntityAttributesSentDateAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailInEntityAttributes.SentDate"/> property to <see cref="Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime(string)"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailInEntityAttributes)ctx.CurrentObject).SentDate = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime((string)@val);
			// Set only after the property has been written, so an element whose conversion throws
			// is not marked.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The key is not examined, only the type of the current object and of the value. A
			// null value passes and reaches the converter as a null string.
			return ctx.CurrentObject is EmailInEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailInEntityAttributesMailboxAction
	
	internal class EmailInEntityAttributesMailboxAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailInEntityAttributes.Mailbox"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailInEntityAttributes)ctx.CurrentObject).Mailbox = (string)@val;
			// A null value passes the check and sets Mailbox to null. A repeated key overwrites,
			// so the last value wins.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailInEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailInEntityAttributesWhichRuleMatchedAction
	
	internal class EmailInEntityAttributesWhichRuleMatchedAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailInEntityAttributes.WhichRuleMatched"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailInEntityAttributes)ctx.CurrentObject).WhichRuleMatched = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailInEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailInEntityAttributesEmailOutIdAction
	
	internal class EmailInEntityAttributesEmailOutIdAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailInEntityAttributes.EmailOutId"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailInEntityAttributes)ctx.CurrentObject).EmailOutId = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The id is kept as the string received; no format is checked.
			return ctx.CurrentObject is EmailInEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesFromAddressAction
	
	internal class EmailOutEntityAttributesFromAddressAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.FromAddress"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).FromAddress = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Addresses are stored as one string each; nothing here splits or validates them.
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesFromPersonalAction
	
	internal class EmailOutEntityAttributesFromPersonalAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.FromPersonal"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).FromPersonal = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesReplyToAddressAction
	
	internal class EmailOutEntityAttributesReplyToAddressAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.ReplyToAddress"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).ReplyToAddress = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesToAddressesAction
	
	internal class EmailOutEntityAttributesToAddressesAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.ToAddresses"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).ToAddresses = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// ToAddresses stays a single string; any list inside it is not split here.
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesCcAddressesAction
	
	internal class EmailOutEntityAttributesCcAddressesAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.CcAddresses"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).CcAddresses = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesBccAddressesAction
	
	internal class EmailOutEntityAttributesBccAddressesAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.BccAddresses"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).BccAddresses = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesSentDateAction
	
	internal class EmailOutEntityAttributesSentDateAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.SentDate"/> property to <see cref="Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime(string)"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).SentDate = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime((string)@val);
			// Converted with the same converter as the incoming mail's SentDate, so both dates
			// follow the same text format.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesReferenceIdAction
	
	internal class EmailOutEntityAttributesReferenceIdAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.ReferenceId"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).ReferenceId = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesReviewerIdAction
	
	internal class EmailOutEntityAttributesReviewerIdAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.ReviewerId"/> property to a <see cref="NullableInt"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).ReviewerId = (NullableInt)(int)@val;
			// Unboxes to int exactly before wrapping in NullableInt.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Only a value boxed as int passes. A boxed long or short fails the test, because
			// PerformAction unboxes to int exactly.
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is int || @val == null);
		}
	}
	#endregion
	#region EmailOutEntityAttributesStandardResponseIdAction
	
	internal class EmailOutEntityAttributesStandardResponseIdAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="EmailOutEntityAttributes.StandardResponseId"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EmailOutEntityAttributes)ctx.CurrentObject).StandardResponseId = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EmailOutEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region ChatEntityAttributesEstablishedDateAction
	
	internal class ChatEntityAttributesEstablishedDateAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="ChatEntityAttributes.EstablishedDate"/> property to <see cref="Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime(string)"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ChatEntityAttributes)ctx.CurrentObject).EstablishedDate = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime((string)@val);
			// EstablishedDate and ReleasedDate are bound independently; nothing here checks their
			// order.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is ChatEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region ChatEntityAttributesReleasedDateAction
	
	internal class ChatEntityAttributesReleasedDateAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="ChatEntityAttributes.ReleasedDate"/> property to <see cref="Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime(string)"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ChatEntityAttributes)ctx.CurrentObject).ReleasedDate = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime((string)@val);
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is ChatEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region PhoneCallEntityAttributesDurationAction
	
	internal class PhoneCallEntityAttributesDurationAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="PhoneCallEntityAttributes.Duration"/> property to a <see cref="NullableInt"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((PhoneCallEntityAttributes)ctx.CurrentObject).Duration = (NullableInt)(int)@val;
			// Duration is taken as a plain int; no unit or range is applied here.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The same exact-int rule as the other NullableInt actions: a number boxed as any
			// other type does not pass.
			return ctx.CurrentObject is PhoneCallEntityAttributes && (@val is int || @val == null);
		}
	}
	#endregion
	#region PhoneCallEntityAttributesOutcomeAction
	
	internal class PhoneCallEntityAttributesOutcomeAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="PhoneCallEntityAttributes.Outcome"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((PhoneCallEntityAttributes)ctx.CurrentObject).Outcome = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Outcome is kept as free text; no set of allowed values is checked.
			return ctx.CurrentObject is PhoneCallEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region PhoneCallEntityAttributesPhoneNumberAction
	
	internal class PhoneCallEntityAttributesPhoneNumberAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="PhoneCallEntityAttributes.PhoneNumber"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((PhoneCallEntityAttributes)ctx.CurrentObject).PhoneNumber = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is PhoneCallEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region PhoneCallEntityAttributesTConnectionIdAction
	
	internal class PhoneCallEntityAttributesTConnectionIdAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="PhoneCallEntityAttributes.TConnectionId"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((PhoneCallEntityAttributes)ctx.CurrentObject).TConnectionId = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is PhoneCallEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesCallBackStatusAction
	
	internal class CallbackEntityAttributesCallBackStatusAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.CallBackStatus"/> property to a <see cref="NullableInt"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).CallBackStatus = (NullableInt)(int)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// CallBackStatus is kept as the raw int; no mapping to named states is done here.
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is int || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesDetailedDescriptionAction
	
	internal class CallbackEntityAttributesDetailedDescriptionAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.DetailedDescription"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).DetailedDescription = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesCustomDataAction
	
	internal class CallbackEntityAttributesCustomDataAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.CustomData"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).CustomData = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesDesiredResponseTypeAction
	
	internal class CallbackEntityAttributesDesiredResponseTypeAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.DesiredResponseType"/> property to a <see cref="NullableInt"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).DesiredResponseType = (NullableInt)(int)@val;
			// Stored as the int received, without a range check.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is int || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesStartTimeAction
	
	internal class CallbackEntityAttributesStartTimeAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.StartTime"/> property to <see cref="Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime(string)"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).StartTime = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime((string)@val);
			// StartTime and EndTime are set by separate actions; nothing here checks that EndTime
			// follows StartTime.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesEndTimeAction
	
	internal class CallbackEntityAttributesEndTimeAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.EndTime"/> property to <see cref="Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime(string)"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).EndTime = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime((string)@val);
			// Converted with the same converter as StartTime, so both take the same text format.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesCustomerNumberAction
	
	internal class CallbackEntityAttributesCustomerNumberAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.CustomerNumber"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).CustomerNumber = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesAttemptsAction
	
	internal class CallbackEntityAttributesAttemptsAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.Attempts"/> property to a <see cref="NullableInt"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).Attempts = (NullableInt)(int)@val;
			// The count is taken as given; zero or a negative value is stored unchanged.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is int || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesDNAction
	
	internal class CallbackEntityAttributesDNAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.DN"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).DN = (string)@val;
			// DN is kept as the string received.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesLocationAction
	
	internal class CallbackEntityAttributesLocationAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.Location"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).Location = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesCallbackServerIDAction
	
	internal class CallbackEntityAttributesCallbackServerIDAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.CallbackServerID"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).CallbackServerID = (string)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is string || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesCallResultAction
	
	internal class CallbackEntityAttributesCallResultAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.CallResult"/> property to a <see cref="NullableInt"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).CallResult = (NullableInt)(int)@val;
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// CallResult, like the other callback ints, must arrive boxed as int.
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is int || @val == null);
		}
	}
	#endregion
	#region CallbackEntityAttributesTheTypeAction
	
	internal class CallbackEntityAttributesTheTypeAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="CallbackEntityAttributes.TheType"/> property to a <see cref="NullableInt"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((CallbackEntityAttributes)ctx.CurrentObject).TheType = (NullableInt)(int)@val;
			// TheType is stored as a raw int with no check against known types.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is CallbackEntityAttributes && (@val is int || @val == null);
		}
	}
	#endregion
	#region CoBrowseEntityAttributesDefaultAction
	
	/// <summary>
	/// Catch-all for CoBrowseEntityAttributes; both key and value of each element are kept, in the
	/// list rather than in a property.
	/// </summary>
	internal class CoBrowseEntityAttributesDefaultAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Adds each default (unnamed) element to the <see cref="CoBrowseEntityAttributes.VisitedURL"/> list.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The list is created lazily, so VisitedURL stays null when no default element
			// arrives. This action never clears it, so every default element seen for the same
			// object is appended to one list.
			if(((CoBrowseEntityAttributes)ctx.CurrentObject).VisitedURL == null)
				((CoBrowseEntityAttributes)ctx.CurrentObject).VisitedURL = new DateTimeList();
			((CoBrowseEntityAttributes)ctx.CurrentObject).VisitedURL.Add(key,val);
			// Set only after the element has been added, as in the other actions.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// No test on key or value type: every element that reaches this action while a
			// CoBrowseEntityAttributes is current is added, whatever its key or value.
			return ctx.CurrentObject is CoBrowseEntityAttributes;
		}
	}
	#endregion
	#region EventInsertInteractionInteractionIdAction
	
	internal class EventInsertInteractionInteractionIdAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="Events.EventInsertInteraction.InteractionId"/> property to a <see cref="string"/>.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInsertInteraction)ctx.CurrentObject).InteractionId = (string)@val;
			// Returns ctx unchanged, so the event's other keys keep binding to the same event
			// object.
			ctx.ListParsed = true;
			return ctx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches only while the insert event itself is current; under a nested level the same
			// key does not reach this action.
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventInsertInteraction && (@val is string || @val == null);
		}
	}
	#endregion
	#region RequestUpdateInteractionInteractionAttributesAction
	
	internal class RequestUpdateInteractionInteractionAttributesAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="Requests.RequestUpdateInteraction.InteractionAttributes"/> property to a child of type <see cref="InteractionAttributes" />.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// A child context is created instead of returning ctx, so that the elements of the
			// nested collection bind to the new object while the parent context stays on the
			// request.
			UnmarshalContext newCtx = ctx.CreateChildContext();

			// A new object is made even when val is null, since CheckConditions admits null; the
			// request then holds an empty InteractionAttributes rather than none.
			InteractionAttributes newObj = new InteractionAttributes();
			// CurrentObject must be set on the child before it is returned, because the actions
			// that bind the nested keys test CurrentObject for InteractionAttributes before
			// casting to it.
			newCtx.CurrentObject = newObj;
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateInteraction)ctx.CurrentObject).InteractionAttributes = newObj;

			// Returning newCtx moves binding one level down. ListParsed is left as it was, unlike
			// in the scalar actions, which set it after writing their property.
			return newCtx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Only a KeyValueCollection or null is taken, so a scalar value under this key does
			// not open a child level.
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateInteraction && (@val is KeyValueCollection || @val == null);
		}
	}
	#endregion
	#region RequestUpdateInteractionInteractionContentAction
	
	internal class RequestUpdateInteractionInteractionContentAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		///  Binds the <see cref="Requests.RequestUpdateInteraction.InteractionContent"/> property to a child of type <see cref="InteractionContent" />.
		///  Performs when one element has been parsed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Same pattern as the attributes action: a child context, so the nested content
			// elements bind to the new InteractionContent and not to the request.
			UnmarshalContext newCtx = ctx.CreateChildContext();

			// Created even for a null value, so a null content collection still leaves an empty
			// InteractionContent on the request.
			InteractionContent newObj = new InteractionContent();
			// Set before the parent is touched and before return; the nested actions depend on
			// CurrentObject being an InteractionContent.
			newCtx.CurrentObject = newObj;
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateInteraction)ctx.CurrentObject).InteractionContent = newObj;

			// ListParsed is not set here, unlike in the scalar actions.
			return newCtx;
		}
		/// <summary>
		/// Checks if the binding conditions are satisfied.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Admits only a nested collection or null; any other value type is left for other
			// actions.
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateInteraction && (@val is KeyValueCollection || @val == null);
		}
	}
	#endregion
}
