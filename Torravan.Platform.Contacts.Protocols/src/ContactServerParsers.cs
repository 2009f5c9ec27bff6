/*
 * Converts Contact Server wire values to and from enums, and fills request and event objects from
 * parsed key/value data through one IAction class per key. The three converter classes test each
 * known enum member in turn, and any value they do not recognize becomes null. Each action's
 * CheckConditions checks the type of ctx.CurrentObject and of the incoming value, and
 * PerformAction's casts rely on exactly those types. Scalar actions set one property, mark
 * ctx.ListParsed and return the same context. Collection actions create their list on first use,
 * add a new element, and return a child context whose CurrentObject is that element, so the
 * element-level actions below fill it.
 */
using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

#pragma warning disable 1591

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Maps between the nullable int carried on the wire and EntityTypes by comparing against each
	/// of the seven known members in turn.
	/// </summary>
	internal class EntityTypesEnumConverter
	{
		/// <summary>
		/// Converts int to corresponding enum.
		/// </summary>
		/// <param name="val">Value to convert.</param>
		/// <returns>Corresponding enum value or NULL.</returns>
		public static NullableEntityTypes ToEnum(NullableInt val)
		{
			// Each test wraps one member's int value as NullableInt before comparing. A value
			// equal to (int)EntityTypes.Chat fails the EmailIn and EmailOut tests and returns Chat
			// on the third.
			if (val.Equals((NullableInt)(int)EntityTypes.EmailIn))
				return EntityTypes.EmailIn;
			else
			if (val.Equals((NullableInt)(int)EntityTypes.EmailOut))
				return EntityTypes.EmailOut;
			else
			if (val.Equals((NullableInt)(int)EntityTypes.Chat))
				return EntityTypes.Chat;
			else
			if (val.Equals((NullableInt)(int)EntityTypes.PhoneCall))
				return EntityTypes.PhoneCall;
			else
			if (val.Equals((NullableInt)(int)EntityTypes.Callback))
				return EntityTypes.Callback;
			else
			if (val.Equals((NullableInt)(int)EntityTypes.CoBrowse))
				return EntityTypes.CoBrowse;
			else
			if (val.Equals((NullableInt)(int)EntityTypes.Interaction))
				return EntityTypes.Interaction;
			// An int that matches none of the seven members yields null rather than an exception,
			// so an unknown code reads as an absent type.
			return null;
		}

		/// <summary>
		/// Converts enum to corresponding int.
		/// </summary>
		/// <param name="val">Value to convert.</param>
		/// <returns>Corresponding int value.</returns>
		public static NullableInt FromEnum(NullableEntityTypes val)
		{
			// Null is returned before any cast, so the member tests below only ever see a present
			// value.
			if (val == null)
				return null;
			else
			if (((EntityTypes)val).Equals(EntityTypes.EmailIn))
				return (int)EntityTypes.EmailIn;
			else
			if (((EntityTypes)val).Equals(EntityTypes.EmailOut))
				return (int)EntityTypes.EmailOut;
			else
			if (((EntityTypes)val).Equals(EntityTypes.Chat))
				return (int)EntityTypes.Chat;
			else
			if (((EntityTypes)val).Equals(EntityTypes.PhoneCall))
				return (int)EntityTypes.PhoneCall;
			else
			if (((EntityTypes)val).Equals(EntityTypes.Callback))
				return (int)EntityTypes.Callback;
			else
			if (((EntityTypes)val).Equals(EntityTypes.CoBrowse))
				return (int)EntityTypes.CoBrowse;
			else
			if (((EntityTypes)val).Equals(EntityTypes.Interaction))
				return (int)EntityTypes.Interaction;
			// Reached only when the value is an EntityTypes that is none of the seven listed
			// members, for example an int cast to the enum that names no member.
			return null;
		}

	}
	

	/// <summary>
	/// Same pattern as EntityTypesEnumConverter, but the wire form is the text of the member rather
	/// than its int.
	/// </summary>
	internal class CoBrowseActionEnumConverter
	{
		/// <summary>
		/// Converts string to corresponding enum.
		/// </summary>
		/// <param name="val">Value to convert.</param>
		/// <returns>Corresponding enum value or NULL.</returns>
		public static NullableCoBrowseAction ToEnum(string val)
		{
			// string.Equals is ordinal and case-sensitive, so only text identical to what
			// CoBrowseAction.Add.ToString() returns selects Add. Text that differs only in case
			// falls through to null.
			if (val.Equals(CoBrowseAction.Add.ToString()))
				return CoBrowseAction.Add;
			else
			if (val.Equals(CoBrowseAction.Replace.ToString()))
				return CoBrowseAction.Replace;
			else
			if (val.Equals(CoBrowseAction.Remove.ToString()))
				return CoBrowseAction.Remove;
			// Any text other than the three member strings gives null.
			return null;
		}

		/// <summary>
		/// Converts enum to corresponding string.
		/// </summary>
		/// <param name="val">Value to convert.</param>
		/// <returns>Corresponding string value.</returns>
		public static string FromEnum(NullableCoBrowseAction val)
		{
			// Null maps to null, so a missing action produces no text on the wire.
			if (val == null)
				return null;
			else
			if (((CoBrowseAction)val).Equals(CoBrowseAction.Add))
				return CoBrowseAction.Add.ToString();
			else
			if (((CoBrowseAction)val).Equals(CoBrowseAction.Replace))
				return CoBrowseAction.Replace.ToString();
			else
			if (((CoBrowseAction)val).Equals(CoBrowseAction.Remove))
				return CoBrowseAction.Remove.ToString();
			return null;
		}

	}
	

	/// <summary>
	/// Same int-to-enum pattern as EntityTypesEnumConverter, covering the five ResponseType
	/// members.
	/// </summary>
	internal class ResponseTypeEnumConverter
	{
		/// <summary>
		/// Converts int to corresponding enum.
		/// </summary>
		/// <param name="val">Value to convert.</param>
		/// <returns>Corresponding enum value or NULL.</returns>
		public static NullableResponseType ToEnum(NullableInt val)
		{
			if (val.Equals((NullableInt)(int)ResponseType.SuggestedResponsesIgnored))
				return ResponseType.SuggestedResponsesIgnored;
			else
			if (val.Equals((NullableInt)(int)ResponseType.SystemAutoResponse))
				return ResponseType.SystemAutoResponse;
			else
			if (val.Equals((NullableInt)(int)ResponseType.SuggestedResponseChoosen))
				return ResponseType.SuggestedResponseChoosen;
			else
			if (val.Equals((NullableInt)(int)ResponseType.SuggestedResponseNotReceived))
				return ResponseType.SuggestedResponseNotReceived;
			else
			if (val.Equals((NullableInt)(int)ResponseType.AdministratorResponse))
				return ResponseType.AdministratorResponse;
			// An unlisted int gives null instead of failing.
			return null;
		}

		/// <summary>
		/// Converts enum to corresponding int.
		/// </summary>
		/// <param name="val">Value to convert.</param>
		/// <returns>Corresponding int value.</returns>
		public static NullableInt FromEnum(NullableResponseType val)
		{
			// Null short-circuits before the casts to ResponseType below.
			if (val == null)
				return null;
			else
			if (((ResponseType)val).Equals(ResponseType.SuggestedResponsesIgnored))
				return (int)ResponseType.SuggestedResponsesIgnored;
			else
			if (((ResponseType)val).Equals(ResponseType.SystemAutoResponse))
				return (int)ResponseType.SystemAutoResponse;
			else
			if (((ResponseType)val).Equals(ResponseType.SuggestedResponseChoosen))
				return (int)ResponseType.SuggestedResponseChoosen;
			else
			if (((ResponseType)val).Equals(ResponseType.SuggestedResponseNotReceived))
				return (int)ResponseType.SuggestedResponseNotReceived;
			else
			if (((ResponseType)val).Equals(ResponseType.AdministratorResponse))
				return (int)ResponseType.AdministratorResponse;
			return null;
		}

	}
	

	/// <summary>
	/// Handles the version key of EventGetVersion; like every action here, it pairs a type guard
	/// with a setter.
	/// </summary>
	internal class EventGetVersionVersionAction : IAction
	{
		/// <summary>
		/// Stores the string as Version, marks the scalar as parsed and returns the same context,
		/// so the next key still targets the EventGetVersion.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventGetVersion)ctx.CurrentObject).Version = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches only while the current object is an EventGetVersion and the value is a
			// string or null.
			return ctx.CurrentObject is EventGetVersion &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetTenantIdAction : IAction
	{
		/// <summary>
		/// Unboxes the int value into TenantId on the current RequestContactListGet.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestContactListGet)ctx.CurrentObject).TenantId = (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val is int)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetSubscriberIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestContactListGet)ctx.CurrentObject).SubscriberId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetContactCountAction : IAction
	{
		/// <summary>
		/// The flag arrives as a string and BoolConverter.ToBool turns it into the bool value.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestContactListGet)ctx.CurrentObject).ContactCount = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetRestrictedAction : IAction
	{
		/// <summary>
		/// Same string-to-bool conversion as ContactCount, applied to Restricted.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestContactListGet)ctx.CurrentObject).Restricted = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetPageMaxSizeAction : IAction
	{
		/// <summary>
		/// PageMaxSize is taken directly from the boxed int.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestContactListGet)ctx.CurrentObject).PageMaxSize = (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val is int)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetAttributeListAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The list is created on the first matching key and reused afterwards, so repeated
			// keys add to one AttributeList instead of replacing it.
			StringList c = ((RequestContactListGet)ctx.CurrentObject).AttributeList;
			if (c == null)
			{
			 c = new StringList();
				((RequestContactListGet)ctx.CurrentObject).AttributeList = c;
			}
			// Each value is appended, nulls included because the guard admits them. Unlike the
			// scalar setters, this leaves ListParsed unchanged, and it returns the same context.
			c.Add((string)val);
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val == null)  || (val is string)) ;
		}
	}

	internal class RequestContactListGetSearchCriteriaAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Lazily creates the SearchCriteria collection on the request, so several criteria
			// entries share it.
			SearchCriteriaCollection c = ((RequestContactListGet)ctx.CurrentObject).SearchCriteria;
			if (c == null)
			{
			 c = new SearchCriteriaCollection();
				((RequestContactListGet)ctx.CurrentObject).SearchCriteria = c;
			}
			// A child context is opened so that the keys inside this criteria entry are applied to
			// the new criteria object and not to the request.
			var child = ctx.CreateChildContext();
			// BaseSearchCriteria.Resolve builds the criteria object from the entry's
			// KeyValueCollection. The Complex and Simple actions below then match on whichever
			// type it returns.
			child.CurrentObject = BaseSearchCriteria.Resolve((KeyValueCollection)val);
			c.Add((BaseSearchCriteria)child.CurrentObject);
			// The child is returned, so the caller continues with it as the current context.
			return child;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val is KeyValueCollection) || (val == null) );
		}
	}

	internal class RequestContactListGetComplexSearchCriteriaPrefixAction : IAction
	{
		/// <summary>
		/// The prefix text is turned into an enum by PrefixesEnumConverter.ToEnum before it is
		/// stored.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ComplexSearchCriteria)ctx.CurrentObject).Prefix = PrefixesEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is ComplexSearchCriteria &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetComplexSearchCriteriaCriteriasAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// A complex criteria holds its own criteria collection, created on first use.
			SearchCriteriaCollection c = ((ComplexSearchCriteria)ctx.CurrentObject).Criterias;
			if (c == null)
			{
			 c = new SearchCriteriaCollection();
				((ComplexSearchCriteria)ctx.CurrentObject).Criterias = c;
			}
			// Each nested entry gets a further child context, so criteria can nest inside complex
			// criteria to any depth and each level is filled separately.
			var child = ctx.CreateChildContext();
			child.CurrentObject = BaseSearchCriteria.Resolve((KeyValueCollection)val);
			c.Add((BaseSearchCriteria)child.CurrentObject);
			return child;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is ComplexSearchCriteria &&
			( (val is KeyValueCollection) || (val == null) );
		}
	}

	internal class RequestContactListGetSimpleSearchCriteriaSimpleOperatorAction : IAction
	{
		/// <summary>
		/// The operator text is converted through OperatorsEnumConverter.ToEnum.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((SimpleSearchCriteria)ctx.CurrentObject).Operator = OperatorsEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is SimpleSearchCriteria &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetSimpleSearchCriteriaAttrNameAction : IAction
	{
		/// <summary>
		/// Stores the attribute name of a simple criteria as given.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((SimpleSearchCriteria)ctx.CurrentObject).AttrName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is SimpleSearchCriteria &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetSimpleSearchCriteriaAttrValueAction : IAction
	{
		/// <summary>
		/// The attribute value is kept as a raw string, with no conversion.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((SimpleSearchCriteria)ctx.CurrentObject).AttrValue = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is SimpleSearchCriteria &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetSortCriteriaAction : IAction
	{
		/// <summary>
		/// Lazily creates the SortCriteria collection so that repeated sort entries accumulate.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			SortCriteriaCollection c = ((RequestContactListGet)ctx.CurrentObject).SortCriteria;
			if (c == null)
			{
			 c = new SortCriteriaCollection();
				((RequestContactListGet)ctx.CurrentObject).SortCriteria = c;
			}
			var child = ctx.CreateChildContext();
			// A blank SortCriteria is created without reading val. Its fields are filled by the
			// SortCriteria actions that match the child context afterwards.
			child.CurrentObject = new SortCriteria();
			c.Add((SortCriteria)child.CurrentObject);
			return child;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is RequestContactListGet &&
			( (val is KeyValueCollection) || (val == null) );
		}
	}

	internal class RequestContactListGetSortCriteriaAttrNameAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((SortCriteria)ctx.CurrentObject).AttrName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is SortCriteria &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetSortCriteriaSortIndexAction : IAction
	{
		/// <summary>
		/// Unboxes the int into SortIndex on the current SortCriteria.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((SortCriteria)ctx.CurrentObject).SortIndex = (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is SortCriteria &&
			( (val is int)  || (val == null)) ;
		}
	}

	internal class RequestContactListGetSortCriteriaSortOperatorAction : IAction
	{
		/// <summary>
		/// The sort mode text is converted through SortModeEnumConverter.ToEnum.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((SortCriteria)ctx.CurrentObject).SortOperator = SortModeEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is SortCriteria &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class EventContactListGetHasNextAction : IAction
	{
		/// <summary>
		/// HasNext comes in as a string and is converted with BoolConverter.ToBool.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventContactListGet)ctx.CurrentObject).HasNext = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventContactListGet &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class EventContactListGetPageSizeAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventContactListGet)ctx.CurrentObject).PageSize = (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventContactListGet &&
			( (val is int)  || (val == null)) ;
		}
	}

	internal class EventContactListGetScrollIdAction : IAction
	{
		/// <summary>
		/// The scroll id string is stored unchanged on the event.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventContactListGet)ctx.CurrentObject).ScrollId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventContactListGet &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class EventContactListGetTotalCountAction : IAction
	{
		/// <summary>
		/// The unboxed int is wrapped as NullableInt because TotalCount is nullable.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventContactListGet)ctx.CurrentObject).TotalCount = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventContactListGet &&
			( (val is int)  || (val == null)) ;
		}
	}

	internal class EventContactListGetContactDataAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The ContactData list is created on first use, so each contact entry in the event is
			// added to the same list.
			ContactDataList c = ((EventContactListGet)ctx.CurrentObject).ContactData;
			if (c == null)
			{
			 c = new ContactDataList();
				((EventContactListGet)ctx.CurrentObject).ContactData = c;
			}
			var child = ctx.CreateChildContext();
			// Each entry becomes a new Contact in a child context, so the Id, Index and attribute
			// keys that follow apply to that contact only.
			child.CurrentObject = new Contact();
			c.Add((Contact)child.CurrentObject);
			return child;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventContactListGet &&
			( (val is KeyValueCollection) || (val == null) );
		}
	}

	internal class EventContactListGetContactIdAction : IAction
	{
		/// <summary>
		/// Stores the contact id string on the Contact in the current child context.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Contact)ctx.CurrentObject).Id = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Contact &&
			( (val is string)  || (val == null)) ;
		}
	}

	internal class EventContactListGetContactIndexAction : IAction
	{
		/// <summary>
		/// Index is unboxed from the int value.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Contact)ctx.CurrentObject).Index = (int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Contact &&
			( (val is int)  || (val == null)) ;
		}
	}

	internal class EventContactListGetContactContactAttributesListAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Each Contact gets its own attribute list, created on the first attribute entry.
			ContactAttributeList c = ((Contact)ctx.CurrentObject).ContactAttributesList;
			if (c == null)
			{
			 c = new ContactAttributeList();
				((Contact)ctx.CurrentObject).ContactAttributesList = c;
			}
			var child = ctx.CreateChildContext();
			// A new Attribute is added and made current in a further child context, one level
			// below its Contact.
			child.CurrentObject = new Attribute();
			c.Add((Attribute)child.CurrentObject);
			return child;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Contact &&
			( (val is KeyValueCollection) || (val == null) );
		}
	}

	internal class EventContactListGetContactAttributeAttributeNameAction : IAction
	{
		/// <summary>
		/// Sets the name of the Attribute opened by the attributes-list action.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Attribute)ctx.CurrentObject).AttributeName = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Attribute &&
			( (val is string)  || (val == null)) ;
		}
	}

}
