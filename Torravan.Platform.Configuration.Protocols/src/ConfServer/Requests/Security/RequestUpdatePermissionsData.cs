/*
 * Keeps a request's reference id, an XDocument permission list and an integer recursion value in a
 * per-instance dictionary. The attributes are described by a static table shared by all instances.
 * Of the typed getters, only ConfPermissions decodes lazily through the parser when the value is
 * known to it but not stored, and the indexer does the same for any name. ReferenceId and
 * Recursion read only what is already stored, falling back to NullValues defaults. Two
 * constructors exist: one sets both permissions and recursion, the other only permissions.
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
	internal sealed class RequestUpdatePermissionsData: RequestUpdatePermissions, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        #region Data Operation
        /// <summary>
        /// Static and shared; its three keys must match the names used by the properties and the
        /// indexer.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Only set or decoded attributes appear here, so a missing key means unset or still
        /// encoded.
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

		public RequestUpdatePermissionsData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		public RequestUpdatePermissionsData(
            XDocument confPermissions,
            Int32 recursion)
            : this()
		{
			// Both values are stored after this() has created the parser; ReferenceId stays unset.
			properties["ConfPermissions"] = confPermissions;
			properties["Recursion"] = recursion;
		}

		static RequestUpdatePermissionsData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			// ConfPermissions is the only entry with a codec, XDocumentCodecV6; Recursion and
			// ReferenceId use plain int attribute info.
			attrsInfo["ConfPermissions"] = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_ACL", "24", false, false, true, false);
			attrsInfo["Recursion"] = new AttributeInfo(typeof(int), "IATRCFG_ISRECURSIVE", "20", false, false, true, false);
		}

		public RequestUpdatePermissionsData(
            XDocument confPermissions)
            : this()
		{
			// Recursion is left absent here, so its getter returns the NullValues default for int
			// until set.
			properties["ConfPermissions"] = confPermissions;
		}

		public override int ReferenceId
		{
			get
			{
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

		public override XDocument ConfPermissions
		{
			get
			{
				// Decodes only if the parser has the attribute and no value is stored, so an
				// assigned document is kept.
				if( lazyParser.HasAttribute("ConfPermissions") && (!properties.Contains("ConfPermissions")) )
				{
					lazyParser.Parse("ConfPermissions");
				}
				// Checked after the parse attempt; when decoding stored nothing, the XDocument
				// default is returned.
				if ( properties.Contains("ConfPermissions") )
				{
                    return (XDocument)properties["ConfPermissions"];
				}
				return (XDocument)NullValues.GetDefault(typeof(XDocument));
			}
			set
			{
				properties["ConfPermissions"] = value;
			}
		}

		public override int Recursion
		{
			get
			{
				// No lazy parsing: a Recursion value still held by the parser is not seen here,
				// though the indexer would decode it.
				if ( properties.Contains("Recursion") )
				{
                    return (int)properties["Recursion"];
				}
				return (int) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["Recursion"] = value;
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
            // Writes bypass the base Endpoint property and set end_point directly, while reads use
            // the property.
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
					// Built on first access with one XDocumentCodecV6 and reused for the life of
					// the instance.
					packagers = new System.Collections.ArrayList();
					packagers.Add(new XDocumentCodecV6());

		        }
		        return packagers;
            }
        }

        public object RetrieveReference()
        {
            // Yields null for an unstored id, unlike ReferenceId, which yields a default.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // Null input is ignored; the value must otherwise be a boxed int.
            if (reference == null) return;
            ReferenceId = ((int)reference);
        }

        public override object this[string name]
        {
            get
            {
                if ( properties.Contains(name) )
                {
                    return properties[name];
                }
                // Decoding is attempted only for names the parser knows; if the name is still
                // absent afterward, the lookup returns null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Accepts only the three known names, casting each to its declared type. Any other
                // name is silently ignored, and a null for an int attribute fails when unboxed.
                if (0 == String.Compare(name, "ReferenceId"))
                {
                    properties[name] = (int)value;
                    return;
                }
                if (0 == String.Compare(name, "ConfPermissions"))
                {
                    properties[name] = (XDocument)value;
                    return;
                }
                if (0 == String.Compare(name, "Recursion"))
                {
                    properties[name] = (int)value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
            // Reports pending encoded attributes as present without decoding them.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated to ToStringHelper, which receives this instance and both
            // flags unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion //Data Operation
}
}
