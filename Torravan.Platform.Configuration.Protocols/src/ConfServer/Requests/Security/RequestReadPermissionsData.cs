/*
 * Holds a request's reference id and an XDocument configuration id in a per-instance dictionary,
 * described by a static attribute table shared across instances. Reading ConfId, or any name
 * through the indexer, triggers the lazy parser once when the value is known to it but not yet
 * stored. After that, later reads use the stored value. Absent attributes fall back to NullValues
 * defaults. The lazily built packager list carries an XDocumentCodecV6, the codec also named for
 * ConfId.
 */
using System;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
	[Serializable]
	internal sealed class RequestReadPermissionsData: RequestReadPermissions, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        #region Data Operation
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Its keys are exactly the property names in attrsInfo; anything absent is treated as
        /// unset or still encoded.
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

		public RequestReadPermissionsData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		public RequestReadPermissionsData(
            XDocument confId)
            : this()
		{
			// Chained to this(), so the parser exists before ConfId is stored; ReferenceId remains
			// unset.
			properties["ConfId"] = confId;
		}

		static RequestReadPermissionsData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			// Names XDocumentCodecV6 as the codec for ConfId, paired with the protocol name and
			// tag shown.
			attrsInfo["ConfId"] = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_ID", "17", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				// Reads only the dictionary; the lazy parser is not consulted for ReferenceId.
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

		public override XDocument ConfId
		{
			get
			{
				// The second condition keeps an assigned or already decoded ConfId from being
				// parsed again.
				if( lazyParser.HasAttribute("ConfId") && (!properties.Contains("ConfId")) )
				{
					lazyParser.Parse("ConfId");
				}
				// Rechecked after the parse, since decoding may still leave the key absent; the
				// XDocument default is then returned.
				if ( properties.Contains("ConfId") )
				{
                    return (XDocument)properties["ConfId"];
				}
				return (XDocument)NullValues.GetDefault(typeof(XDocument));
			}
			set
			{
				properties["ConfId"] = value;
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
            // Asymmetric on purpose of the code shown: get uses the base property, set writes the
            // end_point field directly.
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
                if ( packagers == null )
		        {
					// Created once per instance on first use, holding a single XDocumentCodecV6.
					packagers = new System.Collections.ArrayList();
					packagers.Add(new XDocumentCodecV6());

		        }
		        return packagers;
            }
        }

        public object RetrieveReference()
        {
            // Null here means no id was ever stored, which differs from ReferenceId returning a
            // default.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null argument leaves ReferenceId unchanged; a non-int argument throws at the cast.
            if (reference == null) return;
            ReferenceId = ((int)reference);
        }

        public override object this[string name]
        {
            get
            {
                // Stored values are returned first; otherwise decoding is tried, and the final
                // lookup gives null for names still absent.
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
                // Only ReferenceId and ConfId are accepted; other names are dropped silently, and
                // a mismatched type throws InvalidCastException.
                if (0 == String.Compare(name, "ReferenceId"))
                {
                    properties[name] = (int)value;
                    return;
                }
                if (0 == String.Compare(name, "ConfId"))
                {
                    properties[name] = (XDocument)value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
            // Does not parse; it only reports whether a value is stored or still pending in the
            // parser.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion //Data Operation
}
}
