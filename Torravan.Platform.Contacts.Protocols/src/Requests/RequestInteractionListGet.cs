/*
 * Defines a serializable message describing a paged list query: tenant and subscriber values, a
 * maximum page size, a data source, search and sort criteria collections, a list of attribute
 * names and an entity type. Every property is a wrapper over one entry of the base message indexer
 * keyed by its name, and construction attaches the universal contact server protocol description.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestInteractionListGet : AbstractMessage
	{
		public const string MessageName = "RequestInteractionListGet";
		public const int MessageId = 39;
		public RequestInteractionListGet()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public NullableInt TenantId
		{
			get { return this["TenantId"] as NullableInt; }
			set { this["TenantId"] = value; }
		}

		[XmlSerializable]
		public string SubscriberId
		{
			get { return this["SubscriberId"] as string; }
			set { this["SubscriberId"] = value; }
		}

		[XmlSerializable]
		public NullableInt PageMaxSize
		{
			// PageMaxSize is a NullableInt with no range check here; zero, negative or null values
			// are passed along as set.
			get { return this["PageMaxSize"] as NullableInt; }
			set { this["PageMaxSize"] = value; }
		}

		[XmlSerializable]
		public NullableDataSourceType DataSource
		{
			get { return this["DataSource"] as NullableDataSourceType; }
			set { this["DataSource"] = value; }
		}

		[XmlSerializable]
		public SearchCriteriaCollection SearchCriteria
		{
			// SearchCriteria and SortCriteria are separate collection entries; their as casts
			// return null if the entry holds another type.
			get { return this["SearchCriteria"] as SearchCriteriaCollection; }
			set { this["SearchCriteria"] = value; }
		}

		[XmlSerializable]
		public SortCriteriaCollection SortCriteria
		{
			get { return this["SortCriteria"] as SortCriteriaCollection; }
			set { this["SortCriteria"] = value; }
		}

		[XmlSerializable]
		public StringList AttributeList
		{
			get { return this["AttributeList"] as StringList; }
			set { this["AttributeList"] = value; }
		}

		[XmlSerializable]
		public NullableEntityTypes EntityTypeId
		{
			get { return this["EntityTypeId"] as NullableEntityTypes; }
			set { this["EntityTypeId"] = value; }
		}

		public static RequestInteractionListGet Create()
		{
			return new RequestInteractionListGet();
		}

		public override string Name
		{
			get { return MessageName; }
		}
		
		public override int Id
		{
			get { return MessageId; }
		}
	}
}
