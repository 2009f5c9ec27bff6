using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
	/// <summary>
	/// This message is request to change operational mode of ConfServer.
	/// </summary>
	[Serializable]
	internal sealed class RequestChangeOperationalModeData : RequestChangeOperationalMode, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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
		/// Initializes a new instance of the <see cref="RequestChangeOperationalModeData"/> class.
		/// </summary>
		public RequestChangeOperationalModeData() : base()
		{
			// The parser is handed this instance so that parsing a received attribute can fill the
			// properties table on demand.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestChangeOperationalModeData"/> class
		/// with all mandatory parameters.
		/// </summary>
		/// <param name="operationalMode">Mode to set for ConfServer</param>
		public RequestChangeOperationalModeData(int operationalMode) : this()
		{
			// Only OperationalMode is set here; ReferenceId stays absent until assigned or filled
			// in through UpdateReference.
			properties["OperationalMode"] = operationalMode;
		}

        /// <summary>
        /// static constructor
        /// </summary>
        static RequestChangeOperationalModeData()
        {
            // Each entry maps a property name to its wire attribute name, type and flags; a name
            // missing here cannot be described for encoding or lazy parsing.
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int),
                "IATRCFG_REQUESTID",
                "2",
                false,
                false,
                true,
                false);
            attrsInfo["OperationalMode"] = new AttributeInfo(typeof(int),
                "IATRCFG_OPERATIONALMODE",
                "23",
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
                // An absent attribute reads as the type's null default rather than throwing, so an
                // unset mode and the default value look the same to callers.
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
        /// <summary>
        /// Gets or sets the value of the 'OperationalMode' attribute.
        /// </summary>
        public override int OperationalMode
        {
            get
            {
                if (properties.Contains("OperationalMode"))
                {
                    return (int)properties["OperationalMode"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["OperationalMode"] = value;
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
            // Returns null rather than a default when no ReferenceId was stored, so callers can
            // tell an unassigned request from one whose ID equals the default.
            return properties.Contains("ReferenceId") ? (object)ReferenceId : null;
        }

        /// <summary>
        /// Updates the key with a real ID.
        /// </summary>
        /// <param name="reference"></param>
        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceId untouched; a non-int value throws
            // on the cast.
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
                // Stored values win over received data, so a value set locally is never
                // overwritten by a later lazy parse.
                if (properties.Contains(name))
                    return properties[name];

                if (lazyParser.HasAttribute(name))
                {
                    // Parsing is expected to place the decoded value into properties, which the
                    // next line then reads.
                    lazyParser.Parse(name);
                }

                // An attribute neither stored nor received yields null here, because an
                // IDictionary returns null for a missing key.
                return properties[name];
            }
            set
            {
                // Only known attribute names are stored; any other name is ignored without error,
                // and a value of the wrong type throws on the cast.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "OperationalMode") == 0)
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
            // True for received but not yet parsed attributes too, so Contains can be true while
            // Properties still lacks the key.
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
