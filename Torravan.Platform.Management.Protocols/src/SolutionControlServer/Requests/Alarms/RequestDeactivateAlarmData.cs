using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
    /// <summary>
    /// Request to clear one alarm by AlarmConditionId. Fields are stored by name and decoded lazily
    /// from the parser on first access.
    /// </summary>
    [System.Serializable]
	sealed class RequestDeactivateAlarmData: RequestDeactivateAlarm, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
        protected RequestDeactivateAlarmData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
	    }

        private static readonly Hashtable attrsInfo = new Hashtable();

        /// <summary>
        /// Not serialized, so it is null after deserialization, and volatile for the double-checked
        /// creation in LazyParser.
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

                // Lock only on the slow path. The inner re-check keeps a single parser per
                // instance.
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
            // Decode everything first, since lazily held fields are not part of the serialized
            // state.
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

        public RequestDeactivateAlarmData() { }

        public RequestDeactivateAlarmData(int alarmConditionId)
		    : this()
        {
            // Only this field is set. Getters fall back to the int default for any key that is
            // missing.
            properties["AlarmConditionId"] = alarmConditionId;
        }


		static RequestDeactivateAlarmData()
		{
            AttributeInfo inf;
            
            // Entries come in pairs: the tag key ("0", "4") with the ninth argument true, and the
            // name key with it false.
            inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = inf;
			inf = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = inf;

            inf = new AttributeInfo(typeof(int), "attr_alarm_cond_dbid", "4", false, false, true, false, "AlarmConditionId", true, false, false);
            attrsInfo["4"] = inf;
            inf = new AttributeInfo(typeof(int), "attr_alarm_cond_dbid", "4", false, false, true, false, "AlarmConditionId", false, false, false);
            attrsInfo["AlarmConditionId"] = inf;		
		}

        public override int ReferenceId
        {
            get
            {
                // The Contains guard avoids unboxing null for an unset field.
                if(properties.Contains("ReferenceId"))
                    return (int)properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                 properties["ReferenceId"] = value;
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
		    // Null signals that no reference is set, which is different from a stored 0.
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
			// Null is a no-op and keeps the current ReferenceId.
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
					// On-demand decode of the named field before it is read from properties.
					localLazyParser.Parse(name);
				}
                return properties[name];
            }
            set
            {
				// Only ReferenceId and AlarmConditionId are accepted and cast to int. Any other
				// name is dropped without error.
				if(string.Compare(name, "ReferenceId") == 0)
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
            // True as well for a field that is still undecoded in the parser.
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
