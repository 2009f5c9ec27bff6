/*
 * Carries the fields of a request that creates and queues an interaction, as values in a
 * name-keyed dictionary that codec code reads and fills by name. A static table maps each of the
 * 21 field names to an AttributeInfo or CodecAttributeInfo. Each instance keeps its values in one
 * HybridDictionary, and every typed property, the string indexer and the reference methods share
 * it. The four KeyValueCollection fields can also come from a CodecLazyParser that is created in
 * every constructor; each is parsed on its first read while still absent from the dictionary.
 * Fields that were never set read back as NullValues defaults, except through RetrieveReference,
 * which reports a missing ReferenceId as null.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;    
    
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Commons.Collections;
    
    /// <summary>
    /// <br>Required permission: Interaction Scope: [Create] and [*PlaceInQueue].</br>
    /// 
    /// <p>Sent by: </p>
    /// <ul>
    /// <li>
    /// IRE
    /// </li>
    /// <li>
    /// IXN Client Application
    /// </li>
    /// </ul>
    /// 
    /// <p>
    /// Request message is sent by either the Interaction Routing Engine (IRE) or 
    /// by an Interaction Client Application (ICA) to create a new interaction, 
    /// populate attributes of some predefined types with data provided by a client, 
    /// and submit the interaction to the specified Universal Routing Server (URS) 
    /// queue for further distribution and handling. 
    /// </p> 
    /// 
    /// <p>An Interaction Client Application (ICA) can send this message only for those 
    /// media types that have been declared by an ICA registration (refer to the 
    /// ConfigurationServer description of the RequestRegisterClient message with 
    /// ICAConfiguration)</p>.
    /// 
    /// <p>Any changes to the Interaction visible data (IUserData) in response to the Submit 
    /// request by either IRE or ICA client are published to all subscribers through 
    /// EventInfo messages. In these messages the EventInfo.ActionCode parameter is 
    /// set to "Created" (refer to EventInfo.ActionCode).</p> 
    ///
    /// <p>If the ICA actually submits the Interaction (does not just open it), the 
    /// message comes with the IsOnline parameter set to false. This causes the IRE 
    /// to apply the Offline Interaction Management policy to the newly submitted interaction.</p>
    ///
    /// <p>Changes to the Interaction private data (IPrivateData), as well as 
    /// cached statistics reporting data (ICachedStat) are caused by this request internally.
    /// Therefore, the subsequent EventInfo messages are sent only to all 
    /// subscribers of these data, including those clients who subscribed
    /// to only one of the data subsets using RequestSubscribe with different ViewDataType.</p>
    /// </summary>
    [Serializable]
    internal sealed class RequestSubmitData : RequestSubmit, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        #region Inner message attributes and initialization
        /// <summary>
        /// One table shared by every instance. The static constructor fills it once, and AttrsInfo
        /// returns this same object, so any change to it affects all instances.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

        static RequestSubmitData()
        {   
            // Each entry pairs a property name with its CLR type, a string name and a string code,
            // plus the flags that AttributeInfo defines. The dictionary keys here must match the
            // string keys that the properties and the indexer setter use.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
            // Extension, UserData, InQueues and OutQueues are the four entries built as
            // CodecAttributeInfo with KeyValueCodec. They are also the only properties whose
            // getters call the lazy parser.
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
            attrsInfo["InteractionId"] = new AttributeInfo(typeof(System.String), "attr_itx_id", "3", false, false, true, false);
            attrsInfo["Queue"] = new AttributeInfo(typeof(System.String), "attr_queue", "8", false, false, true, false);
            attrsInfo["TenantId"] = new AttributeInfo(typeof(System.Int32), "attr_tenant_id", "12", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(System.String), "attr_media_type", "6", false, false, true, false);
            attrsInfo["InteractionType"] = new AttributeInfo(typeof(System.String), "attr_itx_type", "4", false, false, true, false);
            attrsInfo["InteractionSubtype"] = new AttributeInfo(typeof(System.String), "attr_itx_subtype", "5", false, false, true, false);
            attrsInfo["IsOnline"] = new AttributeInfo(typeof(System.Boolean), "attr_is_online", "7", false, false, true, false);
            attrsInfo["ReceivedAt"] = new AttributeInfo(typeof(System.DateTime), "attr_received_at", "27", false, false, true, false);
            // Unlike the other three KeyValueCollection entries, UserData passes true as its first
            // flag.
            attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_user_data", "25", true, false, true, false);
            attrsInfo["ParentInteractionId"] = new AttributeInfo(typeof(System.String), "attr_prnt_itx_id", "10", false, false, true, false);
            attrsInfo["InQueues"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_in_queues", "93", false, false, true, false);
            attrsInfo["OutQueues"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_out_queues", "94", false, false, true, false);
            attrsInfo["WorkbinTypeId"] = new AttributeInfo(typeof(System.String), "attr_workbin_type_id", "19", false, false, true, false);
            attrsInfo["WorkbinAgentId"] = new AttributeInfo(typeof(System.String), "attr_workbin_agent_id", "20", false, false, true, false);
            attrsInfo["WorkbinGroupId"] = new AttributeInfo(typeof(System.String), "attr_workbin_group_id", "21", false, false, true, false);
            attrsInfo["WorkbinPlaceId"] = new AttributeInfo(typeof(System.String), "attr_workbin_place_id", "62", false, false, true, false);
            attrsInfo["WorkbinPlaceGroupId"] = new AttributeInfo(typeof(System.String), "attr_workbin_place_group_id", "63", false, false, true, false);
            // Hold is the entry that only the longest constructor sets.
            attrsInfo["Hold"] = new AttributeInfo(typeof(System.Boolean), "attr_hold", "147", false, false, true, false);
        }

        #endregion

        #region Constructors
        
        public RequestSubmitData() : base()
        {
            // The parser is bound to this instance. All three other constructors chain here first,
            // so lazyParser exists before any property is stored.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all nineteen arguments except Hold. Value-type arguments are always stored, so
        /// TenantId, IsOnline and ReceivedAt then read back as the values passed in, not as
        /// NullValues defaults. ReferenceId and Hold stay absent.
        /// </summary>
        public RequestSubmitData(
            System.Int32 proxyClientId, 
            Torravan.Platform.Commons.Collections.KeyValueCollection extension, 
            System.String interactionId, 
            System.String queue, 
            System.Int32 tenantId, 
            System.String mediaType, 
            System.String interactionType, 
            System.String interactionSubtype, 
            System.Boolean isOnline, 
            System.DateTime receivedAt, 
            Torravan.Platform.Commons.Collections.KeyValueCollection userData, 
	        System.String parentInteractionId,
            Torravan.Platform.Commons.Collections.KeyValueCollection inQueues,
            Torravan.Platform.Commons.Collections.KeyValueCollection outQueues,
            System.String workbinTypeId,
            System.String workbinAgentId,
            System.String workbinGroupId,
            System.String workbinPlaceId,
            System.String workbinPlaceGroupId) : this()
        {       
            properties["ProxyClientId"] = proxyClientId;
            // Null references are stored as well. A null stored under Extension, UserData,
            // InQueues or OutQueues makes Contains true, so that getter returns null without
            // parsing.
            this.properties["Extension"] = extension; 
            properties["InteractionId"] = interactionId;
            properties["Queue"] = queue;
            properties["TenantId"] = tenantId;
            properties["MediaType"] = mediaType;
            properties["InteractionType"] = interactionType;
            properties["InteractionSubtype"] = interactionSubtype;
            // Stored as a boxed Boolean, which the IsOnline getter later unboxes with a cast.
            properties["IsOnline"] = isOnline;
            properties["ReceivedAt"] = receivedAt;
            this.properties["UserData"] = userData; 
            properties["ParentInteractionId"] = parentInteractionId;
            this.properties["InQueues"] = inQueues;
            this.properties["OutQueues"] = outQueues;
            this.properties["WorkbinTypeId"] = workbinTypeId;
            this.properties["WorkbinAgentId"] = workbinAgentId;
            this.properties["WorkbinGroupId"] = workbinGroupId;
            this.properties["WorkbinPlaceId"] = workbinPlaceId;
            this.properties["WorkbinPlaceGroupId"] = workbinPlaceGroupId;
        }

        /// <summary>
        /// Sets only MediaType and InteractionType. For example, after new RequestSubmitData("m",
        /// "t"), Queue returns the NullValues default for String and Contains("Queue") is false
        /// unless the parser reports it.
        /// </summary>
        public RequestSubmitData(
            System.String mediaType, 
            System.String interactionType
			) : this()
        {       
            properties["MediaType"] = mediaType;
            properties["InteractionType"] = interactionType;
        }
                
        /// <summary>
        /// Identical to the nineteen-argument constructor except that it also stores Hold, so Hold
        /// then reads back the value passed in.
        /// </summary>
        public RequestSubmitData(
            System.Int32 proxyClientId, 
            Torravan.Platform.Commons.Collections.KeyValueCollection extension, 
            System.String interactionId, 
            System.String queue, 
            System.Int32 tenantId, 
            System.String mediaType, 
            System.String interactionType, 
            System.String interactionSubtype, 
            System.Boolean isOnline, 
            System.DateTime receivedAt, 
            Torravan.Platform.Commons.Collections.KeyValueCollection userData, 
	        System.String parentInteractionId,
            Torravan.Platform.Commons.Collections.KeyValueCollection inQueues,
            Torravan.Platform.Commons.Collections.KeyValueCollection outQueues,
            System.String workbinTypeId,
            System.String workbinAgentId,
            System.String workbinGroupId,
            System.String workbinPlaceId,
            System.String workbinPlaceGroupId,
            System.Boolean hold) : this()
        {       
            properties["ProxyClientId"] = proxyClientId;
            this.properties["Extension"] = extension; 
            properties["InteractionId"] = interactionId;
            properties["Queue"] = queue;
            properties["TenantId"] = tenantId;
            properties["MediaType"] = mediaType;
            properties["InteractionType"] = interactionType;
            properties["InteractionSubtype"] = interactionSubtype;
            properties["IsOnline"] = isOnline;
            properties["ReceivedAt"] = receivedAt;
            this.properties["UserData"] = userData; 
            properties["ParentInteractionId"] = parentInteractionId;
            this.properties["InQueues"] = inQueues;
            this.properties["OutQueues"] = outQueues;
            this.properties["WorkbinTypeId"] = workbinTypeId;
            this.properties["WorkbinAgentId"] = workbinAgentId;
            this.properties["WorkbinGroupId"] = workbinGroupId;
            this.properties["WorkbinPlaceId"] = workbinPlaceId;
            this.properties["WorkbinPlaceGroupId"] = workbinPlaceGroupId;
            // Hold is the only field this constructor adds beyond the nineteen-argument one.
            properties["Hold"] = hold;
        }
        #endregion
        
        #region Properties

        public override System.Int32 ReferenceId
        {
            get 
            {
                // Only the dictionary is checked: an unset ReferenceId reads as the NullValues
                // default for Int32, which cannot be told apart from a stored value equal to it.
                if(properties.Contains("ReferenceId"))
                {
                    return (System.Int32)properties["ReferenceId"];
                }
                    return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
            }
            set 
            {
                properties["ReferenceId"] = value;
            }
        }

        public override System.Int32 ProxyClientId
        {
            get 
            {
                // Like the other non-collection getters, this reads only properties and never
                // calls the lazy parser.
                if(properties.Contains("ProxyClientId"))
                {
                    return (System.Int32)properties["ProxyClientId"];
                }
                    return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
            }
            set 
            {
                properties["ProxyClientId"] = value;
            }
        }

        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
        {
            get
            {
                // Parse runs only while the key is missing, so a value assigned through the
                // setter, even null, is returned as it is.
                if(lazyParser.HasAttribute("Extension")
                    && !properties.Contains("Extension"))
                {
                lazyParser.Parse("Extension");
                }

                if(properties.Contains("Extension"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extension"];
                }
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));            
            }
            
            set 
            {
                properties["Extension"] = value;
            }
        }

        public override System.String InteractionId
        {
            get 
            {
                // Of the three constructors, the two long ones store InteractionId; after the
                // two-argument constructor it stays absent until it is set.
                if(properties.Contains("InteractionId"))
                {
                    return (System.String)properties["InteractionId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["InteractionId"] = value;
            }
        }

        public override System.String Queue
        {
            get 
            {
                // Returns a stored null as null, because Contains is true for a null value; only
                // an absent key falls back to NullValues.
                if(properties.Contains("Queue"))
                {
                    return (System.String)properties["Queue"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["Queue"] = value;
            }
        }

        public override System.Int32 TenantId
        {
            get 
            {
                // The cast unboxes the stored object, so a TenantId placed into properties through
                // the Properties dictionary as a boxed long would throw InvalidCastException here.
                if(properties.Contains("TenantId"))
                {
                    return (System.Int32)properties["TenantId"];
                }
                    return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
            }
            set 
            {
                properties["TenantId"] = value;
            }
        }

        public override System.String MediaType
        {
            get 
            {
                // Both the two-argument constructor and the long constructors store MediaType, so
                // every constructor except the parameterless one leaves it present.
                if(properties.Contains("MediaType"))
                {
                    return (System.String)properties["MediaType"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["MediaType"] = value;
            }
        }

        public override System.String InteractionType
        {
            get 
            {
                // InteractionType, like MediaType, is stored by every constructor except the
                // parameterless one.
                if(properties.Contains("InteractionType"))
                {
                    return (System.String)properties["InteractionType"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["InteractionType"] = value;
            }
        }

        public override System.String InteractionSubtype
        {
            get 
            {
                if(properties.Contains("InteractionSubtype"))
                {
                    return (System.String)properties["InteractionSubtype"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["InteractionSubtype"] = value;
            }
        }

        public override System.Boolean IsOnline
        {
            get 
            {
                // When IsOnline is absent, the result is whatever NullValues.GetDefault returns
                // for Boolean, unboxed to bool.
                if(properties.Contains("IsOnline"))
                {
                    return (System.Boolean)properties["IsOnline"];
                }
                    return (System.Boolean) NullValues.GetDefault(typeof(System.Boolean));
            }
            set 
            {
                properties["IsOnline"] = value;
            }
        }

        public override System.DateTime ReceivedAt
        {
            get 
            {
                // An absent ReceivedAt reads as the NullValues default for DateTime, not as a
                // stored timestamp.
                if(properties.Contains("ReceivedAt"))
                {
                    return (System.DateTime)properties["ReceivedAt"];
                }
                    return (System.DateTime) NullValues.GetDefault(typeof(System.DateTime));
            }
            set 
            {
                properties["ReceivedAt"] = value;
            }
        }

        public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
        {
            get
            {
                // Same lazy path as Extension: the first read of a missing UserData lets the
                // parser fill it, and later reads are answered from properties.
                if(lazyParser.HasAttribute("UserData")
                    && !properties.Contains("UserData"))
                {
                lazyParser.Parse("UserData");
                }

                if(properties.Contains("UserData"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];
                }
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));            
            }
            
            set 
            {
                properties["UserData"] = value;
            }
        }

        public override System.String ParentInteractionId
        {
            get 
            {
                // A plain string getter that does not consult the parser.
                if(properties.Contains("ParentInteractionId"))
                {
                    return (System.String)properties["ParentInteractionId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["ParentInteractionId"] = value;
            }
        }

        public override Torravan.Platform.Commons.Collections.KeyValueCollection InQueues
        {
            get
            {
                // InQueues and OutQueues follow the same parse-once-when-absent rule as UserData.
                if(lazyParser.HasAttribute("InQueues")
                    && !properties.Contains("InQueues"))
                {
                lazyParser.Parse("InQueues");
                }

                if(properties.Contains("InQueues"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["InQueues"];
                }
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));            
            }
            
            set 
            {
                properties["InQueues"] = value;
            }
        }

        public override Torravan.Platform.Commons.Collections.KeyValueCollection OutQueues
        {
            get
            {
                if(lazyParser.HasAttribute("OutQueues")
                    && !properties.Contains("OutQueues"))
                {
                lazyParser.Parse("OutQueues");
                }

                if(properties.Contains("OutQueues"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["OutQueues"];
                }
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));            
            }
            
            set 
            {
                properties["OutQueues"] = value;
            }
        }

        public override System.String WorkbinTypeId
        {
            get 
            {
                // The five Workbin getters behave alike: they read only properties and fall back
                // to the NullValues default for String when the key is absent.
                if(properties.Contains("WorkbinTypeId"))
                {
                    return (System.String)properties["WorkbinTypeId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["WorkbinTypeId"] = value;
            }
        }

        public override System.String WorkbinAgentId
        {
            get 
            {
                if(properties.Contains("WorkbinAgentId"))
                {
                    return (System.String)properties["WorkbinAgentId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["WorkbinAgentId"] = value;
            }
        }

        public override System.String WorkbinGroupId
        {
            get 
            {
                if(properties.Contains("WorkbinGroupId"))
                {
                    return (System.String)properties["WorkbinGroupId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["WorkbinGroupId"] = value;
            }
        }

        public override System.String WorkbinPlaceId
        {
            get 
            {
                if(properties.Contains("WorkbinPlaceId"))
                {
                    return (System.String)properties["WorkbinPlaceId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["WorkbinPlaceId"] = value;
            }
        }

        public override System.String WorkbinPlaceGroupId
        {
            get 
            {
                if(properties.Contains("WorkbinPlaceGroupId"))
                {
                    return (System.String)properties["WorkbinPlaceGroupId"];
                }
                    return (System.String) NullValues.GetDefault(typeof(System.String));
            }
            set 
            {
                properties["WorkbinPlaceGroupId"] = value;
            }
        }

        public override System.Boolean Hold
        {
            get 
            {
                // After either shorter constructor, Hold is absent and reads as the NullValues
                // default for Boolean.
                if(properties.Contains("Hold"))
                {
                    return (System.Boolean)properties["Hold"];
                }
                    return (System.Boolean) NullValues.GetDefault(typeof(System.Boolean));
            }
            set 
            {
                properties["Hold"] = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary. Writes made through it skip the casts that the indexer
        /// setter applies.
        /// </summary>
        public System.Collections.IDictionary Properties
        {
            get { return properties; }
        }  
        
        /// Dynamic list of attributes
        public System.Collections.IDictionary AttrsInfo
        {
            get { return RequestSubmitData.attrsInfo; }
        }
        #endregion 

        #region Private Members
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Created by a field initializer, so it already exists when a constructor body stores the
        /// arguments.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private System.Collections.ArrayList packagers;        
        #endregion        

        #region IDataSupport interface Mambers

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(System.Type enumType, int val)
        {
            // Looks up the text for an integer enum value of the given type through
            // InteractionServerEnumDescription.
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        Endpoint IEndpointSupport.Endpoint
        {
            // The getter reads base.Endpoint, while the setter writes the inherited field
            // end_point directly.
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Stores into a field inherited from the base class; nothing in this class reads it
            // back.
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            // Writes the inherited protId field; this class does not read it back.
            protId = prot_id;
        }
                
        /// Dynamic list of custom packagers
        public System.Collections.IList CustomPackagers { get { return packagers; }}

        public object RetrieveReference()
        {  
            // Returns null when ReferenceId was never stored, and otherwise the boxed Int32. This
            // lets callers tell an absent reference from a stored one, which the ReferenceId
            // getter cannot do.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }

            return this.ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored ReferenceId as it was.
            if (reference == null)
            {
                return;
            }
            // This is an unboxing cast: a boxed long such as 5L throws InvalidCastException
            // instead of being converted.
            properties["ReferenceId"] = (System.Int32)reference;
        }
        #endregion
    
        #region Class Interface

        /// <summary>
        /// The getter returns a stored value first. Otherwise it lets the parser parse the name and
        /// reads the dictionary again; a name that is in neither place yields null from
        /// HybridDictionary.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Check whether it is already parsed
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                
                // Check whether it is lazy parsed             
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                return properties[name];
            }
            // Each branch compares the name against one key with case-sensitive String.Compare and
            // casts the value to that field's type. At most one branch can match; a name matching
            // none, such as "queue", leaves properties unchanged.
            set
            {
                
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    // Unboxing null or a differently typed value throws InvalidCastException or
                    // NullReferenceException before anything is stored.
                    properties[name] = (System.Int32)value;
                }
                

                if (String.Compare(name, "ProxyClientId") == 0)
                {
                    properties[name] = (System.Int32)value;
                }
                

                if (String.Compare(name, "Extension") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                }
                

                if (String.Compare(name, "InteractionId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "Queue") == 0)
                {
                    // Reference-type casts such as this one accept null, so a null string is
                    // stored and the Queue key becomes present.
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "TenantId") == 0)
                {
                    properties[name] = (System.Int32)value;
                }
                

                if (String.Compare(name, "MediaType") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "InteractionType") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "InteractionSubtype") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "IsOnline") == 0)
                {
                    properties[name] = (System.Boolean)value;
                }
                

                if (String.Compare(name, "ReceivedAt") == 0)
                {
                    // Unboxing requires a boxed DateTime; for example, a DateTimeOffset or a
                    // string date throws InvalidCastException here.
                    properties[name] = (System.DateTime)value;
                }
                

                if (String.Compare(name, "UserData") == 0)
                {
                    // Storing any KeyValueCollection here, or null, means the UserData getter will
                    // no longer call the parser for this key.
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                }
                

                if (String.Compare(name, "ParentInteractionId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "InQueues") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                }
                

                if (String.Compare(name, "OutQueues") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                }
                

                if (String.Compare(name, "WorkbinTypeId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "WorkbinAgentId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "WorkbinGroupId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "WorkbinPlaceId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "WorkbinPlaceGroupId") == 0)
                {
                    properties[name] = (System.String)value;
                }
                

                if (String.Compare(name, "Hold") == 0)
                {
                    // Hold accepts only a boxed Boolean; null throws on the unboxing cast.
                    properties[name] = (System.Boolean)value;
                }
                            }
        }

        public override bool Contains(string name)
        {
            // True for a key that is stored with a null value, and for one that the parser only
            // reports as available but has not yet parsed.
            return properties.Contains(name)
                || lazyParser.HasAttribute(name);
        }

        #endregion 
        /// <summary>
        /// Returns string that represents the instance
        /// Surpasses Object.ToString method
        /// </summary>
        /// <param name="hide">Indicates whether to hide senitive information</param>
        /// <param name="truncate">Indicates whether to hide truncate string</param>
        /// <returns>String that represents the instance</returns>
        public override string ToString(bool hide, bool truncate)
        {
            // The hide and truncate flags are passed through unchanged, and the formatting itself
            // happens in ToStringHelper.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
