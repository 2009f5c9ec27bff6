/*
 * Holds the field values and attribute metadata for an alarm-info event message. A static table
 * maps each wire attribute to its type and attribute name, under both a numeric id string and a
 * property name. Instance values live in an ordered dictionary keyed by property name. The typed
 * properties and the string indexer read and write that dictionary, and fall back to NullValues
 * defaults for absent fields. When a lazy parser has been attached through the LazyParser
 * property, reads through the indexer and of AlarmDescription and XkvData first ask it to decode
 * the named attribute, and Contains also counts attributes it still holds undecoded.
 */
namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

    using Torravan.Platform.Management.Protocols.SolutionControlServer;
    using Torravan.Platform.Management.Protocols.SolutionControlServer.Internal;

    partial class EventAlarmInfoData
    {
        /// <summary>
        /// Attribute descriptions, keyed by attribute id and by property name
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Current field values keyed by property name. The full constructor, the indexer setter
        /// and the typed setters write here, and every typed getter reads here before falling back
        /// to a default.
        /// </summary>
        private readonly IDictionary properties = new OrderedHashtable(7);

        static EventAlarmInfoData()
        {
            attrsInfo = new Hashtable();
            // Each AddAttribute call makes two entries. For example, "1" and "ControlObjectType"
            // both describe attr_cfg_obj_type of type ControlObjectType, and differ only in the
            // ninth constructor argument: true under the id key, false under the name key.
            AddAttribute(typeof(ControlObjectType), "attr_cfg_obj_type", "1", "ControlObjectType");
            AddAttribute(typeof(int), "attr_cfg_obj_id", "2", "ControlObjectId");
            AddAttribute(typeof(int), "attr_alarm_cond_dbid", "4", "AlarmConditionId");
            AddAttribute(typeof(int), "attr_exec_time", "5", "ActivationTime");
            AddAttribute(typeof(int), "attr_exec_time_out", "6", "ExpirationTimeout");
            AddAttribute(typeof(string), "attr_message", "9", "Description");
            // AlarmDescription and XkvData are entered by hand because they use CodecAttributeInfo
            // with AttrXKVDataCodec rather than plain AttributeInfo. Both share the wire name
            // attr_xkv_data and are told apart by id, 1000 versus 13.
            attrsInfo["1000"] = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(AlarmDescription), "attr_xkv_data", "1000", false, false, true, false, "AlarmDescription", true, false, false);
            attrsInfo["AlarmDescription"] = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(AlarmDescription), "attr_xkv_data", "1000", false, false, true, false, "AlarmDescription", false, false, false);
            // XkvData's first and third boolean flags are true and false, the reverse of
            // AlarmDescription's; its id and name entries again differ only in the ninth argument.
            attrsInfo["13"] = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(KeyValueCollection), "attr_xkv_data", "13", true, false, false, false, "XkvData", true, false, false);
            attrsInfo["XkvData"] = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(KeyValueCollection), "attr_xkv_data", "13", true, false, false, false, "XkvData", false, false, false);
            AddAttribute(typeof(int), "attr_obj_live_status", "12", "ControlStatus");
        }

        /// <summary>
        /// Registers one plain attribute under its id and its property name. A later call with the
        /// same id or name replaces the earlier entry, because Hashtable assignment overwrites.
        /// </summary>
        private static void AddAttribute(Type type, string attrName, string id, string propertyName)
        {
            attrsInfo[id] = new AttributeInfo(type, attrName, id, false, false, true, false, propertyName, true, false, false);
            attrsInfo[propertyName] = new AttributeInfo(type, attrName, id, false, false, true, false, propertyName, false, false, false);
        }

        /// <summary>
        /// Collection of datafields properties 
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Parse runs first so that a value the lazy parser still holds is decoded into
                // properties before the lookup. With no parser attached, only values already
                // stored are visible.
                if(lazyParser != null)
                    lazyParser.Parse(name); 
                return this.properties[name]; 
            }
            set 
            {
				// Names are matched with a case-sensitive String.Compare, and the value is unboxed
				// to that field's type. A boxed long or a null passed for ControlObjectId
				// therefore throws InvalidCastException or NullReferenceException instead of being
				// stored. A name matched by no branch leaves properties unchanged.
				if (String.Compare(name, "ControlObjectType") == 0)
					this.properties[name] = (ControlObjectType)value;
				else if (String.Compare(name, "ControlObjectId") == 0)
					this.properties[name] = (int)value;
				else if (String.Compare(name, "AlarmConditionId") == 0)
					this.properties[name] = (int)value;
				else if (String.Compare(name, "ActivationTime") == 0)
					this.properties[name] = (int)value;
				else if (String.Compare(name, "ExpirationTimeout") == 0)
					this.properties[name] = (int)value;
				else if (String.Compare(name, "Description") == 0)
					this.properties[name] = (string)value;
				else if (String.Compare(name, "AlarmDescription") == 0)
					this.properties[name] = (AlarmDescription)value;
				else if (String.Compare(name, "ControlStatus") == 0)
					this.properties[name] = (int)value;
            }
        }

        public override bool Contains(string name)
        {
            // An attribute counts as present if it is already stored or the lazy parser still
            // reports it, so this can return true before the value has been decoded.
            return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated to ToStringHelper, which receives this instance and both
            // flags unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }

        public override ControlObjectType ControlObjectType
        {
            get
            {
                // Unlike the indexer, this getter and the int and string getters below do not
                // consult the lazy parser. An absent key yields whatever NullValues supplies for
                // the type.
                if (properties.Contains("ControlObjectType"))
                    return (ControlObjectType)properties["ControlObjectType"];
                return (ControlObjectType)NullValues.GetDefault(typeof(ControlObjectType));
            }
            set
            {
                properties["ControlObjectType"] = value;
            }
        }

        public override int ControlObjectId
        {
            get
            {
                if (properties.Contains("ControlObjectId"))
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
                if (properties.Contains("AlarmConditionId"))
                    return (int)properties["AlarmConditionId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["AlarmConditionId"] = value;
            }
        }

        public override int ActivationTime
        {
            get
            {
                if (properties.Contains("ActivationTime"))
                    return (int)properties["ActivationTime"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ActivationTime"] = value;
            }
        }

        public override int ExpirationTimeout
        {
            get
            {
                if (properties.Contains("ExpirationTimeout"))
                    return (int)properties["ExpirationTimeout"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ExpirationTimeout"] = value;
            }
        }

        public override string Description
        {
            get
            {
                if (properties.Contains("Description"))
                    return (string)properties["Description"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Description"] = value;
            }
        }

        public override AlarmDescription AlarmDescription
        {
            get
            {
                // AlarmDescription is codec-backed, so its getter asks the lazy parser to decode
                // it before checking properties.
                if(lazyParser != null)
                    lazyParser.Parse("AlarmDescription");
                if (properties.Contains("AlarmDescription"))
                    return (AlarmDescription)properties["AlarmDescription"];
                return (AlarmDescription)NullValues.GetDefault(typeof(AlarmDescription));
            }
            set
            {
                properties["AlarmDescription"] = value;
            }
        }

        /// <summary>
        /// Decoded on read like AlarmDescription, from the same attr_xkv_data wire name but under
        /// id 13. The indexer setter has no branch for this name, so writes go through this setter
        /// or the dictionary.
        /// </summary>
        protected override KeyValueCollection XkvData
        {
            get
            {
                if(lazyParser != null)
                    lazyParser.Parse("XkvData");
                if (properties.Contains("XkvData"))
                    return (KeyValueCollection)properties["XkvData"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["XkvData"] = value;
            }
        }

        public override int ControlStatus
        {
            get
            {
                if (properties.Contains("ControlStatus"))
                    return (int)properties["ControlStatus"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ControlStatus"] = value;
            }
        }

        /// <summary>
        /// Gets collection of properties
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                // Returns the live dictionary itself, so entries changed through it are seen by
                // every typed property.
                return properties;
            }
        }

        /// <summary>
        /// Gets the attribute descriptions
        /// </summary>
        public IDictionary AttrsInfo
        {
            get
            {
                // The table is static, so every instance returns the same shared descriptions.
                return attrsInfo;
            }
        }

        #region Endpoint implementation
        /// <summary>
        /// Gets or sets endpoint of this message
        /// </summary>
        /// <value>Endpoint</value>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // The getter reads the base class's Endpoint, while the setter writes the
                // end_point field directly.
                return base.Endpoint;
            }
            set
            {
                this.end_point = value;
            }
        }
        #endregion


        #region IProtocolDescriptionSupport implementation
        /// <summary>
        /// Sets protocol description
        /// </summary>
        /// <param name="pd">Protocol description</param>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }
        #endregion

        #region IUpdatableProtocolId implementation
        /// <summary>
        /// Sets protocol ID
        /// </summary>
        /// <param name="prot_id">Protocol ID</param>
        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }
        #endregion


        #region Custom packagers


        /// <summary>
        /// Not serialized; after deserialization the CustomPackagers getter creates it empty on first read.
        /// </summary>
        [System.NonSerialized]
        private ArrayList packagers;

        /// <summary>
        /// Custom packager serializer
        /// </summary>
        public IList CustomPackagers
        {
            get
            {
                if (packagers == null)
                    packagers = new ArrayList();
                return packagers;
            }
        }

        #endregion


        /// <summary>
        /// Volatile so that the unlocked null checks in this class see a parser published by the
        /// LazyParser property, which creates it under a lock. It is NonSerialized because
        /// OnSerializing first decodes everything into properties; after deserialization it is null
        /// and reads use stored values only.
        /// </summary>
        [System.NonSerialized]
        private volatile Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
    }
}
