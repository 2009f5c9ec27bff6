/*
 * Stores the attribute values of an outbound-server event in a name-keyed HybridDictionary and
 * exposes them through typed property overrides, a string indexer and several protocol-support
 * interfaces. Values come from the constructor and setters, or are pulled on demand from a
 * CodecLazyParser built over this instance. Only the RequestProperties getter, the indexer getter
 * and Contains consult that parser. A static table shared by all instances describes each
 * attribute's type, protocol attribute name and code string, and is exposed through AttrsInfo. A
 * getter for an attribute that was never stored returns NullValues.GetDefault for its type instead
 * of throwing.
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
	internal sealed class EventCampaignStatusData: EventCampaignStatus, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
		#region [Fields] 
        /// <summary>
        /// Filled once by the static constructor and shared by every instance; its keys are the
        /// same property names used in properties, each mapped to the attribute's CLR type, a
        /// protocol attribute name, a code string and four flags.
        /// </summary>
        private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the parameterless constructor with this instance. Attributes that are not yet
		/// in properties are looked up here.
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
        /// Passes the enum type and integer value straight to
        /// OutboundServerEnumDescription.GetDescription, so the text comes from that shared lookup
        /// rather than from this class.
        /// </summary>
        public String GetEnumDescription(Type enumType, int val)
        {
            return OutboundServerEnumDescription.GetDescription(enumType, val);
        }
        #endregion

        #region [Constructors] 
        /// <summary>
        /// This is the single store for every attribute value, keyed by property name. Field
        /// initializers run before any constructor body, so it already exists when the
        /// CodecLazyParser is created over this instance.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
		
		public EventCampaignStatusData ()
		{
			this.lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Chains to the parameterless constructor first so lazyParser exists, then stores all
		/// eleven arguments under their property names. A null requestProperties or errorMessage
		/// still creates its key. ReferenceId is not set here, so RetrieveReference returns null
		/// until it is assigned.
		/// </summary>
		public EventCampaignStatusData (int requestId, int campaignId, int groupId, DialMode dialMode, int optimizeGoal, GroupCampaignStatus groupCampaignStatus, OptimizationMethod optimizeBy, KeyValueCollection requestProperties, string errorMessage, int errorCode, int scheduleScriptId): this ()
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
		/// Runs once before the type is first used and fills attrsInfo with twelve entries, one per
		/// overridable property, including ReferenceId, which the constructor does not set.
		/// </summary>
		static EventCampaignStatusData()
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
			// RequestProperties is the only entry built as a CodecAttributeInfo with
			// KeyValueCodec, matching its KeyValueCollection type rather than a scalar, enum or
			// string.
			attrsInfo["RequestProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "CM_AttrErrorMessage", "4", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "CM_AttrError", "5", false, false, true, false);
			attrsInfo["ScheduleScriptId"] = new AttributeInfo(typeof(int), "GSW_CM_AttrSchedScriptID", "17", false, false, true, false);
		}
		#endregion

		#region [Public Properties] 
		/// <summary>
		/// Like the other scalar getters below, this reads only the dictionary and never asks
		/// lazyParser. A missing key yields NullValues.GetDefault(typeof(int)), while a stored
		/// value of another boxed type fails the unboxing cast.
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
				// Parses only when the lazy parser knows the attribute and nothing is stored yet,
				// so a value assigned through the setter or constructor, even null, is never
				// replaced by parsing.
				if (this.lazyParser.HasAttribute ("RequestProperties") && !this.properties.Contains ("RequestProperties"))
				{
					this.lazyParser.Parse("RequestProperties");
				}
				// Checked again after the parse because the key may still be absent, in which case
				// the NullValues default for KeyValueCollection is returned.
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
		/// Returns the live dictionary, not a copy, so writes through it skip the typed casts of
		/// the indexer setter and are seen by every getter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return this.properties;
			}
		}
		
		/// <summary>
		/// Returns the static table itself, so any change made through it affects every
		/// EventCampaignStatusData object.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return EventCampaignStatusData.attrsInfo;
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
			// Writes the inherited end_point field directly. As an explicit interface member, this
			// setter can only be reached through an IEndpointSupport reference.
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
            // Stores the description in the inherited protocolDescr field as given, with no null
            // check.
            this.protocolDescr = pd;
        }

		/// <summary>
        /// Implicit realization for IUpdatableProtocolId.SetProtocolId(int)
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            // Overwrites the inherited protId field with the given number.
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
            // Tests for the key itself rather than calling the getter, so an instance whose
            // ReferenceId was never stored reports null instead of the getter's fallback value.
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
            // A null reference is ignored and leaves any stored ReferenceId unchanged. Any other
            // value must be a boxed int, or the unboxing cast throws InvalidCastException.
            if (reference == null)
            {
                return;
            }
            this.ReferenceId = (int)reference;
        }
		
		/// <summary>
        /// Indexer for CampaignStatus
        /// </summary>
		public override object this [string name]
		{
			get
			{
				// A stored value, whether assigned or already parsed, is returned without touching
				// the lazy parser.
				if (this.properties.Contains (name))
				{
					return this.properties [name];
				}
				// Unlike the scalar getters, the indexer asks the lazy parser for any attribute it
				// knows, not only RequestProperties.
				if (this.lazyParser.HasAttribute (name))
				{
					this.lazyParser.Parse (name);
				}
				// HybridDictionary returns null for a missing key, so an unknown name, or one the
				// parse did not store, yields null instead of an exception.
				return this.properties [name];	
			}
			set
			{
                // Each known name is matched with case-sensitive string.Compare, and its value is
                // cast to the property's type before storing. For example, setting "GroupId" to a
                // boxed long throws. A null value throws for the int and enum names but is stored
                // as-is for ErrorMessage and RequestProperties.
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
				
				// This is the last known name. A name matching none of the twelve checks leaves
				// the setter with nothing stored and no error.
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
			// Returns true both for stored keys, including those holding null, and for attributes
			// still waiting in the lazy parser, so true does not mean the value is parsed or
			// non-null.
			return this.properties.Contains (name) || this.lazyParser.HasAttribute (name);
		}
		
		/// <summary>
        /// Returns a string value that is equal to the value of the current message
        /// </summary>
		public override string ToString (bool hide, bool truncate)
		{
			// Both flags are passed unchanged to ToStringHelper, which builds the whole string
			// from this instance.
			return ToStringHelper.ToString(this, hide, truncate); 
		}
		#endregion
	}
	#endregion
}
