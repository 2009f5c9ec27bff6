/*
 * Base of attribute descriptions. It records the owning class, the mapping name, the key flag, the
 * CfgObjectProperty parsed from the library id, and the operation to apply during deserialization.
 * Attributes are built from explicit values or from a metadata XML element whose name and mapping
 * attributes must be present and whose other attributes are optional. Reading a value from a
 * parent element is left to subclasses through GetValue.
 */
using System;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
    /// <summary>
    /// Base class for all attributes
    /// </summary>
    public abstract class CfgDescriptionAttribute : CfgDescription, ICfgEnum<CfgObjectProperty>
    {
        private string mapping;
        private CfgDescriptionClass parent;
        private bool isKey;
        private CfgOperation operation;
        private CfgObjectProperty type;
        private int constValue;
        public abstract object GetValue(XElement parentElement);

        internal CfgDescriptionAttribute(CfgDescriptionClass parent, string name, string mapping, 
                                         string enumLiteral, string action, bool isKey, int index,
                                         int protocolVersion)
            : base(name, index, protocolVersion)
        {
            this.parent = parent;
            this.mapping = mapping;
            this.isKey = isKey;

            // Enum.Parse needs an exact CfgObjectProperty member name and throws on anything else;
            // without a literal the property keeps its default.
            if (enumLiteral != null)
            {
                type = (CfgObjectProperty) Enum.Parse(typeof (CfgObjectProperty), enumLiteral);
            }

            // Attributes of non-enum classes default to Add when they are lists or key-value
            // lists, and to Change otherwise. The IsCfgType calls see the full mask because the
            // base constructor already ran setTypeMask. Attributes with no parent or an enum
            // parent keep the enum's default value.
            if (parent != null)
            {
                if (! parent.IsCfgType(CfgTypeMask.Enum))
                {
                    if (IsCfgType(CfgTypeMask.List) || IsCfgType(CfgTypeMask.KvList))
                        operation = CfgOperation.Add;
                    else
                        operation = CfgOperation.Change;
                }
            }

            // An explicit action replaces the default chosen above.
            if (action != null)
            {
                setOperation(action);
            }
        }

        /// <summary>
        /// Reads name and mapping, which must exist, then libid, action, key and minVersion. key is
        /// true only for exactly "yes", and minVersion is 0 when absent.
        /// </summary>
        internal CfgDescriptionAttribute(CfgDescriptionClass parent, XElement attrInfo, int index)
            : this(parent,
                   attrInfo.Attribute("name").Value,
                   attrInfo.Attribute("mapping").Value,
                   attrInfo.Attribute("libid") != null ? 
                        attrInfo.Attribute("libid").Value : null,
                   attrInfo.Attribute("action") != null ? 
                        attrInfo.Attribute("action").Value : null,
                   attrInfo.Attribute("key") != null ? 
                        attrInfo.Attribute("key").Value.Equals("yes") : false,
                   index,
                   attrInfo.Attribute("minVersion") != null ? 
                        int.Parse(attrInfo.Attribute("minVersion").Value) : 0)
        {
        }


        /// <summary>
        /// Return class which contain this description
        /// </summary>
        public CfgDescriptionClass Parent
        {
            get { return parent; }
            internal set { parent = value; }
        }

        /// <summary>
        /// Is this attribute a key or not
        /// </summary>
        public bool IsKey
        {
            get { return isKey; }
            internal set { isKey = value; }
        }

        /// <summary>
        /// Get name of element in JSON CfgMetadata.Ns.
        /// </summary>
        public virtual string SchemaName
        {
            // Defaults to Name; subclasses may override it to use a different element name.
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Name of serialized attribute.
        /// </summary>
        public string MappingName
        {
            get { return mapping; }
            internal set { mapping = value; }
        }
        
        /// <summary>
        /// Get attribute description action type for serialization
        /// </summary>
        public CfgOperation Operation
        {
            get { return operation; }
        }

        public CfgObjectProperty CfgEnum 
        {
            get
            {
                return type;
            }
            internal set
            {
                type = value;
            }
        }

        /// <summary>
        /// Get value of const definition for attribute.
        /// </summary>
        public int Const
        {
            get { return constValue; }
            internal set { constValue = value; }
        }

        internal protected override void setTypeMask() 
        {
            // Marks every attribute with the Attribute bit; subclasses call this and add their own
            // bits.
            TypeMask |= CfgTypeMask.Attribute;
        }

        internal protected override void setComparer() 
        {
            Comparer = CfgMetadata.GetComparer<CfgBaseComparer>();
        }

        /// <summary>
        /// Setup an attribute action type in which deserialization we should apply.
        /// </summary>
        /// <param name="operation">Action type should be one of <code>Operation.REMOVE</code>, <code>Operation.ADD</code> and <code>Operation.CHANGE</code></param>
        private void setOperation(string operation)
        {
            // Maps metadata action text case-sensitively: delete to Remove, add to Add, change to
            // Change. Any other text throws.
            switch(operation)
            {
                case "delete":
                    this.operation = CfgOperation.Remove;
                    break;
                case "add":
                    this.operation = CfgOperation.Add;
                    break;
                case "change":
                    this.operation = CfgOperation.Change;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("operation", operation, "Unknown operation");
            }
        }
    }
}
