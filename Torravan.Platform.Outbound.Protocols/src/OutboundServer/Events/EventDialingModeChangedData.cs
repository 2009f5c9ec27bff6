/*
 * Holds the attributes of an outbound-server event in a HybridDictionary keyed by property name,
 * with the same twelve-entry attribute layout as EventCampaignStatusData but deriving from
 * EventDialingModeChanged. Values are set through the constructor, typed setters or the indexer,
 * or are produced on demand by a CodecLazyParser created over this instance. That parser is
 * consulted only by the RequestProperties getter, the indexer getter and Contains. Every instance
 * shares a static attribute table exposed through AttrsInfo. Missing attributes read back as
 * NullValues.GetDefault for their type.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	#region Event
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	
	using Torravan.Platform.Outbound.Protocols.OutboundServer;
	
	[Serializable]
	internal sealed class EventDialingModeChangedData: EventDialingModeChanged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
		#region [Fields] 
        /// <summary>
        /// Shared across all instances and filled once in the static constructor. Each key is a
        /// property name mapped to its CLR type, a protocol attribute name, a code string and four
        /// flags.
        /// </summary>
        private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Built in the parameterless constructor over this instance and used to materialize
		/// attributes that are not yet in properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
        
        public CodecLazyParser LazyParser
        {
            get
            {
                return this.lazyParser; 
            }
        }

        /// <summary>
        /// Delegates to OutboundServerEnumDescription.GetDescription with the enum type and its
        /// integer value; no lookup happens in this class.
        /// </summary>
        public String GetEnumDescription(Type enumType, int val)
        {
            return OutboundServerEnumDescription.GetDescription(enumType, val);
        }
        #endregion

        #region [Constructors] 
        /// <summary>
        /// This is the one store for all attribute values. Its initializer runs before any
        /// constructor body, so the dictionary exists by the time CodecLazyParser receives this
        /// instance.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
		
		public EventDialingModeChangedData ()
		{
			this.lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Runs the parameterless constructor first so lazyParser is ready, then writes all eleven
		/// arguments under their property names. Null reference arguments still create keys.
		/// ReferenceId is left unset, so RetrieveReference gives null until it is assigned.
		/// </summary>
		public EventDialingModeChangedData (int requestId, int campaignId, int groupId, DialMode dialMode, int optimizeGoal, GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties, string errorMessage, int errorCode, int scheduleScriptId): this ()
		{
			this.properties ["RequestId"] = requestId;
			this.properties ["CampaignId"] = campaignId;
			this.properties ["GroupId"] = groupId;
			this.properties ["DialMode"] = dialMode;
			this.properties ["OptimizeGoal"] = optimizeGoal;
			this.properties ["GroupCampaignStatus"] = groupCampaignStatus;
			this.properties ["OptimizeBy"] = optimizeBy;
			this.properties ["RequestProperties"] = requestProperties;
			this.properties ["ErrorMessage"] = errorMessage;
			this.properties ["ErrorCode"] = errorCode;
			this.properties ["ScheduleScriptId"] = scheduleScriptId;
		}
		
		/// <summary>
		/// Executes once before the type is first used, adding twelve entries to attrsInfo, one for
		/// each overridable property including ReferenceId.
		/// </summary>
		static EventDialingModeChangedData()
		{
			attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["RequestId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["CampaignId"] = new AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["DialMode"] = new AttributeInfo(typeof(DialMode), "CM_AttrDialMode", "11", false, false, true, false);
			attrsInfo["OptimizeGoal"] = new AttributeInfo(typeof(int), "CM_AttrOptimizeGoal", "13", false, false, true, false);
			attrsInfo["GroupCampaignStatus"] = new AttributeInfo(typeof(GroupCampaignStatus), "CM_AttrGroupCampStatus", "10", false, false, true, false);
			attrsInfo["OptimizeBy"] = new AttributeInfo(typeof(OptimizationMethod), "CM_AttrOptimizeBy", "12", false, false, true, false);
			// Only RequestProperties uses CodecAttributeInfo with KeyValueCodec, since its type is
			// KeyValueCollection rather than a scalar, enum or string.
			attrsInfo["RequestProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "CM_AttrErrorMessage", "4", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "CM_AttrError", "5", false, false, true, false);
			attrsInfo["ScheduleScriptId"] = new AttributeInfo(typeof(int), "GSW_CM_AttrSchedScriptID", "17", false, false, true, false);
		}
		#endregion

		#region [Public Properties] 
		/// <summary>
		/// As with every scalar getter here, only the dictionary is read and lazyParser is never
		/// consulted. An absent key returns NullValues.GetDefault(typeof(int)), and a stored value
		/// of a different boxed type makes the unboxing cast throw.
		/// </summary>
		public override int ReferenceId
		{
			get
            {
                if (properties.Contains("ReferenceId"))
                {
                    return (int)this.properties["ReferenceId"];
                }
				return (int)NullValues.GetDefault(typeof (int));
			}
            set
			{
				this.properties ["ReferenceId"] = value;
			}
		}
		
		public override int RequestId
		{
			get
			{
				if (this.properties.Contains ("RequestId"))
				{
					return (int) this.properties ["RequestId"];
				}
				return (int) NullValues.GetDefault (typeof (int));
			}
			set
			{
				this.properties ["RequestId"] = value;
			}
		}
		
		public override int CampaignId
		{
			get
			{
				if (this.properties.Contains ("CampaignId"))
				{
					return (int) this.properties ["CampaignId"];
				}
				return (int) NullValues.GetDefault (typeof (int));
			}
			set
			{
				this.properties ["CampaignId"] = value;
			}
		}
		
		public override int GroupId
		{
			get
			{
				if (this.properties.Contains ("GroupId"))
				{
					return (int) this.properties ["GroupId"];
				}
				return (int) NullValues.GetDefault (typeof (int));
			}
			set
			{
				this.properties ["GroupId"] = value;
			}
		}
		
		public override DialMode DialMode
		{
			get
			{
				if (this.properties.Contains ("DialMode"))
				{
					return (DialMode) this.properties ["DialMode"];
				}
				return (DialMode) NullValues.GetDefault (typeof (DialMode));
			}
			set
			{
				this.properties ["DialMode"] = value;
			}
		}
		
		public override int OptimizeGoal
		{
			get
			{
				if (this.properties.Contains ("OptimizeGoal"))
				{
					return (int) this.properties ["OptimizeGoal"];
				}
				return (int) NullValues.GetDefault (typeof (int));
			}
			set
			{
				this.properties ["OptimizeGoal"] = value;
			}
		}
		
		public override GroupCampaignStatus GroupCampaignStatus
		{
			get
			{
				if (this.properties.Contains ("GroupCampaignStatus"))
				{
					return (GroupCampaignStatus) this.properties ["GroupCampaignStatus"];
				}
				return (GroupCampaignStatus) NullValues.GetDefault (typeof (GroupCampaignStatus));
			}
			set
			{
				this.properties ["GroupCampaignStatus"] = value;
			}
		}
		
		public override OptimizationMethod OptimizeBy
		{
			get
			{
				if (this.properties.Contains ("OptimizeBy"))
				{
					return (OptimizationMethod) this.properties ["OptimizeBy"];
				}
				return (OptimizationMethod) NullValues.GetDefault (typeof (OptimizationMethod));
			}
			set
			{
				this.properties ["OptimizeBy"] = value;
			}
		}
		
		public override KeyValueCollection RequestProperties
		{
			get
			{
				// Parsing happens only if the lazy parser has the attribute and no value is
				// stored, so a value set directly, even null, is never overwritten by parsed data.
				if (this.lazyParser.HasAttribute ("RequestProperties") && !this.properties.Contains ("RequestProperties"))
				{
					this.lazyParser.Parse("RequestProperties");
				}
				// Re-checked after parsing because the key can still be missing, and then the
				// NullValues default for KeyValueCollection is returned.
				if (this.properties.Contains ("RequestProperties"))
				{
					return (KeyValueCollection) this.properties ["RequestProperties"];
				}
				return (KeyValueCollection) NullValues.GetDefault (typeof (KeyValueCollection));
			}
			set
			{
				this.properties ["RequestProperties"] = value;
			}
		}
		
		public override string ErrorMessage
		{
			get
			{
				if (this.properties.Contains ("ErrorMessage"))
				{
					return (string) this.properties ["ErrorMessage"];
				}
				return (string) NullValues.GetDefault (typeof (string));
			}
			set
			{
				this.properties ["ErrorMessage"] = value;
			}
		}
		
		public override int ErrorCode
		{
			get
			{
				if (this.properties.Contains ("ErrorCode"))
				{
					return (int) this.properties ["ErrorCode"];
				}
				return (int) NullValues.GetDefault (typeof (int));
			}
			set
			{
				this.properties ["ErrorCode"] = value;
			}
		}

		public override int ScheduleScriptId
		{
			get
			{
				if (this.properties.Contains ("ScheduleScriptId"))
				{
					return (int) this.properties ["ScheduleScriptId"];
				}
				return (int) NullValues.GetDefault (typeof (int));
			}
			set
			{
				this.properties ["ScheduleScriptId"] = value;
			}
		}
		#endregion

		#region [Public Methods and Operators] 
		/// <summary>
		/// Hands out the live dictionary rather than a copy; writes through it bypass the indexer
		/// setter's casts and are visible to every getter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return this.properties;
			}
		}
		
		/// <summary>
		/// Returns the static table, so changes through it are seen by every
		/// EventDialingModeChangedData object.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return EventDialingModeChangedData.attrsInfo;
			}
		}
		
		/// <summary>
        /// Explicit realization for IEndpointSupport.Endpoint
        /// </summary>
		Endpoint IEndpointSupport.Endpoint
        {
			get
			{
				return base.Endpoint;
			}
			// Assigns the inherited end_point field directly. Being an explicit interface member,
			// it is callable only through an IEndpointSupport reference.
			set
			{
				this.end_point = value;
			}
		}
		
		/// <summary>
        /// Implicit realization for IProtocolDescriptionSupport.SetProtocolDescription(ProtocolDescription)
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Keeps the given description in the inherited protocolDescr field without checking
            // for null.
            this.protocolDescr = pd;
        }

		/// <summary>
        /// Implicit realization for IUpdatableProtocolId.SetProtocolId(int)
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            // Replaces the inherited protId field with the supplied number.
            this.protId = prot_id;
        }

		/// <summary>
        /// Implicit realization for IDataSupport.CustomPackagers
        /// </summary>
        public IList CustomPackagers
        {
            get
            {
                return this.packagers;
            }
        }

		/// <summary>
        /// Implicit realization for IReferenceable.RetrieveReference()
        /// </summary>
        public object RetrieveReference()
        {
            // Checks for the key directly instead of using the getter, so a never-stored
            // ReferenceId gives null rather than the getter's fallback value.
            if (!this.properties.Contains("ReferenceId"))
            {
                return null;
            }
            return this.ReferenceId;
        }

		/// <summary>
        /// Implicit realization for IReferenceable.UpdateReference(object)
        /// </summary>
        public void UpdateReference(object reference)
        {
            // Null is ignored and any stored ReferenceId stays as it was. A non-null value must be
            // a boxed int, or unboxing throws InvalidCastException.
            if (reference == null)
            {
                return;
            }
            this.ReferenceId = (int)reference;
        }
		
		/// <summary>
        /// Indexer for DialingModeChanged
        /// </summary>
		public override object this [string name]
		{
			get
			{
				// An already stored or parsed value is returned at once, without consulting the
				// lazy parser.
				if (this.properties.Contains (name))
				{
					return this.properties [name];
				}
				// The indexer, unlike the scalar getters, lets the lazy parser handle any
				// attribute it knows, not just RequestProperties.
				if (this.lazyParser.HasAttribute (name))
				{
					this.lazyParser.Parse (name);
				}
				// A missing key in HybridDictionary reads as null, so unknown names, or names the
				// parse did not store, return null rather than throwing.
				return this.properties [name];	
			}
			set
			{
                // Names are matched case-sensitively with string.Compare, and each value is cast
                // to the property's type before it is stored. For example, a boxed long for
                // "CampaignId" throws, and null throws for the int and enum names but is kept for
                // ErrorMessage and RequestProperties.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    this.properties[name] = (int)value;
                    return;
                }
				if (string.Compare(name, "RequestId") == 0)
				{
					this.properties [name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "CampaignId") == 0)
				{
					this.properties [name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "GroupId") == 0)
				{
					this.properties [name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "DialMode") == 0)
				{
					this.properties [name] = (DialMode)value;
					return;
				}
				
				if (string.Compare(name, "OptimizeGoal") == 0)
				{
					this.properties [name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "GroupCampaignStatus") == 0)
				{
					this.properties [name] = (GroupCampaignStatus)value;
					return;
				}
				
				if (string.Compare(name, "OptimizeBy") == 0)
				{
					this.properties [name] = (OptimizationMethod)value;
					return;
				}
				
				if (string.Compare(name, "RequestProperties") == 0)
				{
					this.properties [name] = (KeyValueCollection)value;
					return;
				}
				
				if (string.Compare(name, "ErrorMessage") == 0)
				{
					this.properties [name] = (string)value;
					return;
				}
				
				if (string.Compare(name, "ErrorCode") == 0)
				{
					this.properties [name] = (int)value;
					return;
				}
				
				// This is the final known name. Any other name exits the setter without storing
				// anything or raising an error.
				if (string.Compare(name, "ScheduleScriptId") == 0)
				{
					this.properties [name] = (int)value;
					return;
				}
			}
		}
		
		/// <summary>
        /// Check whether the message contains the attribute specified by the name
        /// </summary>
		public override bool Contains (string name)
		{
			// True for keys already stored, even with a null value, and for attributes the lazy
			// parser still holds, so a true result does not mean the value is parsed or non-null.
			return this.properties.Contains (name) || this.lazyParser.HasAttribute (name);
		}
		
		/// <summary>
        /// Returns a string value that is equal to the value of the current message
        /// </summary>
		public override string ToString (bool hide, bool truncate)
		{
			// Passes hide and truncate through unchanged; ToStringHelper produces the entire
			// string from this instance.
			return ToStringHelper.ToString(this, hide, truncate); 
		}
		#endregion
	}
	#endregion
}
