/*
 * Keeps the attributes of one request, here a reference id and an XDocument application id, in a
 * per-instance dictionary. A static table shared by all instances describes each attribute.
 * ApplicationId is decoded on demand by the lazy parser the first time it is read, and the same
 * happens for any name read through the indexer. Unset attributes read back as NullValues
 * defaults. The custom packager list supplies an XDocumentCodecV6 instance, matching the codec
 * named for ApplicationId.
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
	internal sealed class RequestReadAccountData: RequestReadAccount, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        #region Data Operation
        /// <summary>
        /// Shared by every instance and filled once by the static constructor.
        /// </summary>
        private static readonly Hashtable attrsInfo;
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

		public RequestReadAccountData()
		{
			// Binds the parser to this instance; the other constructor chains here before storing
			// ApplicationId.
			lazyParser = new CodecLazyParser(this);
		}

		public RequestReadAccountData(
            XDocument applicationId)
            : this()
		{
			properties["ApplicationId"] = applicationId;
		}

		static RequestReadAccountData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			// The CodecAttributeInfo entry names XDocumentCodecV6 for this XDocument attribute;
			// the string tag and flags are used as given.
			attrsInfo["ApplicationId"] = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_APPID", "18", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				// No lazy parsing for ReferenceId; an unstored id returns the unboxed NullValues
				// default for int.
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

		public override XDocument ApplicationId
		{
			get
			{
				// Parses only when the parser has the attribute and the dictionary lacks it, so a
				// caller-assigned document is never overwritten.
				if( lazyParser.HasAttribute("ApplicationId") && (!properties.Contains("ApplicationId")) )
				{
					lazyParser.Parse("ApplicationId");
				}
				// If parsing stored nothing, the NullValues default for XDocument is returned.
				if ( properties.Contains("ApplicationId") )
				{
                    return (XDocument)properties["ApplicationId"];
				}
				return (XDocument)NullValues.GetDefault(typeof(XDocument));
			}
			set
			{
				properties["ApplicationId"] = value;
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
            // Reads go through the base Endpoint property, but writes go straight to the end_point
            // field.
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
					// Built on first access with one XDocumentCodecV6 and reused afterwards, so
					// later additions persist on this instance.
					packagers = new System.Collections.ArrayList();
					packagers.Add(new XDocumentCodecV6());

		        }
		        return packagers;
            }
        }

        public object RetrieveReference()
        {
            // Returns null instead of a default when no id has been stored.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // Null is ignored; any other value must be a boxed int or the cast throws.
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
                // Parsing is attempted only for names the parser knows; an unknown or undecodable
                // name yields null from HybridDictionary.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Names other than ReferenceId and ApplicationId are ignored without error; a
                // wrongly typed value throws at the cast.
                if (0 == String.Compare(name, "ReferenceId"))
                {
                    properties[name] = (int)value;
                    return;
                }
                if (0 == String.Compare(name, "ApplicationId"))
                {
                    properties[name] = (XDocument)value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
            // True for attributes still waiting in the parser, without decoding them.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion //Data Operation
}
}
