/*
 * Describes a configuration class as an ordered list of attribute descriptions and answers lookups
 * over it. LoadAttributes walks the child elements of a type element and skips those newer than
 * the metadata's protocol version. It builds each attribute through a factory chosen first by
 * whether the type element is marked "delta", then by the element's "style". The other members
 * find attributes by Name, by SchemaName, or by mapping name and operation, select key attributes
 * ordered by Index, and extract key elements from an XML instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
    /// <summary>
    /// Describe a CfgObject
    /// </summary>
    public abstract class CfgDescriptionClass : CfgDescription
    {
        /// <summary>
        /// Holds attribute descriptions in insertion order, which matches their Index when they are
        /// filled by LoadAttributes.
        /// </summary>
        internal readonly IList<CfgDescriptionAttribute> attributes;
        /// <summary>
        /// Set internally; list attribute descriptions read Delta.ClassDescription to find their
        /// add, change and remove counterparts.
        /// </summary>
        private ICfgClassOperationalInfo delta;
        /// <summary>
        /// Built once per class and returned by EqualityComparer; setComparer installs a separate
        /// instance as Comparer.
        /// </summary>
        private CfgKeysComparer keysEqualityComparer;

        /// <summary>
        /// Type
        /// </summary>
        private CfgClassType type;

        internal CfgDescriptionClass(String name, int enumCode, int protocolVersion): base(name, enumCode, protocolVersion)
        {
            attributes = new List<CfgDescriptionAttribute>();
            keysEqualityComparer = new CfgKeysComparer(this);
            // Casting the int enumCode to the enum does no range check, and CfgDescriptionObject
            // reads the same number as a CfgObjectType.
            type = (CfgClassType)enumCode;
		}

        /// <summary>
        /// The name comes from the "name" attribute, but the protocol version passed on is the
        /// fixed value shown and is not read from the XML.
        /// </summary>
        internal CfgDescriptionClass(XElement typeInfo, int enumCode)
            : this(typeInfo.Attribute("name").Value, enumCode, 380)
        {
        }

        #region Properties

        /// <summary>
        /// Get the atributes of the CfgClass in the order they are defined by the MetaData.
        /// Nested values cannot be part of this collection
        /// </summary>
        public IEnumerable<CfgDescriptionAttribute> Attributes { get { return attributes; } }

        /// <summary>
        /// Get the sequence of attributes that compose the key of this object
        /// </summary>
        public IEnumerable<CfgDescriptionAttribute> Keys
        {
            // The query is evaluated on each enumeration, so it reflects attributes added later;
            // OrderBy keeps insertion order among equal Index values.
            get { return Attributes.Where(attribute => attribute.IsKey).OrderBy(attribute => attribute.Index); }
        }

        public CfgDescriptionAttribute this[string attributeName]
        {
            // Matches Name, not SchemaName, takes the first match and returns null when none
            // matches; for a class reference attribute, Name is the referenced class's name.
            get { return (Attributes.FirstOrDefault(attribute => attribute.Name == attributeName)); }
        }

        public ICfgClassOperationalInfo Delta
        {
            get { return delta; }
            internal set { delta = value; }
        }

        /// <summary>
        /// Get a specialized comparer able to only test for equality between the key attributes of a class object
        /// </summary>
        public CfgKeysComparer EqualityComparer
        {
            get { return keysEqualityComparer;  }
        }

        /// <summary>
        /// Get the CfgClassType enum value of this class
        /// </summary>
        public CfgClassType ClassEnum { 
        	get
			{
				return type;
			}
			internal set
			{
				type = value;
			}
        }
        #endregion

        /// <summary>
        /// Get an attribute descriptor from its name.
        /// </summary>
        public CfgDescriptionAttribute GetAttribute(string schemaName)
        {
            // Matches the XML-level SchemaName, so it can find attributes the Name indexer misses;
            // returns null when none matches.
            return (Attributes.FirstOrDefault(attribute => attribute.SchemaName == schemaName));
        }

        protected internal override void setTypeMask()
        {
            TypeMask |= CfgTypeMask.Class;
        }

        protected internal override void setComparer()
        {
            Comparer = new CfgKeysComparer(this);
        }

        internal IEnumerable<T> GetKeys<T>(XElement @class) where T: XNode
        {
            // Keeps only child elements with a non-empty "value" other than "0" whose description
            // is a key, ordered by Index. Example: key elements with Index 2 and value "5" and
            // with Index 0 and value "7" come back Index 0 first, and one with value "0" is
            // dropped as unset. The query is deferred, and a non-T element becomes null through
            // the as conversion.
            var keys = @class.Elements()
                             .Select(element => new{element, attributeDescription = this[element.Name.LocalName]})
                             .Select(fv => new { fv, attributeValue = fv.element.Attribute("value") != null ? fv.element.Attribute("value").Value : null })
                             .Where(fv => fv.attributeValue != null && fv.fv.attributeDescription.IsKey && !fv.attributeValue.Equals(String.Empty) && !fv.attributeValue.Equals("0"))
                             .OrderBy(fv => fv.fv.attributeDescription.Index)
                             .Select(fv => fv.fv.element as T);

            return keys;
        }

        /// <summary>
        /// Get the attribute descriptions mapped to a delta list attribute.
        /// </summary>
        /// <param name="mappingName"></param>
        /// <param name="operation"></param>
        /// <returns></returns>
        internal CfgDescriptionAttribute GetDeltaListAttribute(String mappingName, CfgOperation operation)
        {
            // Returns the first attribute pairing this mapping name with the operation, or null.
            // The list descriptions call it on their delta class with their own Name and cast the
            // result.
            return (Attributes
                .FirstOrDefault(attribute => (attribute.MappingName == mappingName && attribute.Operation == operation)));
        }

        internal virtual void AddAttribute(CfgDescriptionAttribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }
            // Duplicates are not checked, so adding the same description twice stores it twice.
            attributes.Add(attribute);
        }

        internal virtual void RemoveAttribute(CfgDescriptionAttribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }
            // Removes only the first occurrence; an absent attribute is ignored.
            attributes.Remove(attribute);
        }


        internal void LoadAttributes(XElement typeInfo, CfgMetadata metadata)
        {
            // i advances only for loaded attributes, so indices stay contiguous. Example: of three
            // elements where the second has a minVersion above the protocol version, the loaded
            // two get Index 0 and 1.
            int i = 0;
            // Any value other than "delta", including a missing attribute, selects the regular
            // factory.
            string elementNamespaceLocation = typeInfo.Attribute("class") != null ? typeInfo.Attribute("class").Value : null;
            foreach (XElement attributeInfo in typeInfo.Elements())
            {
                // A missing minVersion counts as 0; a non-numeric one makes Int32.Parse throw.
                var minVersion = (attributeInfo.Attribute("minVersion") != null) ? Int32.Parse(attributeInfo.Attribute("minVersion").Value) : 0;
                if ((minVersion) > metadata.ProtocolVersion)
                {
                    continue;
                }

                var descr = (elementNamespaceLocation != "delta")
                    ? createAttributeDescription(attributeInfo, i++, metadata)
                    : createDeltaAttributeDescription(attributeInfo, i++, metadata);

                AddAttribute(descr);
                

                var @ref = (attributeInfo.Attribute("ref") != null) ? attributeInfo.Attribute("ref").Value : null;
                // This check runs for every loaded element whatever its style, so any attribute
                // referring to CfgGroup marks the whole class as Group as well as the attribute.
                if (@ref == "CfgGroup")
                {
                    TypeMask |= CfgTypeMask.Group;
                    descr.TypeMask |= CfgTypeMask.Group;
                }
            }
        }

        private CfgDescriptionAttribute createAttributeDescription(XElement attributeInfo, int index, CfgMetadata metadata)
        {
            CfgDescriptionAttribute attrDesc = null;
            string style = attributeInfo.Attribute("style").Value;
			string typeRef = attributeInfo.Attribute("ref") != null ? attributeInfo.Attribute("ref").Value : null;

			// Example: "int" with a "ref" becomes an enum attribute and without one a plain
			// integer; "ulong" becomes a link only when "linkType" is present; an unknown style
			// throws NotSupportedException.
			switch (style)
            {
                case "time":
                    attrDesc = new CfgDescriptionAttributeDateTime(this, attributeInfo, index);
                    break;
                case "long":
                    attrDesc = new CfgDescriptionAttributeInteger(this, attributeInfo, index);
                    break;
                case "int":
					if (typeRef != null)
					{
						attrDesc = createEnumItem(attributeInfo, index, metadata);
					}
					else
					{
						attrDesc = new CfgDescriptionAttributeInteger(this, attributeInfo, index);
					}
					break;
				case "ulong":
					{
                            attrDesc = attributeInfo.Attribute("linkType") != null ?
                            (CfgDescriptionAttribute)new CfgDescriptionAttributeReferenceLink(this, attributeInfo, index, metadata) :
                            new CfgDescriptionAttributeInteger(this, attributeInfo, index);
					}
                    break;
				case "string":
                case "gstring":
                    attrDesc = new CfgDescriptionAttributeString(this, attributeInfo, index);
                    break;
                case "object":
                case "pobject":
                     attrDesc = createClassReferenceArttribute(attributeInfo, index, metadata);
                    break;
                case "objlist":
                case "objhash":
                case "pobjhash":
                    attrDesc = new CfgDescriptionAttributeReferenceClassList(this, attributeInfo, index, metadata);
                    break;
                case "dbidlist":
                    attrDesc = new CfgDescriptionAttributeReferenceLinkList(this, attributeInfo, index, metadata);
                    break;
				case "kvlist":
					attrDesc = new CfgDescriptionAttributeKvList(this, attributeInfo, index);
					break;
                case "intlist":
                case "strlist":
                    // String and integer lists use the delta key list type here too; its reference
                    // resolution casts Parent to ICfgClassOperationalInfo.
                    attrDesc = new CfgDescriptionAttributeReferenceKeyListDelta(this, attributeInfo, index, metadata);
                    break;
                default:
                    throw new NotSupportedException("CfgType '" + style + "' is not supported");
            }

            // Assumes a class flagged Alias is a CfgDescriptionStructure whose Alias holds an
            // attribute with the same Name. Key status is then copied from that alias attribute.
            if (IsCfgType(CfgTypeMask.Alias) && ((CfgDescriptionStructure) this).Alias != null)
            {
                attrDesc.IsKey = ((CfgDescriptionStructure) this).Alias[attrDesc.Name].IsKey;
            }

            return attrDesc;
        }

        private CfgDescriptionAttribute createDeltaAttributeDescription(XElement attributeInfo, int index, CfgMetadata metadata)
        {
            CfgDescriptionAttribute attrDesc = null;
			// Delta classes accept only reference and list styles; scalar styles such as "int" or
			// "string" throw NotSupportedException.
			switch (attributeInfo.Attribute("style").Value)
            {
                case "object":
                case "pobject":
                    attrDesc = createClassReferenceArttribute(attributeInfo, index, metadata);
                    break;
                case "objlist":
					attrDesc = new CfgDescriptionAttributeReferenceClassListDelta(this, attributeInfo, index, metadata);
                    break;
                case "dbidlist":
                    attrDesc = new CfgDescriptionAttributeReferenceLinkListDelta(this, attributeInfo, index, metadata);
                    break;
				case "kvlist":
					attrDesc = new CfgDescriptionAttributeKvListDelta(this, attributeInfo, index);
					break;
                case "intlist":
                case "strlist":
                    attrDesc = new CfgDescriptionAttributeReferenceKeyListDelta (this, attributeInfo, index, metadata);
                    break;
                default:
                    throw new NotSupportedException("Type '" + attributeInfo.Attribute("style").Value + "' is not supported in 'CfgDeltaDescription'");
            }
            return attrDesc;
        }

        private CfgDescriptionAttributeReferenceClass createClassReferenceArttribute(XElement attributeInfo, int index, CfgMetadata metadata)
        {
            CfgDescriptionAttributeReferenceClass attrDesc = null;
            // The Delta test comes first, so a referenced class with the Delta flag gets the delta
            // reference description whatever other flags it has.
            CfgDescriptionClass cl = metadata.GetClass<CfgDescriptionClass>(attributeInfo.Attribute("ref").Value);
            if (cl.IsCfgType(CfgTypeMask.Delta))
            {
                attrDesc = new CfgDescriptionAttributeReferenceClassDelta(this, attributeInfo, index, metadata);
            }
            else if (cl.IsCfgType(CfgTypeMask.Object | CfgTypeMask.Structure))
            {
                attrDesc = new CfgDescriptionAttributeReferenceClass(this, attributeInfo, index, metadata);
            }
            else
            {
                throw new NotSupportedException("Type '" + cl.TypeMask + "' is not supported in 'CfgDeltaDescription");
            }
            return attrDesc;
        }


        private CfgDescriptionAttribute createEnumItem(XElement attributeInfo, int index, CfgMetadata metadata)
        {
					string enumTypeName = attributeInfo.Attribute("ref").Value;
					
					// The enum type is found by its namespace-qualified name, so "ref" must name
					// an enum in CfgEnumNs; EnumItemType is then closed over that enum type.
					Type enumType = (Type)Type.GetType(CfgDescriptionEnum<CfgEnumType>.CfgEnumNs + '.' + enumTypeName);
			
					Type enumItemType = CfgDescriptionEnum<CfgEnumType>.EnumItemType.MakeGenericType(enumType);
			
					// The true argument allows a non-public constructor. Every property is then
					// set by name through reflection, so renaming one would only fail at runtime.
					object instance = Activator.CreateInstance(enumItemType, true);

					CfgUtilities.InvokePropertySetter(instance, "Parent", this);
					CfgUtilities.InvokePropertySetter(instance, "Name", attributeInfo.Attribute("name").Value);
					CfgUtilities.InvokePropertySetter(instance, "MappingName", attributeInfo.Attribute("mapping").Value);
					CfgUtilities.InvokePropertySetter(instance, "Index", index);
					var key = attributeInfo.Attribute("key") != null ? attributeInfo.Attribute("key").Value : null;
					var defaultEnum = attributeInfo.Attribute("default") != null ? attributeInfo.Attribute("default").Value : null;
					var minVersion = (attributeInfo.Attribute("minVersion") != null) ? Int32.Parse(attributeInfo.Attribute("minVersion").Value) : 0;
					var @const = (attributeInfo.Attribute("const") != null) ? Int32.Parse(attributeInfo.Attribute("const").Value) : 0;

					// Any key value other than "yes" sets IsKey to false, while an absent one
					// leaves the default.
					if (key != null)
					{
						CfgUtilities.InvokePropertySetter(instance, "IsKey", key.Equals("yes"));
					}
					if (defaultEnum != null)
					{
						// Enum.Parse is case-sensitive here and throws on a name the enum lacks.
						CfgUtilities.InvokePropertySetter(instance, "DefaultEnumValue", Enum.Parse(enumType, defaultEnum));
					}

					CfgUtilities.InvokePropertySetter(instance, "EnumDescription", metadata.GetEnum(attributeInfo.Attribute("ref").Value));
					// A minVersion or const of 0 cannot be told apart from an absent one, so
					// neither is set in that case.
					if (minVersion != 0)
					{
						CfgUtilities.InvokePropertySetter(instance, "ProtocolVersion", minVersion);
					}
					if (@const != 0)
					{
						CfgUtilities.InvokePropertySetter(instance, "Const", @const);
					}
					// "libid" is required and must name a CfgObjectProperty member.
					CfgUtilities.InvokePropertySetter(instance, "CfgEnum", Enum.Parse(typeof(CfgObjectProperty), attributeInfo.Attribute("libid").Value));

					return instance as CfgDescriptionAttribute;
        }
	}
}
