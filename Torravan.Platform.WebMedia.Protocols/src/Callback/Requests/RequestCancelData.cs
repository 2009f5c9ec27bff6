using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Requests
{
	/// <summary>
	/// Represents cancel callback request data for legacy ORS based infrastructure.
	/// </summary>
	[Serializable]
	internal sealed class RequestCancelData : RequestCancel
		, IDataSupport
		, IEndpointSupport
		, IProtocolDescriptionSupport
		, IUpdatableProtocolId
		, IReferenceable
	{
		/// <summary>
		/// Describes attributes of the request
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;

		/// <summary>
		/// LazyParser
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Return LazyParser
		/// </summary>
		public CodecLazyParser LazyParser
		{
			// Exposes the parser so wire decoding can fill this message's properties on demand.
			get
			{
				return this.lazyParser;
			}
		}


		/// <summary>
		/// Packagers.
		/// </summary>
		private System.Collections.ArrayList packagers;

		/// <summary>
		/// Gets the description of the value of the enumeration.
		/// </summary>
		/// <param name="enumType">The type of the enumeration</param>
		/// <param name="val">The value of the enumeration member</param>
		/// <returns>The description</returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			return CallbackEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// Represents the collection of properties in the RequestCancelData
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		///  Default constructor.
		/// </summary>
		public RequestCancelData() : base()
		{
			// The parameterised constructor chains here, so the parser exists before RequestId,
			// Contact and UserData are stored.
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Construct a new instance of the RequestCancelData with initial parameters set.
		/// </summary>
		/// <param name="requestId">Request id</param>
		/// <param name="contact">Contact</param>
		/// <param name="userData">The user data</param>
		public RequestCancelData(string requestId, string contact, KeyValueCollection userData
		)
			: this()
		{
			// Null arguments are stored as-is, so Contains reports them and the getters return
			// null.
			this.properties["RequestId"] = requestId;
			this.properties["Contact"] = contact;
			this.properties["UserData"] = userData;
		}

		/// <summary>
		/// Initialize the attributes description.
		/// </summary>
		static RequestCancelData()
		{
			// Keys must match the names used by the accessors and the indexer. This message
			// carries no MediaType, Done or time attributes.
			attrsInfo = new System.Collections.Hashtable();

			// Filling the specific Attributes description

			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false);
			attrsInfo["RequestId"] = new AttributeInfo(typeof(string), "RequestId", "reqid", false, false, true, false);
			attrsInfo["Contact"] = new AttributeInfo(typeof(string), "Contact", "contact", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection), "UserData", "kvlist", false, false, true, false);
		}

		#region IDataSupport Members

		/// <summary>
		/// Provides accessors for the ReferenceId attribute
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if (this.properties.Contains("ReferenceId"))
					return (int)(this.properties["ReferenceId"]);

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["ReferenceId"] = value; }
		}

		/// <summary>
		/// Provides accessors for the RequestId attribute
		/// </summary>
		public override string RequestId
		{
			get
			{
				// This getter reads only properties and never the lazy parser. Only UserData is
				// parsed on demand in this class.
				if (this.properties.Contains("RequestId"))
					return (string)(this.properties["RequestId"]);

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["RequestId"] = value; }
		}

		/// <summary>
		/// Provides accessors for the Contact attribute
		/// </summary>
		public override string Contact
		{
			get
			{
				if (this.properties.Contains("Contact"))
					return (string)(this.properties["Contact"]);

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["Contact"] = value; }
		}

		/// <summary>
		/// Provides accessors for the UserData attribute
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// Parses UserData only on first read when the wire carries it. A locally set value
				// takes precedence.
				if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
					this.lazyParser.Parse("UserData");

				if (this.properties.Contains("UserData"))
					return (KeyValueCollection)(this.properties["UserData"]);

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { this.properties["UserData"] = value; }
		}


		/// <summary>
		/// Gets the dictionary of properties
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get { return this.properties; }
		}

		/// <summary>
		/// Gets the Hashtable of attributes
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion

		#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get { return this.Endpoint; }
			set { this.end_point = value; }
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		#endregion

		#region ICustomPackagerList Members

		/// <summary>
		/// Gets custom packagers list.
		/// </summary>
		public System.Collections.IList CustomPackagers
		{
			get { return this.packagers; }
		}

		#endregion

		#region IReferenceable

		public object RetrieveReference()
		{
			// Returns null, not the int default, when no reference has been assigned.
			if (!this.properties.Contains("ReferenceId"))
				return null;

			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves the current ReferenceId unchanged. A non-int reference
			// throws on the cast.
			if (reference == null)
				return;

			this.ReferenceId = (int)reference;
		}

		#endregion

		/// <summary>
		/// Gets or sets string name value from the properties dictionary.
		/// </summary>
		/// <returns>The properties.</returns>
		public override object this[string name]
		{
			get
			{
				// A stored null counts as present and is returned without parsing.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// Returns null for a missing key, including unknown names and parses that store
				// nothing.
				return properties[name];
			}
			set
			{
				// Case-sensitive matching. Unlisted names are ignored without error, and a null
				// value for ReferenceId throws on unboxing.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "RequestId"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "Contact"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "UserData"))
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// <summary>
		/// Determines whether the RequestCancelData contains an element with the specified the name key.
		/// </summary>
		/// <param name="name">The name key to locate in the RequestCancelData.</param>
		/// <returns>True if the value is contained otherwise false</returns>
		public override bool Contains(string name)
		{
			// Also true for attributes that are present on the wire but not yet parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#region ToStringMembers

		/// <summary>
		/// Gets the string with full message information.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
