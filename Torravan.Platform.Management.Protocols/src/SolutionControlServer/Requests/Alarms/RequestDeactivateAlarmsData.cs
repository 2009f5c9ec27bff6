using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
    /// <summary>
    /// Request to clear all alarms. Its only field is ReferenceId.
    /// </summary>
    [System.Serializable]
	sealed class RequestDeactivateAlarmsData: RequestDeactivateAlarms, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
        protected RequestDeactivateAlarmsData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
	    }

        private static readonly Hashtable attrsInfo = new Hashtable();

        /// <summary>
        /// Excluded from serialization and volatile for the lock-free fast path of LazyParser.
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

                // Slow path: take the lock and re-check so only one parser is ever assigned.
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
            // Force a full decode so pending fields reach properties before they are serialized.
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

        public RequestDeactivateAlarmsData() { }

		static RequestDeactivateAlarmsData()
		{
            AttributeInfo inf;
            
            // The reference field is registered under tag "0" (ninth argument true) and under its
            // name (false).
            inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = inf;
			inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = inf;		
		}

        public override int ReferenceId
        {
            get
            {
                // Guarded, because unboxing the null from a missing key would throw.
                if(properties.Contains("ReferenceId"))
                    return (int)properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                 properties["ReferenceId"] = value;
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
		    // Returns null, not 0, while no reference is set.
		    if(!properties.Contains("ReferenceId")) 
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
			// A null reference is ignored.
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
                CodecLazyParser localLazyParser = lazyParser;
				if (localLazyParser != null)
				{
					// Decode the requested field before it is read.
					localLazyParser.Parse(name);
				}
                return properties[name];
            }
            set
            {
				// Only ReferenceId is stored, as int. Any other name is ignored.
				if(string.Compare(name, "ReferenceId") == 0)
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
            // Counts fields still pending in the parser as present.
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
