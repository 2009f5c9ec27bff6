/*
 * Stores the attributes of one request in a per-instance dictionary keyed by attribute name. A
 * static table, shared by all instances, describes each attribute's type, protocol name and codec.
 * Typed properties and the string indexer both read and write that dictionary. Filter and the
 * indexer first ask the lazy parser to decode a value it knows but the dictionary lacks. Missing
 * attributes read back as the NullValues default instead of throwing. The remaining members pass
 * endpoint, protocol, reference and packager data to the shared protocol infrastructure.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
	[Serializable]
	internal sealed class RequestGetBriefInfoData: RequestGetBriefInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        #region Data Operation
        /// <summary>
        /// Filled once in the static constructor; its keys must match the names used by the
        /// properties and the indexer.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Holds only attributes that were set or already decoded; a missing key is what sends
        /// getters to defaults and the indexer to the lazy parser.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private readonly CodecLazyParser lazyParser;

        /// <summary>
        /// Lazy parser
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        /// Returns string with value description.
        /// </summary>
        /// <param name="enumType">Attribute type</param>
        /// <param name="val">Attribute value</param>
        /// <returns>Corresponding value description</returns>
        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

		public RequestGetBriefInfoData()
		{
			// Every other constructor chains here, so the parser exists before any property is
			// stored or read.
			lazyParser = new CodecLazyParser(this);
		}

		public RequestGetBriefInfoData(
            Int32 objectType,
            KeyValueCollection filter)
            : this()
		{
			// ReferenceId is not set here; it stays absent until assigned directly or through
			// UpdateReference.
			properties["ObjectType"] = objectType;
			properties["Filter"] = filter;
		}

		static RequestGetBriefInfoData()
		{
			attrsInfo = new Hashtable();
			// Each entry gives the CLR type, the protocol attribute name, a numeric tag held as a
			// string and four flags; only Filter names a codec, KeyValueCodec.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ObjectType"] = new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10", false, false, true, false);
			attrsInfo["Filter"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "BATRCFG_FILTER", "15", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				// Unlike Filter, this getter never consults the lazy parser, so it sees only
				// values already stored.
				if ( properties.Contains("ReferenceId") )
				{
                    return (int)properties["ReferenceId"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

		public override int ObjectType
		{
			get
			{
				if ( properties.Contains("ObjectType") )
				{
                    return (int)properties["ObjectType"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ObjectType"] = value;
			}
		}

		public override KeyValueCollection Filter
		{
			get
			{
				// Decodes only when the parser has Filter and nothing is stored yet, so a value
				// set by the caller is never replaced by parsing.
				if( lazyParser.HasAttribute("Filter") && (!properties.Contains("Filter")) )
				{
					lazyParser.Parse("Filter");
				}
				// Checked again after parsing; if decoding stored nothing, the NullValues default
				// is returned.
				if ( properties.Contains("Filter") )
				{
                    return (KeyValueCollection)properties["Filter"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Filter"] = value;
			}
		}

		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(Int32 prot_id)
        {
            protId = prot_id;
        }

        private System.Collections.IList packagers = null;
        public System.Collections.IList CustomPackagers
        {
            get
            {
                // Created on first access and then reused; for this request the list starts empty.
                if ( packagers == null )
		        {
					packagers = new System.Collections.ArrayList();

		        }
		        return packagers;
            }
        }

        public object RetrieveReference()
        {
            // Returns null rather than a default when no id is stored, so callers can tell an
            // unset id from a stored one.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            if (reference == null) return;
            ReferenceId = ((int)reference);
        }

        public override object this[string name]
        {
            get
            {
                // A stored value wins; otherwise the parser may decode the name, and if it is
                // still absent HybridDictionary returns null.
                if ( properties.Contains(name) )
                {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Only the three known names are stored, each cast to its declared type. An
                // unknown name is silently ignored, and a wrongly typed value or a null for an int
                // throws. String.Compare is case-sensitive here.
                if (0 == String.Compare(name, "ReferenceId"))
                {
                    properties[name] = (int)value;
                    return;
                }
                if (0 == String.Compare(name, "ObjectType"))
                {
                    properties[name] = (int)value;
                    return;
                }
                if (0 == String.Compare(name, "Filter"))
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
            // Counts an attribute that is still encoded in the parser as present without parsing
            // it.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion //Data Operation
}
}
