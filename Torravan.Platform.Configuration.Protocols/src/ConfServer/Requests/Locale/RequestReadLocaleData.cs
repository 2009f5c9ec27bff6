/*
 * Carries a read-locale request, keeping a LocaleId and a ReferenceId in a HybridDictionary keyed
 * by field name and described by a static AttributeInfo table. The typed properties read only
 * stored values. The string indexer and Contains also consult a CodecLazyParser created for each
 * instance, and the indexer parses a field the first time it is accessed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Locale
{
	[Serializable]
    sealed class RequestReadLocaleData : RequestReadLocale,IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public CodecLazyParser LazyParser => lazyParser;
        private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// When filled through this class's own members, it holds at most the keys ReferenceId and
		/// LocaleId.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestReadLocaleData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to the parameterless constructor so the parser exists before LocaleId is stored;
		/// ReferenceId is left unset.
		/// </summary>
		public RequestReadLocaleData(Int32 localeId) : this()
		{
			properties["LocaleId"] = localeId;
		}

		static private readonly Hashtable attrsInfo;

		static RequestReadLocaleData()
		{
			attrsInfo = new Hashtable();
			// Keys must match the strings used in properties, because both tables are indexed by
			// the same field name.
			attrsInfo["ReferenceId"]           = new AttributeInfo(typeof(Int32),             "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["LocaleId"]              = new AttributeInfo(typeof(Int32),             "IATRCFG_LCID", "31", false, false, true, false);
		}

		public override Int32 ReferenceId
		{
			set { properties["ReferenceId"] = value; }
			get { return properties.Contains("ReferenceId") ? (Int32)properties["ReferenceId"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
		}
		public override Int32 LocaleId
		{
			set { properties["LocaleId"] = value; }
			// A locale that was never set reads back as NullValues' Int32 default, not as an
			// error.
			get { return properties.Contains("LocaleId") ? (Int32)properties["LocaleId"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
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

		public IList CustomPackagers => packagers ?? (packagers = new ArrayList());

        public object RetrieveReference()
		{
			// Boxes the stored id, or returns null when none is stored.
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
				// These are separate ifs, not else-if, but at most one can match because the names
				// differ; any other name is ignored.
				if (string.Compare(name, "ReferenceId") == 0)
                {
					properties["ReferenceId"] = (Int32)value;
                }
				if (string.Compare(name, "LocaleId") == 0)
                {
					properties["LocaleId"] = (Int32)value;
                }
			}
			get
			{
				// For a name that is neither stored nor known to the parser, the HybridDictionary
				// lookup below returns null.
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
			// Goes through the LazyParser property rather than the field; both return the same
			// parser.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
