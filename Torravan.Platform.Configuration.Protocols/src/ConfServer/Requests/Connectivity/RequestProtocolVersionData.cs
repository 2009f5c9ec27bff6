/*
 * Holds the fields of a protocol-version request in a dictionary keyed by name, and reads and
 * writes ReferenceId, ClientName, SecureLibrary and ProtocolVersion through typed overrides or the
 * string indexer. A static table maps each field name to its AttributeInfo. A CodecLazyParser
 * created for each instance lets the indexer and Contains also reach fields that are not yet
 * stored. Outside code sets the endpoint, protocol description and protocol id through the
 * implemented interfaces, which write straight into base-class fields.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
	[Serializable]
	sealed class RequestProtocolVersionData : RequestProtocolVersion,IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Resolves enum values to text through the shared ConfServerEnumDescription lookup, with
		/// the enum type and the raw integer passed through unchanged.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public CodecLazyParser LazyParser => lazyParser;
        private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Backing store for every field value, keyed by the same names as attrsInfo; a key exists
		/// only after a value has been stored under it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestProtocolVersionData()
		{
			// Passes this instance to the parser; the other constructor chains here first, so
			// lazyParser is set before any field is stored.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores the three arguments directly; ReferenceId stays absent, so RetrieveReference
		/// returns null until an id is assigned.
		/// </summary>
		public RequestProtocolVersionData(String clientName, Int32 secureLibrary, String protocolVersion) : this()
		{
			properties["ClientName"] = clientName;
			properties["SecureLibrary"] = secureLibrary;
			properties["ProtocolVersion"] = protocolVersion;
		}

		/// <summary>
		/// Shared by every instance and filled once by the static constructor; each entry pairs a
		/// field name with its .NET type, a protocol attribute name, a number string and four
		/// flags.
		/// </summary>
		static private readonly Hashtable attrsInfo;

		static RequestProtocolVersionData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"]           = new AttributeInfo(typeof(Int32),             "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ClientName"]            = new AttributeInfo(typeof(String),            "SATRCFG_APPNAME", "5", false, false, true, false);
			attrsInfo["SecureLibrary"]         = new AttributeInfo(typeof(Int32),             "IATRCFG_SECURELIBRARY", "65", false, false, true, false);
			attrsInfo["ProtocolVersion"]       = new AttributeInfo(typeof(String),            "SATRCFG_PROTOCOLEX", "41", false, false, true, false);
		}

		public override Int32 ReferenceId
		{
			set { properties["ReferenceId"] = value; }
			// A missing key yields NullValues' default for Int32 instead of throwing; these typed
			// getters read only the dictionary and never call the lazy parser.
			get { return properties.Contains("ReferenceId") ? (Int32)properties["ReferenceId"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
		}
		public override String ClientName
		{
			set { properties["ClientName"] = value; }
			get { return properties.Contains("ClientName") ? (String)properties["ClientName"] : (String)NullValues.GetDefault(typeof(String)); }
		}
		public override Int32 SecureLibrary
		{
			set { properties["SecureLibrary"] = value; }
			get { return properties.Contains("SecureLibrary") ? (Int32)properties["SecureLibrary"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
		}
		public override String ProtocolVersion
		{
			set { properties["ProtocolVersion"] = value; }
			get { return properties.Contains("ProtocolVersion") ? (String)properties["ProtocolVersion"] : (String)NullValues.GetDefault(typeof(String)); }
		}

		public IDictionary Properties => properties;
        public IDictionary AttrsInfo => attrsInfo;


        Endpoint IEndpointSupport.Endpoint
		{
			set { end_point = value; }
			// The getter reads the base Endpoint property, while the setter writes the base field
			// end_point directly.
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
		/// Created on first read and then reused; this request adds no codecs, so the list starts
		/// empty.
		/// </summary>
		public IList CustomPackagers => packagers ?? (packagers = new ArrayList());

        public object RetrieveReference()
		{
			// Returns null rather than a default number when no ReferenceId is stored, so callers
			// can tell an unset id from a stored one.
			return !properties.Contains("ReferenceId") ? null : ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves any stored ReferenceId untouched; a non-Int32 object throws
			// on the cast.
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
				// Each name is checked with a case-sensitive string.Compare; an unknown name is
				// dropped without error, and a null value for an Int32 field throws when unboxed.
				if (string.Compare(name, "ReferenceId") == 0)
                {
					properties["ReferenceId"] = (Int32)value;
                }
				if (string.Compare(name, "ClientName") == 0)
                {
					properties["ClientName"] = (String)value;
                }
				if (string.Compare(name, "SecureLibrary") == 0)
                {
					properties["SecureLibrary"] = (Int32)value;
                }
				if (string.Compare(name, "ProtocolVersion") == 0)
                {
					properties["ProtocolVersion"] = (String)value;
                }
			}
			get
			{
				// Stored values are returned first; otherwise the parser parses just this name,
				// and a name it does not know falls through to a dictionary lookup that returns
				// null.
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
			// Reports a field as present if it is stored or known to the parser, without parsing
			// it.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// hide and truncate are passed unchanged to the shared formatter.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
