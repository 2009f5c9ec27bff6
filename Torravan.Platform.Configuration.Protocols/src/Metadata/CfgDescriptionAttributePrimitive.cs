/*
 * Describes scalar and reference attributes. Primitive descriptions read their value from the
 * first XML attribute of the child element named after the description, falling back to a default.
 * Integer defaults use Int32.MaxValue to mean none, and date-time attributes store whole seconds
 * since the Unix epoch. Reference descriptions resolve a target class from metadata when
 * constructed. Each subclass extends setTypeMask by calling the base and OR-ing in its own flag,
 * so the mask gathers bits along the inheritance chain.
 */
using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
    /// <summary>
    /// Base class for all primitive attributes
    /// </summary>
    /// <typeparam name="T">Type of primitive attribute</typeparam>
    public abstract class CfgDescriptionAttributePrimitive<T> : CfgDescriptionAttribute
    {
        internal const string NoDefaultValueString = 
            "Default value is not defined. " +
            "Use 'HasDefaultValue' property to check if default value is defined before calling 'DefaultValue' property";

        /// <summary>
        /// Check attribute description to have some default value
        /// </summary>
        public abstract bool HasDefaultValue { get; }

        /// <summary>
        /// Get attribute description default value
        /// </summary>
        public abstract T DefaultValue { get; internal set; }

        /// <summary>
        /// Get attribute description default value.
        /// If HasDefaultValue is false then primitive type default value is returned
        /// </summary>
        public abstract T GenericDefaultValue { get; }

        public abstract T GetPrimitiveValue(XElement parentElement);

        internal CfgDescriptionAttributePrimitive(CfgDescriptionClass parent, string name, string mapping, 
                                                  string enumLiteral, string operation, bool isKey, int index, 
                                                  int protocolId)
            : base(parent, name, mapping, enumLiteral, operation, isKey, index, protocolId)
        {
        }

        /// <summary>
        /// Boxes the typed value so callers can use the untyped GetValue.
        /// </summary>
        public override object GetValue(XElement parentElement)
        {
            return GetPrimitiveValue(parentElement);
        }

        /// <summary>
        /// Returns the value of the first XML attribute on the child element named XName, whatever
        /// that attribute is called. Returns null when the child is missing or has no attributes.
        /// </summary>
        internal protected string getValueXAttributeValue(XElement parentElement)
        {
            var xElement = parentElement.Element(XName);
            if ((xElement == null) ||
                (! xElement.HasAttributes))
            {
                return null;
            }

            return xElement.FirstAttribute.Value;
        }

        /// <summary>
        /// Adds Primitive on top of the Attribute bit set by the base.
        /// </summary>
        internal protected override void setTypeMask() 
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.Primitive;
        }
    }

    /// <summary>
    /// Class for describing integer attributes
    /// </summary>
    public class CfgDescriptionAttributeInteger : CfgDescriptionAttributePrimitive<int>
    {
        /// <summary>
        /// Int32.MaxValue is the marker for no default; HasDefaultValue and DefaultValue both test
        /// for it.
        /// </summary>
        private int @default = Int32.MaxValue;

        /// <summary>
        /// Passes the action "change", so integer attributes always get the Change operation
        /// regardless of list bits or parent type.
        /// </summary>
        internal CfgDescriptionAttributeInteger(CfgDescriptionClass parent, 
                                                string name, string mapping,
                                                string enumLiteral, bool isKey, 
                                                int index, int defaultValue,
                                                int protocolId)
            : base(parent, name, mapping, enumLiteral, @"change", isKey, index, protocolId)
        {
            this.@default = defaultValue;   
        }

        /// <summary>
        /// libid is required here, and a missing default yields Int32.MaxValue, meaning none. Any
        /// action attribute in the metadata is not read.
        /// </summary>
        internal CfgDescriptionAttributeInteger(CfgDescriptionClass parent,
                                                XElement attrInfo, int index)
            : this(parent,
                   attrInfo.Attribute("name").Value,
                   attrInfo.Attribute("mapping").Value,
                   attrInfo.Attribute("libid").Value,
                   attrInfo.Attribute("key") != null ? 
                        attrInfo.Attribute("key").Value.Equals("yes") : false,
                   index,
                   attrInfo.Attribute("default") != null ?
                        int.Parse(attrInfo.Attribute("default").Value) : int.MaxValue,
                   attrInfo.Attribute("minVersion") != null ? 
                        int.Parse(attrInfo.Attribute("minVersion").Value) : 0)
        {
        }
       
        public override bool HasDefaultValue
        {
            get { return @default != Int32.MaxValue; }
        }

        public override int DefaultValue
        {
            get
            {
                if (@default == Int32.MaxValue)
                {
                    throw new NotSupportedException(NoDefaultValueString);
                }

                return @default;
            }
            // Assigning Int32.MaxValue removes the default.
            internal set
            {
                @default = value;
            }
        }

        /// <summary>
        /// Never throws; returns 0 when no default is set.
        /// </summary>
        public override int GenericDefaultValue
        {
            get
            {
                if (! HasDefaultValue)
                {
                    return 0;
                }
                return DefaultValue;
            }
        }

        /// <summary>
        /// A missing or empty value falls back to GenericDefaultValue; otherwise the raw text goes
        /// to int.Parse, which throws FormatException on non-numeric text. Example: with
        /// default="5" and no child element the result is 5; without a default it is 0.
        /// </summary>
        public override int GetPrimitiveValue(XElement parentElement)
        {
            var str = getValueXAttributeValue(parentElement);
            if (!string.IsNullOrEmpty(str))
            {
                return int.Parse(str);
            }

            return GenericDefaultValue;
        }

        internal protected override void setTypeMask() 
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.Integer;
        }

    }

    /// <summary>
    /// Class for describing Datetime attributes
    /// </summary>
    public sealed class CfgDescriptionAttributeDateTime : CfgDescriptionAttributeInteger
    {
        internal CfgDescriptionAttributeDateTime(CfgDescriptionClass parent, 
                                                 XElement attrInfo, int index)
            : base(parent, attrInfo, index)
        {
        }

        /// <summary>
        /// Throws NotSupportedException through DefaultValue when no default is set.
        /// </summary>
        public DateTime DefaultDateTimeValue
        {
            get { return GetDateTime(DefaultValue); }
        }

        /// <summary>
        /// A missing or empty value uses GenericDefaultValue, which is 0 without a default and so
        /// gives the epoch itself in local time.
        /// </summary>
        public DateTime GetDateTimeValue(XElement parentElement)
        {
            var str = getValueXAttributeValue(parentElement);
            return 
                GetDateTime(! string.IsNullOrEmpty(str) ? int.Parse(str) : GenericDefaultValue);
        }

        /// <summary>
        /// Treats the integer as seconds since the Unix epoch and converts to local time; the
        /// constructed DateTime has unspecified kind, which ToLocalTime treats as UTC. Example:
        /// 3600 becomes one hour past the epoch, shifted by the local offset.
        /// </summary>
        public static DateTime GetDateTime(int utc)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(utc).ToLocalTime();
        }

        internal protected override void setTypeMask() 
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.Time;
        }
    }

    /// <summary>
    /// Base class to describe all attribute with reference
    /// </summary>
    public abstract class CfgDescriptionAttributeReference : CfgDescriptionAttribute
    {

        private CfgDescriptionClass reference;

        /// <summary>
        /// setReference runs after the attribute base constructor, so the type mask and operation
        /// are already set when the target class is resolved.
        /// </summary>
        internal CfgDescriptionAttributeReference(CfgDescriptionClass parent, 
                                                  XElement attrInfo, int index,
                                                  CfgMetadata metadata)
            : base(parent, attrInfo, index)
        {
            setReference(attrInfo, metadata);
        }

        /// <summary>
        /// Get class description for reference
        /// </summary>
        public CfgDescriptionClass Class
        {
            get { return reference; }
            internal set { reference = value; }
        }


        protected internal abstract void setReference(XElement attrInfo, CfgMetadata metadata);

        /// <summary>
        /// Single links, meaning Link without List, return the id parsed from the child's first
        /// attribute, or 0 when it is missing or empty. Every other reference returns the child
        /// element itself, which is null if absent. Example: a child whose first attribute holds 42
        /// yields a boxed 42.
        /// </summary>
        public override object GetValue(XElement parentElement)
        {
            var xElement = parentElement.Element(XName);
            if (IsCfgType(CfgTypeMask.Link) && 
                ! IsCfgType(CfgTypeMask.List))
            {
                var str = (xElement != null && xElement.HasAttributes) ?
                    xElement.FirstAttribute.Value : null;
                return String.IsNullOrEmpty(str) ? 0 : int.Parse(str);
            }

            return xElement;
        }

        internal protected override void setTypeMask() 
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.Reference;
        }
    }

    /// <summary>
    /// Class to describe KeyValueCollection attributes
    /// </summary>
    public class CfgDescriptionAttributeKvListDelta : CfgDescriptionAttributeReference,
                                                      ICfgAttributeOperationalInfo, ICfgNameOperationalInfo
    {
        /// <summary>
        /// Passes null metadata; setReference ignores it and leaves Class null, so this attribute
        /// refers to no class.
        /// </summary>
        internal CfgDescriptionAttributeKvListDelta(CfgDescriptionClass parent, 
                                                    XElement attrInfo, int index)
            : base(parent, attrInfo, index, null)
        {    
        }

        string ICfgNameOperationalInfo.Name
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// See ICfgAttributeOperationalInfo::AttributeDescription
        /// </summary>
        public CfgDescriptionAttribute AttributeDescription
        {
            get { return this; }
        }

        /// <summary>
        /// See ICfgAttributeOperationalInfo::SubjectName
        /// </summary>
        public string SubjectName
        {
            get { return SubjectAttributeDescription.Name; }
        }

        /// <summary>
        /// See ICfgAttributeOperationalInfo::SubjectXName
        /// </summary>
        public XName SubjectXName
        {
            get { return SubjectAttributeDescription.XName; }
        }

        /// <summary>
        /// See ICfgAttributeOperationalInfo::SubjectAttributeDescription
        /// </summary>
        public CfgDescriptionAttribute SubjectAttributeDescription
        {
            // Looks up the attribute with this MappingName in the parent's subject class. The
            // parent must implement ICfgClassOperationalInfo, or the cast throws
            // InvalidCastException.
            get { return ((ICfgClassOperationalInfo)Parent).SubjectClassDescription[MappingName]; }
        }

        /// <summary>
        /// Adding List, Delta and KvList makes the attribute constructor choose Add, unless the
        /// parent is an enum or an action overrides it.
        /// </summary>
        internal protected override void setTypeMask()
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.List | CfgTypeMask.Delta | CfgTypeMask.KvList;
        }

        protected internal override void setReference(XElement attrInfo, CfgMetadata metadata)
        {
            Class = null;
        }

        /// <summary>
        /// Replaces the attribute comparer set by the base with the key-value keys comparer.
        /// </summary>
        internal protected override void setComparer()
        {
            Comparer = CfgMetadata.GetComparer<CfgKvKeysComparer>();
        }
    }


    /// <summary>
    /// Class to describe Link attributes
    /// </summary>
    public class CfgDescriptionAttributeReferenceLink : CfgDescriptionAttributeReference
    {
        internal CfgDescriptionAttributeReferenceLink(CfgDescriptionClass parent, XElement attrInfo,
                                                      int index, CfgMetadata metadata)
            : base(parent, attrInfo, index, metadata)
        {
        }

        /// <summary>
        /// Both accessors require Class to be a CfgDescriptionObject, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public Types.CfgObjectType ObjectType
        {
            get
            {
                return ((CfgDescriptionObject)Class).CfgEnum;
            }
        }

        public CfgDescriptionObject ObjectDescription 
        {
            get
            {
                return (CfgDescriptionObject)Class;
            }
        }

        internal protected override void setTypeMask() 
        {
            base.setTypeMask();
            TypeMask |= CfgTypeMask.Link;
        }

        /// <summary>
        /// Resolves the target by the linkType name, tried first as a CfgObjectType member and then
        /// as a CfgStructureType member, case-sensitively. A missing attribute becomes an empty
        /// string, which matches neither and throws ArgumentException.
        /// </summary>
        protected internal override void setReference(XElement attrInfo, CfgMetadata metadata)
        {
            string linkType = attrInfo.Attribute("linkType") != null ? 
                                attrInfo.Attribute("linkType").Value : String.Empty;

            if (Enum.IsDefined(typeof(Types.CfgObjectType), linkType))
            {
                Enum itemType = (Types.CfgObjectType)Enum.Parse(
                                                        typeof(Types.CfgObjectType),
                                                        linkType);
                Class = metadata.GetClass<CfgDescriptionClass, Types.CfgObjectType>((Types.CfgObjectType)itemType);
            }
            else if (Enum.IsDefined(typeof(Types.CfgStructureType), linkType))
            {
                Enum itemType = (Types.CfgStructureType)Enum.Parse(
                                                        typeof(Types.CfgStructureType),
                                                        linkType);
                Class = metadata.GetClass<CfgDescriptionClass, Types.CfgStructureType>((Types.CfgStructureType)itemType);
            }

            else
            {
                throw new ArgumentException("Unknown enum :" + linkType);
            }
        }
    }

}
