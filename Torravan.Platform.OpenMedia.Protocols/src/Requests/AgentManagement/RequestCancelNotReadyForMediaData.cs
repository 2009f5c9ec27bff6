/*
 * Represents a cancel-not-ready-for-media request as a dictionary of named values plus a static
 * table of attribute descriptions. Typed getters, the string indexer and Contains all read that
 * dictionary and fall back to NullValues defaults when a key is missing. Values come from the
 * constructors and setters, or from a CodecLazyParser that the Extension getter and the indexer
 * call on the first read of an unparsed attribute.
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
	internal sealed class RequestCancelNotReadyForMediaData
		: RequestCancelNotReadyForMedia
		, IDataSupport
		, IEndpointSupport
		, IProtocolDescriptionSupport
		, IUpdatableProtocolId
		, IReferenceable
	{
		#region Private Attributes

		/// <summary>
		/// Built once by the static constructor and shared by every instance. AttrsInfo returns
		/// this same table, and its keys match the property names used as keys in properties.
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
		/// A key present with a null value still counts as set. Getters return the stored null
		/// instead of the default, and the Extension getter skips parsing.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		#endregion
		#region Constructors
		public RequestCancelNotReadyForMediaData()
		{
			// Instance field initializers run before this body, so properties already exists when
			// the parser is handed this instance.
			lazyParser= new CodecLazyParser(this);



		}

		/// <summary>
		/// Stores every argument, nulls included. For example (7, null, "chat", r) leaves Extension
		/// present but null, so the Extension getter returns null without asking the parser. No
		/// constructor sets ReferenceId.
		/// </summary>
		public RequestCancelNotReadyForMediaData(int proxyClientId, KeyValueCollection extension, string mediaTypeName, ReasonInfo reason)
			: this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["MediaTypeName"] = mediaTypeName;
			properties["Reason"] = reason;
		}

		#endregion

		static RequestCancelNotReadyForMediaData()
		{
			attrsInfo = new Hashtable();

			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);

			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);

			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);

			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(string), "attr_media_type_name", "39", false, false, true, false);

			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);

		}


		public RequestCancelNotReadyForMediaData(string mediaTypeName, ReasonInfo reason)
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
				// Parse is tried only while the key is absent, so this getter never replaces a
				// stored value. The dictionary is checked again afterwards, and the default is
				// returned if Parse stored nothing under this key.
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

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set { end_point = value; }
		}

		#endregion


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
		/// Returns null instead of 0 when no ReferenceId is stored, so an unset reference differs
		/// from a zero one.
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
				// A name that is neither stored nor known to the parser yields null from the
				// HybridDictionary. The typed getters return NullValues defaults instead.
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
				// Only these four names are stored, each cast to its type, so null or a non-int
				// value for the two int names throws. Any other name, Reason included, is ignored
				// without error.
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
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
