/*
 * Turns Contact Server request and event objects into KeyValueCollection instances, one public
 * Marshal overload per type. Each overload starts a fresh collection and adds each scalar field
 * under a fixed key only when its value, after any converter, is not null. List fields become one
 * entry per element under the same key, and nested objects go through the matching overload.
 * Search criteria are not matched by overload: each criterion calls back into this factory through
 * its own Marshal(this). Only the nested types end by passing the collection to
 * NullAttributesManager.PrepareKVList; the top-level requests and events do not.
 */
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Binding;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
	using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

	public partial class ContactServerFactory :  AbstractBindingFactory
	{
		#region REQUESTS AND EVENTS
		/// <summary>
		/// Builds the list-get request. Every null check sits after any conversion, so an unset
		/// field leaves no key at all. For example, a request with only TenantId and two
		/// AttributeList names yields three entries: TenantId, then AttributeList twice. obj itself
		/// is dereferenced without a check, so a null request throws.
		/// </summary>
		public KeyValueCollection Marshal(RequestContactListGet obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.TenantId;
			if (val != null)
				kv.Add("TenantId", val);
			val = obj.SubscriberId;
			if (val != null)
				kv.Add("SubscriberId", val);
			// The key is added only if BoolConverter.FromBool returns something other than null,
			// so the converter alone decides whether ContactCount appears.
			val = BoolConverter.FromBool(obj.ContactCount);
			if (val != null)
				kv.Add("ContactCount", val);
			val = BoolConverter.FromBool(obj.Restricted);
			if (val != null)
				kv.Add("Restricted", val);
			val = obj.PageMaxSize;
			if (val != null)
				kv.Add("PageMaxSize", val);
			// val is used only to test the list for null; the loop reads obj.AttributeList again.
			// Unlike the scalar fields, the names inside the list are added with no per-element
			// null check.
			val = obj.AttributeList;
			if (val != null)
			{
				foreach (string attributeName in obj.AttributeList)
				{
					kv.Add("AttributeList", attributeName);
				}
			}
			val = obj.SearchCriteria;
			if (val != null)
			{
				foreach (BaseSearchCriteria criteria in obj.SearchCriteria)
				{
					// criteria.Marshal(this) lets each criterion pick its own shape, so a mix of
					// criteria types can share one SearchCriteria key. A null element would throw
					// here.
					kv.Add("SearchCriteria", criteria.Marshal(this));
				}
			}
			val = obj.SortCriteria;
			if (val != null)
			{
				foreach (SortCriteria sortCriteria in obj.SortCriteria)
				{
					// Each sort entry holds a nested collection from Marshal(SortCriteria), not a
					// flat value.
					kv.Add("SortCriteria", Marshal(sortCriteria));
				}
			}
			return kv;
		}

		/// <summary>
		/// Holds a Prefix and its child criteria. Each child is marshalled through its own
		/// Marshal(this) call, so one criterion can nest others.
		/// </summary>
		public KeyValueCollection Marshal(ComplexSearchCriteria obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = PrefixesEnumConverter.FromEnum(obj.Prefix);
			if (val != null)
				kv.Add("Prefix", val);
			val = obj.Criterias;
			if (val != null)
			{
				foreach (BaseSearchCriteria criteria in obj.Criterias)
				{
					kv.Add("Criterias", criteria.Marshal(this));
				}
			}
			// Runs after every field is added, so PrepareKVList sees the finished collection for
			// this object. The as cast gives null when the type does not implement
			// INullableAttributes.
			NullAttributesManager.PrepareKVList(kv, obj as INullableAttributes);
			return kv;
		}

		public KeyValueCollection Marshal(SimpleSearchCriteria obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			// On the wire the operator is keyed "SimpleOperator", not "Operator".
			val = OperatorsEnumConverter.FromEnum(obj.Operator);
			if (val != null)
				kv.Add("SimpleOperator", val);
			val = obj.AttrName;
			if (val != null)
				kv.Add("AttrName", val);
			val = obj.AttrValue;
			if (val != null)
				kv.Add("AttrValue", val);
			NullAttributesManager.PrepareKVList(kv, obj as INullableAttributes);
			return kv;
		}

		public KeyValueCollection Marshal(SortCriteria obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.AttrName;
			if (val != null)
				kv.Add("AttrName", val);
			val = obj.SortIndex;
			if (val != null)
				kv.Add("SortIndex", val);
			val = SortModeEnumConverter.FromEnum(obj.SortOperator);
			if (val != null)
				kv.Add("SortOperator", val);
			NullAttributesManager.PrepareKVList(kv, obj as INullableAttributes);
			return kv;
		}

		/// <summary>
		/// Builds the first page of a list-get reply. Each Contact becomes a nested collection
		/// under ContactData, in list order.
		/// </summary>
		public KeyValueCollection Marshal(EventContactListGet obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = BoolConverter.FromBool(obj.HasNext);
			if (val != null)
				kv.Add("HasNext", val);
			val = obj.PageSize;
			if (val != null)
				kv.Add("PageSize", val);
			val = obj.ScrollId;
			if (val != null)
				kv.Add("ScrollId", val);
			val = obj.TotalCount;
			if (val != null)
				kv.Add("TotalCount", val);
			val = obj.ContactData;
			if (val != null)
			{
				foreach (Contact contact in obj.ContactData)
				{
					kv.Add("ContactData", Marshal(contact));
				}
			}
			return kv;
		}

		/// <summary>
		/// Builds a single contact. Each attribute under ContactAttributesList is built by
		/// Marshal(Attribute), which calls PrepareKVList. That gives two levels of nested
		/// collections, each prepared on its own.
		/// </summary>
		public KeyValueCollection Marshal(Contact obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.Id;
			if (val != null)
				kv.Add("Id", val);
			val = obj.Index;
			if (val != null)
				kv.Add("Index", val);
			val = obj.ContactAttributesList;
			if (val != null)
			{
				foreach (Attribute attribute in obj.ContactAttributesList)
				{
					kv.Add("ContactAttributesList", Marshal(attribute));
				}
			}
			NullAttributesManager.PrepareKVList(kv, obj as INullableAttributes);
			return kv;
		}

		public KeyValueCollection Marshal(Attribute obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.AttributeName;
			if (val != null)
				kv.Add("AttributeName", val);
			// The attribute value is run through KeyValueObject.ToKVList before the null check, so
			// a null result from that call drops AttributeValue.
			val = KeyValueObject.ToKVList(obj.AttributeValue);
			if (val != null)
				kv.Add("AttributeValue", val);
			NullAttributesManager.PrepareKVList(kv, obj as INullableAttributes);
			return kv;
		}

		/// <summary>
		/// The next-page request carries only the page size and the ScrollId from an earlier reply,
		/// with no tenant or criteria.
		/// </summary>
		public KeyValueCollection Marshal(RequestContactListGetNextPage obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.PageMaxSize;
			if (val != null)
				kv.Add("PageMaxSize", val);
			val = obj.ScrollId;
			if (val != null)
				kv.Add("ScrollId", val);
			return kv;
		}

		/// <summary>
		/// Unlike EventContactListGet, this reply writes PageSize before HasNext and has no
		/// ScrollId or TotalCount.
		/// </summary>
		public KeyValueCollection Marshal(EventContactListGetNextPage obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.PageSize;
			if (val != null)
				kv.Add("PageSize", val);
			val = BoolConverter.FromBool(obj.HasNext);
			if (val != null)
				kv.Add("HasNext", val);
			val = obj.ContactData;
			if (val != null)
			{
				foreach (Contact contact in obj.ContactData)
				{
					kv.Add("ContactData", Marshal(contact));
				}
			}
			return kv;
		}

		public KeyValueCollection Marshal(RequestContactListRelease obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.ScrollId;
			if (val != null)
				kv.Add("ScrollId", val);
			return kv;
		}

		/// <summary>
		/// obj is never read, so this returns an empty collection even when obj is null.
		/// EventDelete and EventRemoveAllAttributes work the same way.
		/// </summary>
		public KeyValueCollection Marshal(EventContactListRelease obj)
		{
			var kv = new KeyValueCollection();
			return kv;
		}

		/// <summary>
		/// Takes the same search and sort fields as RequestContactListGet, but writes Restricted
		/// before ContactCount. It pages with IndexOfFirst and MaxCount instead of PageMaxSize.
		/// </summary>
		public KeyValueCollection Marshal(RequestGetContacts obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.TenantId;
			if (val != null)
				kv.Add("TenantId", val);
			val = obj.SubscriberId;
			if (val != null)
				kv.Add("SubscriberId", val);
			val = BoolConverter.FromBool(obj.Restricted);
			if (val != null)
				kv.Add("Restricted", val);
			val = BoolConverter.FromBool(obj.ContactCount);
			if (val != null)
				kv.Add("ContactCount", val);
			val = obj.AttributeList;
			if (val != null)
			{
				foreach (string attributeName in obj.AttributeList)
				{
					kv.Add("AttributeList", attributeName);
				}
			}
			val = obj.SearchCriteria;
			if (val != null)
			{
				foreach (BaseSearchCriteria criteria in obj.SearchCriteria)
				{
					kv.Add("SearchCriteria", criteria.Marshal(this));
				}
			}
			val = obj.SortCriteria;
			if (val != null)
			{
				foreach (SortCriteria sortCriteria in obj.SortCriteria)
				{
					kv.Add("SortCriteria", Marshal(sortCriteria));
				}
			}
			val = obj.IndexOfFirst;
			if (val != null)
				kv.Add("IndexOfFirst", val);
			val = obj.MaxCount;
			if (val != null)
				kv.Add("MaxCount", val);
			return kv;
		}

		public KeyValueCollection Marshal(EventGetContacts obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.ContactData;
			if (val != null)
			{
				foreach (Contact contact in obj.ContactData)
				{
					kv.Add("ContactData", Marshal(contact));
				}
			}
			val = obj.CurrentCount;
			if (val != null)
				kv.Add("CurrentCount", val);
			val = obj.TotalCount;
			if (val != null)
				kv.Add("TotalCount", val);
			return kv;
		}

		/// <summary>
		/// Each AttributesHeader becomes one Attributes entry. It holds an AttrName and its
		/// AttributesInfo list, which gives three levels: request, header, info.
		/// </summary>
		public KeyValueCollection Marshal(RequestInsert obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.TenantId;
			if (val != null)
				kv.Add("TenantId", val);
			val = obj.SubscriberId;
			if (val != null)
				kv.Add("SubscriberId", val);
			val = obj.Attributes;
			if (val != null)
			{
				foreach (AttributesHeader header in obj.Attributes)
				{
					kv.Add("Attributes", Marshal(header));
				}
			}
			return kv;
		}

		public KeyValueCollection Marshal(AttributesHeader obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.AttrName;
			if (val != null)
				kv.Add("AttrName", val);
			val = obj.AttributesInfoList;
			if (val != null)
			{
				foreach (AttributesInfo attributesInfo in obj.AttributesInfoList)
				{
					kv.Add("AttributesInfoList", Marshal(attributesInfo));
				}
			}
			NullAttributesManager.PrepareKVList(kv, obj as INullableAttributes);
			return kv;
		}

		public KeyValueCollection Marshal(AttributesInfo obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.AttrIndex;
			if (val != null)
				kv.Add("AttrIndex", val);
			val = obj.AttrId;
			if (val != null)
				kv.Add("AttrId", val);
			// AttrValue goes through StringBinary.ToKVList, and its result, not the raw value,
			// decides whether the key is written.
			val = StringBinary.ToKVList(obj.AttrValue);
			if (val != null)
				kv.Add("AttrValue", val);
			val = obj.MimeType;
			if (val != null)
				kv.Add("MimeType", val);
			val = obj.Description;
			if (val != null)
				kv.Add("Description", val);
			NullAttributesManager.PrepareKVList(kv, obj as INullableAttributes);
			return kv;
		}

		public KeyValueCollection Marshal(EventInsert obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.ContactId;
			if (val != null)
				kv.Add("ContactId", val);
			return kv;
		}

		public KeyValueCollection Marshal(RequestDelete obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.ContactId;
			if (val != null)
				kv.Add("ContactId", val);
			return kv;
		}

		public KeyValueCollection Marshal(EventDelete obj)
		{
			var kv = new KeyValueCollection();
			return kv;
		}

		public KeyValueCollection Marshal(RequestRemoveAllAttributes obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.ContactId;
			if (val != null)
				kv.Add("ContactId", val);
			val = obj.TenantId;
			if (val != null)
				kv.Add("TenantId", val);
			val = obj.SubscriberId;
			if (val != null)
				kv.Add("SubscriberId", val);
			return kv;
		}

		public KeyValueCollection Marshal(EventRemoveAllAttributes obj)
		{
			var kv = new KeyValueCollection();
			return kv;
		}

		/// <summary>
		/// Each of the seven fields is optional at this level. Which ones the server requires is
		/// not checked here.
		/// </summary>
		public KeyValueCollection Marshal(RequestMergeContacts obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.AgentId;
			if (val != null)
				kv.Add("AgentId", val);
			val = obj.Description;
			if (val != null)
				kv.Add("Description", val);
			val = obj.SourceContactId;
			if (val != null)
				kv.Add("SourceContactId", val);
			val = obj.DestinationContactId;
			if (val != null)
				kv.Add("DestinationContactId", val);
			val = obj.Reason;
			if (val != null)
				kv.Add("Reason", val);
			val = obj.TenantId;
			if (val != null)
				kv.Add("TenantId", val);
			val = obj.SubscriberId;
			if (val != null)
				kv.Add("SubscriberId", val);
			return kv;
		}

		public KeyValueCollection Marshal(EventMergeContacts obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.MergeId;
			if (val != null)
				kv.Add("MergeId", val);
			return kv;
		}

		/// <summary>
		/// Unlike the list requests, there are no tenant, subscriber or criteria keys here, only
		/// the contact id and the names to return.
		/// </summary>
		public KeyValueCollection Marshal(RequestGetAttributes obj)
		{
			object val = null;
			var kv = new KeyValueCollection();
			val = obj.ContactId;
			if (val != null)
				kv.Add("ContactId", val);
			val = obj.AttributeList;
			if (val != null)
			{
				foreach (string attributeName in obj.AttributeList)
				{
					kv.Add("AttributeList", attributeName);
				}
			}
			return kv;
		}
		#endregion
	}
}
