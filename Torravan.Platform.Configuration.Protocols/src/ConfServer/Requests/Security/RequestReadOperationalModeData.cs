using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
	/// <summary>
	/// This message is a request to receive operational mode of ConfServer.
	/// </summary>
	[Serializable]
	internal sealed class RequestReadOperationalModeData : RequestReadOperationalMode, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The static constructor replaces this table before any instance exists, so this
		/// initializer never supplies the attribute map seen at run time.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// LazyParser
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		/// <summary>
		/// Gets the description specified for the enum.
		/// </summary>
		/// <param name="enumType">The enum type to gets description for it.</param>
		/// <param name="val">Value to find the description for.</param>
		/// <returns>
		/// The description, defined for the value(s).
		/// </returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Properties
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestReadOperationalModeData"/> class.
		/// </summary>
		public RequestReadOperationalModeData() : base()
		{
			// The parser is handed this instance so that parsing a received attribute can fill the
			// properties table on demand.
			lazyParser = new CodecLazyParser(this);
		}

        /// <summary>
        /// static constructor
        /// </summary>
        static RequestReadOperationalModeData()
        {
            // This request carries only ReferenceId; it needs no other attribute to ask for the
            // mode.
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),
                "IATRCFG_REQUESTID",
                "2",
                false,
                false,
                true,
                false);
        }

        /// <summary>
        /// Gets or sets the value of the 'ReferenceId' attribute.
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                // An absent ReferenceId reads as the int null default rather than throwing.
                if (properties.Contains("ReferenceId"))
                {
                    return (int)properties["ReferenceId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceId"] = value;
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
            get { return base.Endpoint; }
            // The setter writes the base field directly, while the getter reads it through the
            // base property.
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
        private ArrayList packagers;
        public IList CustomPackagers
        {
            get
            {
                // Created on first use, so messages without custom packagers never allocate the
                // list.
                if (packagers == null) packagers = new ArrayList();
                return packagers;
            }
        }
  
        /// <summary>
        /// Retrieves the key for internal use
        /// </summary>
        /// <returns></returns>
        public object RetrieveReference()
        {
            // Null, not a default, signals that no ReferenceId has been assigned yet.
            return properties.Contains("ReferenceId") ? (object)ReferenceId : null;
        }

        /// <summary>
        /// Updates the key with a real ID.
        /// </summary>
        /// <param name="reference"></param>
        public void UpdateReference(object reference)
        {
            // A null reference leaves the current ReferenceId unchanged.
            if (reference == null) return;
            ReferenceId = (int)reference;
        }
        /// <summary>
        /// Sets the value of the corresponding attribute.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Stored values take precedence, so a received value is parsed at most once into
                // properties.
                if (properties.Contains(name))
                    return properties[name];

                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // Returns null when the attribute is neither stored nor present in received data.
                return properties[name];
            }
            set
            {
                // Any name other than ReferenceId is ignored by the setter.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
            }

        }
        /// <summary>
        /// Determines whether message contains the specified attribute.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>
        /// <c>true</c> if the message contains the specified attribute; otherwise, <c>false</c>.
        /// </returns>
        public override bool Contains(string name)
        {
            // Counts received but unparsed attributes as present.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
	}
}
