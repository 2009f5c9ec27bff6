/*
 * Holds the field values and attribute metadata for an error event message about a failed request.
 * Six plain attributes are registered in a static table under both their numeric id string and
 * their property name. Instance values live in an ordered dictionary keyed by property name, and
 * the typed properties and the string indexer read and write it. Typed getters return the
 * NullValues default for absent fields, and only the indexer and Contains consult a lazy parser
 * when one is attached. The full constructor does not set ReferenceId; that value is handled
 * through the ReferenceId property and through RetrieveReference and UpdateReference.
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

    partial class EventErrorData
    {
        /// <summary>
        /// Attribute descriptions, keyed by attribute id and by property name
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Current field values by property name. The full constructor, the indexer setter and the
        /// typed setters write here; the typed getters and RetrieveReference read here.
        /// </summary>
        private readonly IDictionary properties = new OrderedHashtable(7);

        static EventErrorData()
        {
            attrsInfo = new Hashtable();
            // Id "0" maps to attr_ref_id for ReferenceId. Each call adds the id key and the
            // property-name key, which differ only in the ninth constructor argument.
            AddAttribute(typeof(int), "attr_ref_id", "0", "ReferenceId");
            AddAttribute(typeof(int), "attr_client", "7", "Client");
            AddAttribute(typeof(Errors), "attr_error_code", "8", "ErrorCode");
            AddAttribute(typeof(ControlObjectType), "attr_cfg_obj_type", "1", "ControlObjectType");
            AddAttribute(typeof(int), "attr_cfg_obj_id", "2", "ControlObjectId");
            AddAttribute(typeof(string), "attr_message", "9", "Description");
        }

        /// <summary>
        /// Registers one attribute under two keys. A repeated id or name would overwrite the
        /// earlier Hashtable entry.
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
                // With a parser attached, Parse(name) runs before the lookup, so a pending
                // attribute is decoded into properties first.
                if(lazyParser != null)
                    lazyParser.Parse(name); 
                return this.properties[name]; 
            }
            set 
            {
				// Values are unboxed to the exact field type: passing a boxed long or a null for
				// ReferenceId throws instead of storing. A name not listed here changes nothing.
				if (String.Compare(name, "ReferenceId") == 0)
					this.properties[name] = (int)value;
				else if (String.Compare(name, "Client") == 0)
					this.properties[name] = (int)value;
				else if (String.Compare(name, "ErrorCode") == 0)
					this.properties[name] = (Errors)value;
				else if (String.Compare(name, "ControlObjectType") == 0)
					this.properties[name] = (ControlObjectType)value;
				else if (String.Compare(name, "ControlObjectId") == 0)
					this.properties[name] = (int)value;
				else if (String.Compare(name, "Description") == 0)
					this.properties[name] = (string)value;
            }
        }

        public override bool Contains(string name)
        {
            // True if the value is stored or the lazy parser still reports the attribute, even
            // before it has been decoded.
            return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        public override int ReferenceId
        {
            get
            {
                // No lazy parsing here. A missing key yields the NullValues default for int, which
                // RetrieveReference avoids by testing the key itself.
                if (properties.Contains("ReferenceId"))
                    return (int)properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        public override int Client
        {
            get
            {
                if (properties.Contains("Client"))
                    return (int)properties["Client"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Client"] = value;
            }
        }

        public override Errors ErrorCode
        {
            get
            {
                // Same pattern for the enum: an absent ErrorCode gives whatever NullValues returns
                // for Errors.
                if (properties.Contains("ErrorCode"))
                    return (Errors)properties["ErrorCode"];
                return (Errors)NullValues.GetDefault(typeof(Errors));
            }
            set
            {
                properties["ErrorCode"] = value;
            }
        }

        public override ControlObjectType ControlObjectType
        {
            get
            {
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

        /// <summary>
        /// Gets collection of properties
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                // Returns the live dictionary, so edits through it show up in the typed
                // properties.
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
                // A static table shared by every instance.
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
                // The getter reads the base Endpoint, while the setter assigns the end_point field
                // directly.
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


        [System.NonSerialized]
        private ArrayList packagers;

        /// <summary>
        /// Custom packager serializer
        /// </summary>
        public IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }

        #endregion


        #region IReferenceable implementation

        public object RetrieveReference()
        {
            // Checks the dictionary directly, so an unset reference id returns null rather than
            // the default the ReferenceId getter would give.
            if (properties.Contains("ReferenceId"))
            {
                return ReferenceId;
            }
            return null;
        }

        public void UpdateReference(object reference)
        {
            // A null reference is ignored and leaves any stored id in place. Any other value must
            // be a boxed int, or the cast throws InvalidCastException.
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }

        #endregion

        /// <summary>
        /// Volatile so the unlocked checks in the indexer and Contains see a parser published under
        /// the LazyParser lock. It is not serialized; OnSerializing first decodes pending
        /// attributes into properties.
        /// </summary>
        [System.NonSerialized]
        private volatile Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
    }
}
