using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Solutions
{
    /// <summary>
    /// This class contains these key parts: data fields, constructor, attributes' properties, API methods.
    /// Attributes' code region contains properties which can be used to access 
    /// the message's attributes.
    /// </summary>
    [Serializable]
    internal sealed class RequestStartSolutionData : RequestStartSolution, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
    {

        #region DataSupport Members
        /// <summary>
        /// Gets a dictionary containing all associations between attribute IDs and their properties' names.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// The parser is not serialized. OnSerializing first parses everything into properties, so
        /// nothing still pending is lost when the parser is dropped.
        /// </summary>
        [NonSerialized]
        volatile CodecLazyParser lazyParser;

        /// <summary>
        /// Gets the lazy parser of the message, creating it on first use.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get
            {
                // This is double-checked locking. The field is volatile so that a second thread
                // never sees a parser that is only partly built.
                if (lazyParser == null)
                {
                    lock (this)
                    {
                        // The check is repeated inside the lock because another thread may have
                        // created the parser while this one waited.
                        if (lazyParser == null)
                        {
                            lazyParser = new CodecLazyParser(this);
                        }
                    }
                }
                return lazyParser;
            }
        }

        [NonSerialized]
        private ArrayList packagers;

        /// <summary>
        /// The ordered table keeps attributes in insertion order, so ToString prints them in that
        /// order. The 7 is only an initial capacity.
        /// </summary>
        private readonly IDictionary properties = new Commons.Collections.Internal.OrderedHashtable(7);

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // The field is copied to a local so the null check and the call use the same instance.
            CodecLazyParser p = lazyParser;
            if (p != null)
            {
                // All pending attributes are parsed before serialization because the parser itself
                // is not serialized.
                p.ParseAll();
            }
        }

        /// <summary>
        /// This constructor is used by deserialization. The properties come back through the base
        /// serialization, and the parser stays null.
        /// </summary>
        protected RequestStartSolutionData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        bool Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport.HasLazyActions
        {
            // This is false when no parser has been created yet, meaning nothing is waiting to be
            // parsed lazily.
            get { return lazyParser != null && lazyParser.HasActions; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return SolutionControlServerEnumDescription.GetDescription(enumType, val);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an instance of message with default values and
        /// initializes its properties excluding mandatory properties, if
        /// any, which can be initilaized by factory method.
        /// </summary>
        public RequestStartSolutionData()
        {
            // Every start-solution request is fixed to the Solution object type. The setter is
            // protected, so callers cannot change it.
            this.properties["ControlObjectType"] = ControlObjectType.Solution;
        }

        /// <summary>
        /// Creates an instance of message and initiales the values of all
        /// mandatory properties.
        /// </summary>

        /// <param name="controlObjectId">Identifier of the target of the control command, such as Host ID or Group ID</param>        



        public RequestStartSolutionData(int controlObjectId)
            : this()
        {
            // The parameterless constructor runs first, so ControlObjectType is already set when
            // ControlObjectId is added.
            this.properties["ControlObjectId"] = controlObjectId;
        }
        #endregion Constructors

        #region Static Members
        static RequestStartSolutionData()
        {
            attrsInfo = new Hashtable();
            // Each attribute is registered twice, once under its numeric id and once under its
            // property name, so either key can be used for lookup.
            AttributeInfo info = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, false, false, "ControlObjectType", true, true, false);
            attrsInfo["1"] = info;
            info = new AttributeInfo(typeof(ControlObjectType), "attr_cfg_obj_type", "1", false, false, false, false, "ControlObjectType", false, true, false);
            attrsInfo["ControlObjectType"] = info;
            // For example, ReferenceId is stored under both "0" and "ReferenceId". The two entries
            // differ only in the flag that follows the property name.
            AttributeInfo rid = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
            attrsInfo["0"] = rid;
            rid = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
            attrsInfo["ReferenceId"] = rid;
            AttributeInfo cid = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", true, false, false);
            attrsInfo["2"] = cid;
            cid = new AttributeInfo(typeof(int), "attr_cfg_obj_id", "2", false, false, true, false, "ControlObjectId", false, false, false);
            attrsInfo["ControlObjectId"] = cid;
        }
        #endregion Static Members

        #region Attributes Properties
        /// <summary>
        /// ControlObjectType attribute's setter and getter: ControlObjectType 
        /// </summary>
        protected override ControlObjectType ControlObjectType
        {
            // If the attribute is missing, the getter returns the type's null default instead of
            // throwing a cast error on a null entry.
            get { return properties.Contains("ControlObjectType") ? (ControlObjectType)properties["ControlObjectType"] : (ControlObjectType)NullValues.GetDefault(typeof(ControlObjectType)); }
            set { this.properties["ControlObjectType"] = value; }
        }


        /// <summary>
        /// ReferenceId attribute's setter and getter: int 
        /// </summary>
        public override int ReferenceId
        {
            // Without an assigned reference, this returns the int null default.
            get { return properties.Contains("ReferenceId") ? (int)properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int)); }
            set { this.properties["ReferenceId"] = value; }
        }


        /// <summary>
        /// ControlObjectId attribute's setter and getter: int 
        /// </summary>
        public override int ControlObjectId
        {
            // An unset ControlObjectId reads back as the null default, which is indistinguishable
            // from a value explicitly set to that same number.
            get { return properties.Contains("ControlObjectId") ? (int)properties["ControlObjectId"] : (int)NullValues.GetDefault(typeof(int)); }
            set { this.properties["ControlObjectId"] = value; }
        }



        /// <summary>
        /// Gets a dictionary containing association between this message's properties and their corresponding names.
        /// </summary>
        public IDictionary Properties
        {
            get { return this.properties; }
        }


        /// <summary>
        /// Gets a dictionary containing all associations between attribute IDs and their properties names.
        /// </summary>
        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        /// <summary>
        /// Gets or sets the endpoint.
        /// </summary>
        Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                return Endpoint;
            }
            set
            {
                end_point = value;
            }
        }

        /// <summary>
        /// Sets the message description.
        /// </summary>
        /// <param name="pd">Message description.</param>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
		
		/// <summary>
        /// Assigns the protocol ID.
        /// </summary>
        /// <param name="prot_id">Protocol ID.</param>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }	

        /// <summary>
        /// Gets the packagers collection.
        /// </summary>
        public IList CustomPackagers
        {
            get { return packagers; }
        }
        #endregion Attributes Properties

        #region IUpdatableReference implementation
        public object RetrieveReference()
        {
            // Null means no reference has been assigned. The check avoids returning the default
            // int as if it were a real reference.
            return !properties.Contains("ReferenceId") ? null : (object)ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves the existing ReferenceId unchanged.
            if (reference == null)
            {
                return;
            }
            else
            {
                // The reference must be a boxed int. Any other type throws an InvalidCastException
                // here.
                this.ReferenceId = (int)reference;
                return;
            }
        }
        #endregion

        #region IMessage Members
        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public override Object this[string name]
        {
            get
            {
                // The named attribute is parsed first, if it is still pending, so the lookup
                // returns the decoded value.
                if (lazyParser != null)
                    lazyParser.Parse(name);
                // An unknown name returns null rather than throwing.
                return properties[name];
            }
            set
            {
                // Only ReferenceId and ControlObjectId can be set by name. Any other name,
                // including ControlObjectType, is ignored. A non-int value throws when it is cast.
                if (String.Compare(name, "ReferenceId") == 0)
                    properties[name] = (int)value;
                else
                if (String.Compare(name, "ControlObjectId") == 0)
                    properties[name] = (int)value;
            }
        }
        /// <summary>
        /// Determines whether the message contains a specified property
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns>
        /// <c>True</c> if the message contains a specified property<br/>
        /// <c>false</c> if the message does not contain a specified property<br/>
        /// </returns>
        public override bool Contains(string name)
        {
            // An attribute still waiting to be parsed counts as present, even though it is not yet
            // in the properties table.
            return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
        }
        /// <summary>
        /// Gets all attributes of the message and converts their names and values to a string representation.
        /// </summary>
        /// <param name="hide">Hides a sensitive information if true </param>
        /// <param name="truncate">Truncates a long string if true</param>
        /// <returns>String with all attributes and their values</returns>
        public override string ToString(bool hide, bool truncate)
        {
            // The formatting, masking and truncation are all done by ToStringHelper.
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion IMessage Members
    }
}
