/*
 * Holds the attributes of an account-update request in a per-instance dictionary, alongside a
 * shared static table that gives each attribute's wire name, id and type. Values passed to the
 * constructors, the typed setters or the string indexer go straight into the dictionary.
 * Attributes received from the wire stay with the lazy parser until a getter or the indexer asks
 * for them; after Parse, the getters read the decoded value from the dictionary. Once an entry
 * exists it takes priority over the raw attribute. RetrieveReference and UpdateReference expose
 * ReferenceId for request matching, and CustomPackagers supplies the codec instances.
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
	/// <summary>
	/// Request to change an application's account. ApplicationId and AccountId are both XDocuments
	/// encoded with XDocumentCodecV6.
	/// </summary>
	[Serializable]
	internal sealed class RequestUpdateAccountData: RequestUpdateAccount, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        #region Data Operation
        /// <summary>
        /// Filled once by the static constructor and shared by every instance; AttrsInfo returns
        /// this same table rather than a copy.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Holds values set locally or already decoded; looking up a missing key yields null rather
        /// than throwing, which the indexer getter relies on.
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

		public RequestUpdateAccountData()
		{
			// Passing this lets the parser put decoded values into this message; the two-argument
			// constructor chains here so lazyParser exists before any value is stored.
			lazyParser = new CodecLazyParser(this);
		}

		public RequestUpdateAccountData(
            XDocument applicationId,
            XDocument accountId)
            : this()
		{
			// Null arguments are stored as explicit entries, so Contains reports true for both
			// names even when their values are null.
			properties["ApplicationId"] = applicationId;
			properties["AccountId"] = accountId;
		}

		static RequestUpdateAccountData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ApplicationId"] = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_APPID", "18", false, false, true, false);
			// AccountId has its own id, 19, next to ApplicationId's 18; both are decoded lazily.
			attrsInfo["AccountId"] = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_ACCOUNTID", "19", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				if ( properties.Contains("ReferenceId") )
				{
                    return (int)properties["ReferenceId"];
				}
				// An unset ReferenceId reads the same as one set to this default;
				// RetrieveReference checks properties directly to tell the two apart.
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
				// Parse runs only when nothing is stored, so a locally assigned ApplicationId wins
				// over the received one, and later reads skip the parser.
				if( lazyParser.HasAttribute("ApplicationId") && (!properties.Contains("ApplicationId")) )
				{
					lazyParser.Parse("ApplicationId");
				}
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

		public override XDocument AccountId
		{
			get
			{
				// Each XDocument attribute is parsed on its own, so reading AccountId does not
				// decode ApplicationId.
				if( lazyParser.HasAttribute("AccountId") && (!properties.Contains("AccountId")) )
				{
					lazyParser.Parse("AccountId");
				}
				if ( properties.Contains("AccountId") )
				{
                    return (XDocument)properties["AccountId"];
				}
				return (XDocument)NullValues.GetDefault(typeof(XDocument));
			}
			set
			{
				properties["AccountId"] = value;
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
        /// <summary>
        /// Built on first access and then reused, so every caller gets the same list instance.
        /// </summary>
        public System.Collections.IList CustomPackagers
        {
            get
            {
                if ( packagers == null )
		        {
					packagers = new System.Collections.ArrayList();
					// One codec instance is added for each codec-based attribute, ApplicationId
					// and AccountId, so the list has two entries.
					packagers.Add(new XDocumentCodecV6());
					packagers.Add(new XDocumentCodecV6());

		        }
		        return packagers;
            }
        }

        public object RetrieveReference()
        {
            // Returns null, not the int default, when no ReferenceId was stored, so a message
            // without one is reported as having none.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceId untouched.
            if (reference == null) return;
            // Throws InvalidCastException unless the reference is a boxed int.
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
                // Example: on a received message with nothing stored, this["AccountId"] triggers
                // Parse("AccountId"), and the lookup below then returns the decoded XDocument; a
                // name known to neither the dictionary nor the parser returns null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Names other than the three declared ones fall through every branch and are ignored
            // without error.
            set
            {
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
                // Property names are matched with an ordinal, case-sensitive compare; a name
                // differing only in case is dropped.
                if (0 == String.Compare(name, "AccountId"))
                {
                    properties[name] = (XDocument)value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
            // Also counts attributes not yet decoded, so checking whether one exists never
            // triggers a parse.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is handed to a shared helper that receives this message along with both
            // flags.
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion //Data Operation
}
}
