/*
 * Backs a remove-media request with a name-keyed HybridDictionary of values and a static
 * AttributeInfo table that gives each name a type, a name string and an id string. Constructors
 * and setters write the dictionary directly, while the Extension getter and the indexer fill
 * missing entries through the CodecLazyParser before reading. Interface members write the
 * inherited endpoint, protocol description and protocol id fields, and ToString defers to
 * ToStringHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	[Serializable]
	internal sealed class RequestRemoveMediaData
		: RequestRemoveMedia
		, IDataSupport
		, IEndpointSupport
		, IProtocolDescriptionSupport
		, IUpdatableProtocolId
		, IReferenceable
	{
		#region Private Attributes

		/// <summary>
		/// One table for the whole class, built in the static constructor. Each key is the same
		/// string used for the value in properties and in the indexer.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private readonly CodecLazyParser lazyParser;

		private ArrayList packagers = null;

		#endregion
		#region Properties and Indexer

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

		#endregion
		#region Internal Members Access interface
		/// <summary>
		/// Absent keys and keys holding null are distinct states. An absent key gives the
		/// NullValues default and may trigger parsing, while a key holding null returns null.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		#endregion
		#region Constructors
		public RequestRemoveMediaData()
		{
			lazyParser= new CodecLazyParser(this);



		}

		/// <summary>
		/// Every argument is stored, so for (3, ext, "email", r) the getters return 3, ext, "email"
		/// and r without consulting the parser.
		/// </summary>
		public RequestRemoveMediaData(int proxyClientId, KeyValueCollection extension, string mediaTypeName, ReasonInfo reason)
			: this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["MediaTypeName"] = mediaTypeName;
			properties["Reason"] = reason;
		}

		#endregion

		static RequestRemoveMediaData()
		{
			attrsInfo = new Hashtable();

			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);

			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);

			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);

			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(string), "attr_media_type_name", "39", false, false, true, false);

			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);

		}


		/// <summary>
		/// Only two keys are written. ProxyClientId and ReferenceId read as the int default, and
		/// Extension is left to the parser or its default.
		/// </summary>
		public RequestRemoveMediaData(string mediaTypeName, ReasonInfo reason)
			: this()
		{
			properties["MediaTypeName"] = mediaTypeName;
			properties["Reason"] = reason;
		}


		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceId"] = value; }
		}
		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
					return (int)properties["ProxyClientId"];

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ProxyClientId"] = value; }
		}
		public override KeyValueCollection Extension
		{
			get
			{
				// The parser is asked only while the key is missing. The second lookup returns
				// what Parse stored, or the NullValues default if it stored nothing.
				if (lazyParser.HasAttribute("Extension") && false == properties.Contains("Extension"))
					lazyParser.Parse("Extension");

				if (properties.Contains("Extension"))
					return (KeyValueCollection)properties["Extension"];

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Extension"] = value; }
		}
		public override string MediaTypeName
		{
			get
			{
				if (properties.Contains("MediaTypeName"))
					return (string)properties["MediaTypeName"];

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["MediaTypeName"] = value; }
		}
		public override ReasonInfo Reason //Attributes property
		{
			get
			{
				if (properties.Contains("Reason"))
					return (ReasonInfo)properties["Reason"];

				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set { properties["Reason"] = value; }
		}


		#region IDataSupport Members


		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion


		#region IEndpointSupport Members

		/// <summary>
		/// Reads delegate to the base Endpoint property, while writes set the inherited end_point
		/// field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set { end_point = value; }
		}

		#endregion


		/// <summary>
		/// Stores the description in the inherited protocolDescr field; SetProtocolId below does
		/// the same for protId.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}


		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}


        public IList CustomPackagers
        {
            get { return packagers; }
        }

		/// <summary>
		/// Null means no ReferenceId has been stored. Otherwise the boxed int is returned, so a
		/// stored 0 comes back as 0 rather than null.
		/// </summary>
		public object RetrieveReference()
		{
			if (false == properties.Contains("ReferenceId"))
				return null;

			return ReferenceId;
		}


		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				// A stored key is returned as is. On a miss the parser may fill it, and a name
				// unknown to both gives null.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];	// null if name not present
			}
			set
			{
				// Only the four listed names are written, each after a cast to its type. Anything
				// else, Reason included, is ignored without error.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "MediaTypeName") == 0)
				{
					properties[name] = (string)value;
					return;
				}

			}
		}



		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}


		public override string ToString(bool hide, bool truncate)
		{
			// ToStringHelper builds the text from this instance, with hide and truncate passed
			// through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
