using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Requests
{
	/// <summary>
	/// Represents search callback request data for legacy ORS based infrastructure.
	/// </summary>
	[Serializable]
	internal sealed class RequestSearchData : RequestSearch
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
		/// Represents the collection of properties in the RequestSearchData
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		///  Default constructor.
		/// </summary>
		public RequestSearchData() : base()
		{
			// The parameterised constructor chains here, so the parser exists before any property
			// is stored.
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Construct a new instance of the RequestSearchData with initial parameters set.
		/// </summary>
		/// <param name="contact">Contact</param>
		/// <param name="mediaType">Media type</param>
		/// <param name="done">Is done</param>
		/// <param name="status">Callback status</param>
		/// <param name="userData">User data</param>
		public RequestSearchData(string contact, MediaType mediaType, bool done, string status
			, KeyValueCollection userData
		)
			: this()
		{
			// Every argument is stored even if null. Stored values take precedence over wire
			// values in the lazily parsed getters.
			this.properties["Contact"] = contact;
			this.properties["MediaType"] = mediaType;
			this.properties["Done"] = done;
			this.properties["Status"] = status;
			this.properties["UserData"] = userData;
		}

		/// <summary>
		/// Initialize the attributes description.
		/// </summary>
		static RequestSearchData()
		{
			// Keys must match the names used by the accessors and the indexer. Unlike the callback
			// request, there are no StartTime or EndTime attributes.
			attrsInfo = new System.Collections.Hashtable();

			// Filling the specific Attributes description

			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false);
			attrsInfo["Contact"] = new AttributeInfo(typeof(string), "Contact", "contact", false, false, true, false);
			attrsInfo["MediaType"] = new CodecAttributeInfo<MediaTypeEnumCodec>(typeof(MediaType), "MediaType", "media", false, false, true, false);
			attrsInfo["Done"] = new CodecAttributeInfo<BooleanCodec>(typeof(bool), "Done", "isdone", false, false, true, false);
			attrsInfo["Status"] = new AttributeInfo(typeof(string), "Status", "status", false, false, true, false);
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
				// No lazy parse for this attribute. Only values already placed in properties are
				// visible.
				if (this.properties.Contains("ReferenceId"))
					return (int)(this.properties["ReferenceId"]);

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["ReferenceId"] = value; }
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
		/// Provides accessors for the MediaType attribute
		/// </summary>
		public override MediaType MediaType
		{
			get
			{
				// Parses on the first read only, and only when the wire has the attribute and
				// nothing is stored locally.
				if (this.lazyParser.HasAttribute("MediaType") && !this.properties.Contains("MediaType"))
					this.lazyParser.Parse("MediaType");

				if (this.properties.Contains("MediaType"))
					return (MediaType)(this.properties["MediaType"]);

				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set { this.properties["MediaType"] = value; }
		}

		/// <summary>
		/// Provides accessors for the Done attribute
		/// </summary>
		public override bool Done
		{
			get
			{
				// Same on-demand parse. Without it, a received Done would read as the bool
				// default.
				if (this.lazyParser.HasAttribute("Done") && !this.properties.Contains("Done"))
					this.lazyParser.Parse("Done");

				if (this.properties.Contains("Done"))
					return (bool)(this.properties["Done"]);

				return (bool)NullValues.GetDefault(typeof(bool));
			}
			set { this.properties["Done"] = value; }
		}

		/// <summary>
		/// Provides accessors for the Status attribute
		/// </summary>
		public override string Status
		{
			get
			{
				// This getter never calls the lazy parser, unlike MediaType, Done and UserData.
				if (this.properties.Contains("Status"))
					return (string)(this.properties["Status"]);

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["Status"] = value; }
		}

		/// <summary>
		/// Provides accessors for the UserData attribute
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// The first read parses and caches the collection. Later reads return the same
				// instance.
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
			// Returns null, not zero, when no reference has been assigned.
			if (!this.properties.Contains("ReferenceId"))
				return null;

			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference is ignored. A non-int reference throws on the cast.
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
				// A stored null counts as present and is returned as is.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// Returns null when the key is still absent after the optional parse.
				return properties[name];
			}
			set
			{
				// Case-sensitive matching, and unknown names are dropped silently. A null value
				// for ReferenceId, MediaType or Done throws on unboxing.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "Contact"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "MediaType"))
				{
					properties[name] = (MediaType)value;
					return;
				}
				if (0 == string.Compare(name, "Done"))
				{
					properties[name] = (bool)value;
					return;
				}
				if (0 == string.Compare(name, "Status"))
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
		/// Determines whether the RequestSearchData contains an element with the specified the name key.
		/// </summary>
		/// <param name="name">The name key to locate in the RequestSearchData.</param>
		/// <returns>True if the value is contained otherwise false</returns>
		public override bool Contains(string name)
		{
			// True for attributes that are on the wire but not yet parsed.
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
