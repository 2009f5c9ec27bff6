/*
 * Holds a read-object-permissions request whose ConfId and AccountId are XDocument values,
 * alongside an Int32 ReferenceId, all stored by name in a HybridDictionary. The static attribute
 * table binds the two XDocument fields to XDocumentCodecV6 through CodecAttributeInfo, and
 * CustomPackagers supplies matching codec instances. Unlike ReferenceId, the XDocument getters ask
 * the CodecLazyParser of the instance to parse their field on first read. A field the parser knows
 * but that is not yet stored is therefore filled when it is used.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
	[Serializable]
	sealed class RequestReadObjectPermissionsData : RequestReadObjectPermissions,IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public CodecLazyParser LazyParser => lazyParser;
        private readonly CodecLazyParser lazyParser;

		private readonly IDictionary properties = new HybridDictionary();

		public RequestReadObjectPermissionsData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		public RequestReadObjectPermissionsData(XDocument confId, XDocument accountId) : this()
		{
			// Stores the documents as given; a null argument becomes a null entry, and Contains
			// still reports it present.
			properties["ConfId"] = confId;
			properties["AccountId"] = accountId;
		}

		static private readonly Hashtable attrsInfo;

		static RequestReadObjectPermissionsData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"]           = new AttributeInfo(typeof(Int32),             "IATRCFG_REQUESTID", "2",  false, false, true, false);
			// The type argument selects XDocumentCodecV6 for this attribute, unlike the plain
			// AttributeInfo used for ReferenceId.
			attrsInfo["ConfId"]                = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument),          "SATRCFG_ID", "17", false, false, true, false);
			attrsInfo["AccountId"]             = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument),          "SATRCFG_ACCOUNTID", "19", false, false, true, false);
		}

		public override Int32 ReferenceId
		{
			set { properties["ReferenceId"] = value; }
			get { return properties.Contains("ReferenceId") ? (Int32)properties["ReferenceId"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
		}

		public override XDocument ConfId
		{
			set { properties["ConfId"] = value; }
			get
			{
                CodecLazyParser parser = LazyParser;
				// Parses only when the parser knows the field and nothing is stored yet, so a
				// value set directly is never replaced by a later read.
				if (parser.HasAttribute("ConfId") && !properties.Contains("ConfId"))
                {
					parser.Parse("ConfId");
                }
				// If parsing stored nothing, this falls back to NullValues' XDocument default.
				return properties.Contains("ConfId") 
					     ? (XDocument)properties["ConfId"]
					     : (XDocument)NullValues.GetDefault(typeof(XDocument));
			}
		}

		public override XDocument AccountId
		{
			set { properties["AccountId"] = value; }
			get
			{
                CodecLazyParser parser = LazyParser;
				// Uses the same parse-once check as ConfId, applied to AccountId.
				if (parser.HasAttribute("AccountId") && !properties.Contains("AccountId"))
                {
					parser.Parse("AccountId");
                }
				return properties.Contains("AccountId") 
					     ? (XDocument)properties["AccountId"]
					     : (XDocument)NullValues.GetDefault(typeof(XDocument));
			}
		}

		public IDictionary Properties => properties;
        public IDictionary AttrsInfo => attrsInfo;


        Endpoint IEndpointSupport.Endpoint
		{
			set { end_point = value; }
			get { return base.Endpoint; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
            protocolDescr = pd;
		}
				
		public void SetProtocolId(Int32 prot_id)
		{
            protId = prot_id;
		}

		private ArrayList packagers;

		/// <summary>
		/// Created on first access with two XDocumentCodecV6 instances, as many as there are
		/// XDocument fields; later reads return the same list, including any changes callers make
		/// to it.
		/// </summary>
		public IList CustomPackagers => 
			packagers ?? (packagers = new ArrayList
			{
				new XDocumentCodecV6(), new XDocumentCodecV6()
			});

		public object RetrieveReference()
		{
			return !properties.Contains("ReferenceId") ? null : ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			if (reference == null)
            {
				return;
            }
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			set
			{
				// The casts check the type before storing: a non-XDocument for ConfId or AccountId
				// throws InvalidCastException, while null is stored as is.
				if (string.Compare(name, "ReferenceId") == 0)
                {
					properties["ReferenceId"] = (Int32)value;
                }
				if (string.Compare(name, "ConfId") == 0)
                {
					properties["ConfId"] = (XDocument)value;
                }
				if (string.Compare(name, "AccountId") == 0)
                {
					properties["AccountId"] = (XDocument)value;
                }
			}
			get
			{
				// A stored value is returned as is, even null; parsing happens only for names that
				// are absent.
				if (properties.Contains(name))
                {
					return properties[name];
                }
                CodecLazyParser parser = LazyParser;
				if (parser.HasAttribute(name))
                {
					parser.Parse(name);
                }
				return properties[name];
			}
		}

		public override bool Contains(string name)
		{
			// True for names that are stored or still parseable; checking does not trigger a
			// parse.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
