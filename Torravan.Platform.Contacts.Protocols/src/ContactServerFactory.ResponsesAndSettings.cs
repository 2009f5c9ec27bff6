/*
 * Turns contact-server request and event objects, and the data records they carry, into
 * KeyValueCollection trees. Every Marshal overload starts from a new empty collection and adds one
 * key for each property that is not null, so an absent value is left out rather than sent as null.
 * A nested record goes through its own Marshal overload and is stored as a sub-collection, and a
 * list property adds one entry per element, all under the same key. Booleans, dates and enums pass
 * through converter classes first, and the key is skipped when the converter returns null. Only
 * the IndexData, FieldData, ContactInfo, HostInfo, PortInfo and DatabaseInfo overloads finish with
 * NullAttributesManager.PrepareKVList, while request and event overloads return the collection as
 * built.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  public partial class ContactServerFactory : AbstractBindingFactory
  {
		/// <summary>
		/// Each IndexData is marshalled separately and added under the same "Indexes" key. A
		/// response with two indexes therefore holds two "Indexes" entries, in list order. A null
		/// list and an empty list both give an empty collection.
		/// </summary>
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetIndexProperties obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.Indexes;
			if(val != null)
			{
				foreach (IndexData i in obj.Indexes)
				{
					aResponse.Add("Indexes", Marshal(i));
				}
			}
			return aResponse;
		}
		/// <summary>
		/// PrepareKVList runs after every field has been added. It receives the record cast to
		/// INullableAttributes, which is null when the record's type does not implement that
		/// interface.
		/// </summary>
		public KeyValueCollection Marshal(IndexData obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.IndexName;
			if(val != null)
			{
				aResponse.Add("IndexName", val);
			}
			val = obj.Description;
			if(val != null)
			{
				aResponse.Add("Description", val);
			}
			val = obj.Fields;
			if(val != null)
			{
				foreach (FieldData i in obj.Fields)
				{
					aResponse.Add("Fields", Marshal(i));
				}
			}
			NullAttributesManager.PrepareKVList(aResponse, obj as INullableAttributes);
			return aResponse;
		}
		/// <summary>
		/// IsSearchable and IsStored are written in whatever form BoolConverter.FromBool returns,
		/// not as raw bools. Each key is added only when that result is not null.
		/// </summary>
		public KeyValueCollection Marshal(FieldData obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.FieldName;
			if(val != null)
			{
				aResponse.Add("FieldName", val);
			}
			val = BoolConverter.FromBool(obj.IsSearchable); 
			if(val != null)
			{
				aResponse.Add("IsSearchable", val);
			}
			val = BoolConverter.FromBool(obj.IsStored); 
			if(val != null)
			{
				aResponse.Add("IsStored", val);
			}
			NullAttributesManager.PrepareKVList(aResponse, obj as INullableAttributes);
			return aResponse;
		}
		/// <summary>
		/// Request overloads copy each non-null property as its raw value, with no conversion and
		/// no PrepareKVList step. A null obj throws NullReferenceException at the first property
		/// read.
		/// </summary>
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestBoostDocument obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.IndexName;
			if(val != null)
			{
				aResponse.Add("IndexName", val);
			}
			val = obj.DocumentId;
			if(val != null)
			{
				aResponse.Add("DocumentId", val);
			}
			val = obj.BoostFactor;
			if(val != null)
			{
				aResponse.Add("BoostFactor", val);
			}
			return aResponse;
		}
		/// <summary>
		/// Reads nothing from obj, so it returns an empty collection even when obj is null. The
		/// same holds for the other overloads below that only create and return a collection.
		/// </summary>
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventBoostDocument obj)
		{
			KeyValueCollection aResponse = new KeyValueCollection();
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetRootCategories obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.TenantId;
			if(val != null)
			{
				aResponse.Add("TenantId", val);
			}
			val = obj.SubscriberId;
			if(val != null)
			{
				aResponse.Add("SubscriberId", val);
			}
			return aResponse;
		}
		/// <summary>
		/// Each Category in the list becomes its own sub-collection, added under the repeated key
		/// "Categories".
		/// </summary>
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetRootCategories obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.Categories;
			if(val != null)
			{
				foreach (Category i in obj.Categories)
				{
					aResponse.Add("Categories", Marshal(i));
				}
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetCategory obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.CategoryId;
			if(val != null)
			{
				aResponse.Add("CategoryId", val);
			}
			// Both child-return flags go through BoolConverter.FromBool, so each is left out
			// whenever the converter yields null.
			val = BoolConverter.FromBool(obj.ReturnChildrenCategories); 
			if(val != null)
			{
				aResponse.Add("ReturnChildrenCategories", val);
			}
			val = BoolConverter.FromBool(obj.ReturnChildrenSRInfo); 
			if(val != null)
			{
				aResponse.Add("ReturnChildrenSRInfo", val);
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetCategory obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			// The single Category is checked for null once and then marshalled into one nested
			// collection. C# overload resolution picks the Marshal overload from the property's
			// declared type.
			val = obj.Category;
			if(val != null)
			{
				aResponse.Add("Category", Marshal(obj.Category));
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetStandardResponse obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.StandardResponseId;
			if(val != null)
			{
				aResponse.Add("StandardResponseId", val);
			}
			val = obj.Version;
			if(val != null)
			{
				aResponse.Add("Version", val);
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetStandardResponse obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.StandardResponse;
			if(val != null)
			{
				// The standard response is stored as a nested collection under "StandardResponse".
				// When the property is null, the key is missing altogether rather than present and
				// empty.
				aResponse.Add("StandardResponse", Marshal(obj.StandardResponse));
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetMergeDetail obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.MergeId;
			if(val != null)
			{
				aResponse.Add("MergeId", val);
			}
			val = obj.SourceContactId;
			if(val != null)
			{
				aResponse.Add("SourceContactId", val);
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetMergeDetail obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.SourceContactId;
			if(val != null)
			{
				aResponse.Add("SourceContactId", val);
			}
			val = obj.DestinationContactId;
			if(val != null)
			{
				aResponse.Add("DestinationContactId", val);
			}
			val = obj.AgentId;
			if(val != null)
			{
				aResponse.Add("AgentId", val);
			}
			// MergeDate is added in the form DateTimeConverter.FromDateTime returns, and the key
			// is skipped when that result is null.
			val = DateTimeConverter.FromDateTime(obj.MergeDate); 
			if(val != null)
			{
				aResponse.Add("MergeDate", val);
			}
			val = obj.Reason;
			if(val != null)
			{
				aResponse.Add("Reason", val);
			}
			val = obj.Description;
			if(val != null)
			{
				aResponse.Add("Description", val);
			}
			// The two contacts become separate sub-collections. Keys appear in the order of the
			// Add calls, with the scalar merge fields first and the contacts last.
			val = obj.SourceContact;
			if(val != null)
			{
				aResponse.Add("SourceContact", Marshal(obj.SourceContact));
			}
			val = obj.DestinationContact;
			if(val != null)
			{
				aResponse.Add("DestinationContact", Marshal(obj.DestinationContact));
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.ContactInfo obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			// ContactId is written under the key "Id", not "ContactId", so code that reads this
			// collection has to look up "Id".
			val = obj.ContactId;
			if(val != null)
			{
				aResponse.Add("Id", val);
			}
			val = obj.TenantId;
			if(val != null)
			{
				aResponse.Add("TenantId", val);
			}
			val = BoolConverter.FromBool(obj.IsExternalResource); 
			if(val != null)
			{
				aResponse.Add("IsExternalResource", val);
			}
			val = DateTimeConverter.FromDateTime(obj.CreatedDate); 
			if(val != null)
			{
				aResponse.Add("CreatedDate", val);
			}
			val = DateTimeConverter.FromDateTime(obj.ModifiedDate); 
			if(val != null)
			{
				aResponse.Add("ModifiedDate", val);
			}
			val = obj.Attributes;
			if(val != null)
			{
				// One "Attributes" entry is added for each AttributesHeader, each marshalled into
				// its own sub-collection.
				foreach (AttributesHeader i in obj.Attributes)
				{
					aResponse.Add("Attributes", Marshal(i));
				}
			}
			NullAttributesManager.PrepareKVList(aResponse, obj as INullableAttributes);
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestAddStdRespUsage obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.AgentId;
			if(val != null)
			{
				aResponse.Add("AgentId", val);
			}
			val = obj.StandardResponseId;
			if(val != null)
			{
				aResponse.Add("StandardResponseId", val);
			}
			val = obj.InteractionId;
			if(val != null)
			{
				aResponse.Add("InteractionId", val);
			}
			// ResponseType is an enum mapped by ResponseTypeEnumConverter. If the converter
			// returns null, the request carries no "ResponseType" key.
			val = ResponseTypeEnumConverter.FromEnum(obj.ResponseType);
			if (val != null)
			{
				aResponse.Add("ResponseType", val);
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventAddStdRespUsage obj)
		{
			KeyValueCollection aResponse = new KeyValueCollection();
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetSystemSettings obj)
		{
			KeyValueCollection aResponse = new KeyValueCollection();
			return aResponse;
		}
		/// <summary>
		/// Host is stored under "HostInformation", not "Host". Ports and Database are lists, so
		/// they repeat their keys once per element.
		/// </summary>
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetSystemSettings obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.Host;
			if(val != null)
			{
				aResponse.Add("HostInformation", Marshal(obj.Host));
			}
			val = obj.Ports;
			if(val != null)
			{
				foreach (PortInfo i in obj.Ports)
				{
					aResponse.Add("Ports", Marshal(i));
				}
			}
			val = obj.Database;
			if(val != null)
			{
				foreach (DatabaseInfo i in obj.Database)
				{
					aResponse.Add("Database", Marshal(i));
				}
			}
			val = obj.Options;
			if(val != null)
			{
				// Options go through the factory's general Marshal(object), and the result is
				// cast. If that call returns anything other than a KeyValueCollection, the cast
				// throws InvalidCastException instead of skipping the key.
				aResponse.Add("Options", (KeyValueCollection)Marshal((object)obj.Options));
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.HostInfo obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.HostName;
			if(val != null)
			{
				aResponse.Add("HostName", val);
			}
			val = obj.IPAddress;
			if(val != null)
			{
				aResponse.Add("IPAddress", val);
			}
			// LCAPort is added as its raw value, with no converter.
			val = obj.LCAPort;
			if(val != null)
			{
				aResponse.Add("LCAPort", val);
			}
			NullAttributesManager.PrepareKVList(aResponse, obj as INullableAttributes);
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.PortInfo obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.Id;
			if(val != null)
			{
				aResponse.Add("Id", val);
			}
			val = obj.Port;
			if(val != null)
			{
				aResponse.Add("Port", val);
			}
			val = obj.Protocol;
			if(val != null)
			{
				aResponse.Add("Protocol", val);
			}
			// IsSecured is the only PortInfo field that goes through a converter; Id, Port and
			// Protocol are copied as they are.
			val = BoolConverter.FromBool(obj.IsSecured); 
			if(val != null)
			{
				aResponse.Add("IsSecured", val);
			}
			NullAttributesManager.PrepareKVList(aResponse, obj as INullableAttributes);
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.DatabaseInfo obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.DAPName;
			if(val != null)
			{
				aResponse.Add("DAPName", val);
			}
			val = obj.DBMSName;
			if(val != null)
			{
				aResponse.Add("DBMSName", val);
			}
			val = obj.DBMSType;
			if(val != null)
			{
				aResponse.Add("DBMSType", val);
			}
			// DBMSRole is an enum mapped by DataSourceTypeEnumConverter and is left out when the
			// converter returns null.
			val = DataSourceTypeEnumConverter.FromEnum(obj.DBMSRole);
			if (val != null)
			{
				aResponse.Add("DBMSRole", val);
			}
			NullAttributesManager.PrepareKVList(aResponse, obj as INullableAttributes);
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestSetProperties obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.PersonId;
			if(val != null)
			{
				aResponse.Add("PersonId", val);
			}
			val = obj.Properties;
			if(val != null)
			{
				// Properties rely on the same general Marshal and cast as Options, so a
				// non-collection result throws here.
				aResponse.Add("Properties", (KeyValueCollection)Marshal((object)obj.Properties));
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventSetProperties obj)
		{
			KeyValueCollection aResponse = new KeyValueCollection();
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestGetProperties obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.PersonId;
			if(val != null)
			{
				aResponse.Add("PersonId", val);
			}
			// Keys is added as a single value, exactly as held, with no per-element expansion and
			// no call to the general Marshal. Properties, by contrast, is converted before it is
			// added.
			val = obj.Keys;
			if(val != null)
			{
				aResponse.Add("Keys", val);
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetProperties obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.PersonId;
			if(val != null)
			{
				aResponse.Add("PersonId", val);
			}
			val = obj.Properties;
			if(val != null)
			{
				aResponse.Add("Properties", (KeyValueCollection)Marshal((object)obj.Properties));
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteProperties obj)
		{
			object val;
			KeyValueCollection aResponse = new KeyValueCollection();
			val = obj.PersonId;
			if(val != null)
			{
				aResponse.Add("PersonId", val);
			}
			val = obj.Keys;
			if(val != null)
			{
				// Keys is handled as in RequestGetProperties: one entry holding the value
				// unchanged.
				aResponse.Add("Keys", val);
			}
			return aResponse;
		}
		public KeyValueCollection Marshal(Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventDeleteProperties obj)
		{
			KeyValueCollection aResponse = new KeyValueCollection();
			return aResponse;
		}
	}
}
