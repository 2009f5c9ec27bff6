using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
    /// <summary>
    /// Request to clear alarms of one application, keyed by ControlObjectId and AlarmConditionId.
    /// Fields live in an ordered property table and are described once per type in attrsInfo.
    /// </summary>
    [System.Serializable]
	sealed class RequestDeactivateApplicationAlarmData: RequestDeactivateApplicationAlarm, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
        /// <summary>
        /// Serialization constructor. The lazy parser and packagers are NonSerialized, so after
        /// deserializing both start as null.
        /// </summary>
        protected RequestDeactivateApplicationAlarmData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
	    }

        /// <summary>
        /// Shared by all instances and filled only by the static constructor. Each field is entered
        /// twice, under its numeric tag and under its property name, so decoders can look it up
        /// either way.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();

        /// <summary>
        /// Volatile so the unlocked read in LazyParser sees a parser that another thread has fully
        /// published.
        /// </summary>
        [NonSerialized] private volatile CodecLazyParser lazyParser;

        /// <summary>
        /// Returns the LazyParser of the current instance.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get
            {
                // Double-checked creation. The fast path reads the field once without locking, and
                // the lock is taken only while no parser exists yet.
                CodecLazyParser localLazyParser = lazyParser;

                if (localLazyParser != null)
                {
                    return localLazyParser;
                }

                lock (this)
                {
                    // Re-check under the lock so two racing threads cannot each create a parser.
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
            // The parser is not serialized, so every pending field is decoded into properties
            // first. Without this, fields not yet read would be lost from the serialized copy.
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
                // False until a parser exists. A message built in code and never decoded has no
                // lazy actions.
                return lazyParser != null && lazyParser.HasActions;
            }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return SolutionControlServerEnumDescription.GetDescription(enumType, val);
        }

        public RequestDeactivateApplicationAlarmData() { }

        public RequestDeactivateApplicationAlarmData(int controlObjectId, int alarmConditionId)
		    : this()
        {
            // Only supplied fields are stored. Absent keys make the getters return the int default
            // instead of throwing.
            properties["ControlObjectId"] = controlObjectId;
            properties["AlarmConditionId"] = alarmConditionId;
        }


		static RequestDeactivateApplicationAlarmData()
		{
            AttributeInfo inf;
            
            // The two entries for each field differ only in the ninth argument: true on the
            // tag-keyed entry, false on the name-keyed one.
            inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = inf;
			inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = inf;

            inf = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
            attrsInfo["2"] = inf;
            inf = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
            attrsInfo["ControlObjectId"] = inf;

            inf = new AttributeInfo(typeof(int), "attr_alarm_cond_dbid", "4", false, false, true, false, "AlarmConditionId", true, false, false);
            attrsInfo["4"] = inf;
            inf = new AttributeInfo(typeof(int), "attr_alarm_cond_dbid", "4", false, false, true, false, "AlarmConditionId", false, false, false);
            attrsInfo["AlarmConditionId"] = inf;		
		}

        public override int ReferenceId
        {
            get
            {
                // Guard before unboxing, because a missing key yields null and casting null to int
                // would throw.
                if(properties.Contains("ReferenceId"))
                    return (int)properties["ReferenceId"];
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
                if(properties.Contains("ControlObjectId"))
                    return (int)properties["ControlObjectId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                 properties["ControlObjectId"] = value;
            }
        }

        public override int AlarmConditionId
        {
            get
            {
                if(properties.Contains("AlarmConditionId"))
                    return (int)properties["AlarmConditionId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                 properties["AlarmConditionId"] = value;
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
                // Writes the base field directly, while the getter goes through base.Endpoint.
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

		/// <summary>
		/// Ordered so fields keep their insertion order when enumerated or dumped.
		/// </summary>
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
		    // Returns null rather than 0 so an unset reference can be told apart from a reference
		    // of 0.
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
			// A null reference leaves any existing ReferenceId unchanged.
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
					// Decode this field on demand before reading. Without the parse, a value still
					// held by the parser would read as null.
					localLazyParser.Parse(name);
				}
                return properties[name];
            }
            set
            {
				// Only known field names are stored, and each is unboxed as int. Other names are
				// silently ignored, and a non-int value throws InvalidCastException.
				if(string.Compare(name, "ReferenceId") == 0)
					properties[name] = (int)value;
				else if(string.Compare(name, "ControlObjectId") == 0)
					properties[name] = (int)value;
				else if(string.Compare(name, "AlarmConditionId") == 0)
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
            // A field counts as present if it is stored or still waiting in the parser, so this
            // check does not force a decode.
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
