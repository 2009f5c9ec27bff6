using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
    /// <summary>
    /// Request to clear all alarms of one application, keyed only by ControlObjectId. Same storage
    /// and lazy-decoding pattern as the single-alarm request.
    /// </summary>
    [System.Serializable]
	sealed class RequestDeactivateApplicationAlarmsData: RequestDeactivateApplicationAlarms, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
        protected RequestDeactivateApplicationAlarmsData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
	    }

        private static readonly Hashtable attrsInfo = new Hashtable();

        /// <summary>
        /// Volatile so the unlocked read in LazyParser sees a fully created parser.
        /// </summary>
        [NonSerialized] private volatile CodecLazyParser lazyParser;

        /// <summary>
        /// Returns the LazyParser of the current instance.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get
            {
                CodecLazyParser localLazyParser = lazyParser;

                if (localLazyParser != null)
                {
                    return localLazyParser;
                }

                // Lock only when no parser exists. The re-check inside prevents two threads from
                // creating two parsers.
                lock (this)
                {
                    if (lazyParser != null)
                        return lazyParser;

                    lazyParser = new CodecLazyParser(this);
                }

                return lazyParser;
            }
        }

        [System.Runtime.Serialization.OnSerializing]
        void OnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            // The parser is NonSerialized, so all pending fields must be decoded into properties
            // before serializing or they would be dropped.
            CodecLazyParser localLazyParser = lazyParser;

            if (localLazyParser != null)
            {
                localLazyParser.ParseAll();
            }
        }

        /// <summary>
        /// Returns true if the current instance has lazy actions to perform.
        /// </summary>
        bool ILazyParsingActionAvailabilitySupport.HasLazyActions
        {
            get
            {
                return lazyParser != null && lazyParser.HasActions;
            }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return SolutionControlServerEnumDescription.GetDescription(enumType, val);
        }

        public RequestDeactivateApplicationAlarmsData() { }

        public RequestDeactivateApplicationAlarmsData(int controlObjectId )
		    : this()
        {
            // Only ControlObjectId is set here. ReferenceId stays absent until UpdateReference or
            // the indexer assigns it.
            properties["ControlObjectId"] = controlObjectId;
        }


		static RequestDeactivateApplicationAlarmsData()
		{
            AttributeInfo inf;
            
            // Each field is registered under its numeric tag and under its name, and the ninth
            // argument is true only on the tag-keyed entry.
            inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = inf;
			inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = inf;

            inf = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
            attrsInfo["2"] = inf;
            inf = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
            attrsInfo["ControlObjectId"] = inf;		
		}

        public override int ReferenceId
        {
            get
            {
                // A missing key reads as null, which would throw if unboxed.
                object v = this["ReferenceId"];
                if (v != null)
                    return (int)v;
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                 properties["ReferenceId"] = value;
            }
        }

        public override int ControlObjectId
        {
            get
            {
                object v = this["ControlObjectId"];
                if (v != null)
                    return (int)v;
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                 properties["ControlObjectId"] = value;
            }
        }

		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                return base.Endpoint;
            }
            set
            {
                end_point = value;
            }
        }

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		private readonly IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable(7);
		[NonSerialized] private ArrayList packagers;
		/// <summary>
		/// Gets collection of custom packagers.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		/// <summary>
		/// Retrieves reference.
		/// </summary>
		/// <returns>current reference object or 
		///			 null if reference is not set.
		///</returns>
		public object RetrieveReference()
		{
		    // An absent reference gives null, not 0, so callers can tell it is unset.
		    if(!Contains("ReferenceId")) 
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// Assigns reference to current object.
		/// </summary>
		/// <remarks>
		/// If the object is cancellable you may want to do some preparations here (like assign reqId).
		/// </remarks>
		public void UpdateReference(object reference)
		{
			if(reference == null) 
				return;
			ReferenceId = (int)reference;
		}

        /// <summary>
        /// Gets the System.Object with the specified key.
        /// </summary>
        /// <param name="name">A key which value to get.</param>
        /// <returns>Retirieved value.</returns>
        public override object this[string name]
        {
            get
            {
                // Read the field once so a concurrent assignment cannot change it between the null
                // test and Parse.
                CodecLazyParser localLazyParser = lazyParser;
				if (localLazyParser != null)
				{
					localLazyParser.Parse(name);
				}
                return properties[name];
            }
            set
            {
				// Unknown names are ignored. Known names require a boxed int or the cast throws.
				if(string.Compare(name, "ReferenceId") == 0)
					properties[name] = (int)value;
				else if(string.Compare(name, "ControlObjectId") == 0)
					properties[name] = (int)value;
			}
        }

		/// <summary>
		/// Determines whether a field is present in message.
		/// </summary>
		/// <param name="name">A field name which presence should be checked, case-sensitive.</param>
		/// <returns>true if field presents in message, otherwise false.</returns>
		public override bool Contains(string name)
		{
			CodecLazyParser localLazyParser = lazyParser;
            // A field still pending in the parser counts as present without being decoded.
            return properties.Contains(name) || ((localLazyParser != null) && localLazyParser.HasAttribute(name));
		}

		/// <summary>
		/// Getting HEX dump for message
		/// </summary>
		/// <param name="hide">hide sensitive data if true.</param>
		/// <returns>message dump with hex view for binary data.</returns>
		/// <param name="truncate">truncate message content if true.</param>
		/// <returns>message dump with hex view for binary data.</returns>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
