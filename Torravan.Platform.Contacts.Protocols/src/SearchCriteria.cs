using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    #region BaseSearchCriteria

    /// <summary>
    /// The abstract class that describes criteria to apply to the search.
    /// </summary>
    [XmlCodec(typeof(XmlCodec2))]
    public abstract class BaseSearchCriteria : AbstractPrintable
    {
        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        protected BaseSearchCriteria()
        {
        }

        /// <summary>
        /// For a TenantId criterion whose value is a whole number, the marshaled AttrValue is
        /// replaced by an int, so "42" is sent as the number 42 instead of a string.
        /// </summary>
        private KeyValueCollection Transform(SimpleSearchCriteria criteria, KeyValueCollection source)
        {
            int val;
            // A null AttrName throws here. The name test ignores case, and values that are not
            // numbers stay strings.
            if (criteria != null && criteria.AttrName.Equals("TenantId", StringComparison.InvariantCultureIgnoreCase) &&
                int.TryParse(criteria.AttrValue, out val) && source.ContainsKey("AttrValue"))
            {
                // Removes the entry before adding it again, so the key is not duplicated.
                source.Remove("AttrValue");
                source.Add("AttrValue", val);
            }
            return source;
        }

        /// <summary>
        /// Constructs an instance of the <c>KeyValueCollection</c> class to prepare the data for the source code protocol.
        /// </summary>
        /// <param name="factory"></param>
        /// <returns></returns>
        public KeyValueCollection Marshal(ContactServerFactory factory)
        {
            // Chooses the factory overload from the real subclass. Any other subclass gives null.
            if (this is ComplexSearchCriteria)
                return factory.Marshal((ComplexSearchCriteria)this);
            else
                if (this is SimpleSearchCriteria)
                    return Transform(this as SimpleSearchCriteria, factory.Marshal((SimpleSearchCriteria)this));
                else
                    return null;
        }

        /// <summary>
        /// Determines which criteria applies to the KeyValueCollection structure.
        /// </summary>
        /// <param name="kvlist"></param>
        /// <returns></returns>
        public static BaseSearchCriteria Resolve(KeyValueCollection kvlist)
        {
            // Prefix is checked first, so a collection that has both keys is read as complex.
            if (kvlist.Get("Prefix") != null)
                return new ComplexSearchCriteria();
            if (kvlist.Get("SimpleOperator") != null)
                return new SimpleSearchCriteria();
            // Null means the collection matches neither form.
            return null;
        }

        internal class XmlCodec2 : ICustomTypeCodec
        {

            #region Implementation of ICustomTypeCodec

            public void SetProtocolData(object protocolData)
            {
            }

            public void SetMessage(IMessage message)
            {
            }

            public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// Encodes an XML-serializable property.
            /// </summary>
            public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
            {
                // The child element is named after the concrete type, because DecodeFromXml uses
                // that name to pick the type.
                if (customTypeObject is SimpleSearchCriteria)
                {
                    XmlElement element = attributeElement.OwnerDocument.CreateElement("SimpleSearchCriteria",
                                                                                       attributeElement.NamespaceURI);
                    if (ListXmlCodec.ObjectToXml(customTypeObject, element))
                    {
                        attributeElement.AppendChild(element);
                    }
                }
                else
                    if (customTypeObject is ComplexSearchCriteria)
                    {
                        XmlElement element = attributeElement.OwnerDocument.CreateElement("ComplexSearchCriteria",
                                                                                          attributeElement.NamespaceURI);
                        if (ListXmlCodec.ObjectToXml(customTypeObject, element))
                        {
                            attributeElement.AppendChild(element);
                        }
                    }
            }

            public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
            {
                // When given the wrapping property element, the navigator moves to its first
                // child, the criterion itself.
                if (attributeElement.Name == "SearchCriteria")
                {
                    attributeElement.MoveToFirstChild();
                }

                if (attributeElement.Name == "SimpleSearchCriteria")
                {
                    return ListXmlCodec.XmlToObject(attributeElement, typeof(SimpleSearchCriteria));
                }
                else
                    if (attributeElement.Name == "ComplexSearchCriteria")
                    {
                        return ListXmlCodec.XmlToObject(attributeElement, typeof(ComplexSearchCriteria));
                    }

                // An element with any other name gives null.
                return null;
            }

            public string GetLogType()
            {
                return "CustomObject";
            }


            /// <summary>
            /// Throws, so this codec cannot be used to write log output.
            /// </summary>
            public void AppendLogValue(System.Text.StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
            {
                throw new Exception("The method or operation is not implemented.");
            }
            #endregion
        }



    }
    #endregion


    /// <summary>
    /// Describes complex search criteria to apply to the contacts search
    /// </summary>
    [Serializable]
    public class ComplexSearchCriteria : BaseSearchCriteria
    {
        private NullablePrefixes prefix;
        private SearchCriteriaCollection criterias;

        #region Properties

       /// <summary>
       /// Gets or sets the key word specifying how to combine search criteria.
       /// </summary>
        [XmlSerializable]
        public NullablePrefixes Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        /// <summary>
        /// Gets or sets the filter conditions for the search.
        /// </summary>
        [XmlSerializable]
        public SearchCriteriaCollection Criterias
        {
            get { return criterias; }
            set { criterias = value; }
        }

        #endregion

        #region overriden ToString

        /// <summary>
        /// overriden ToString
        /// </summary>
        /// <returns>string reperesentation of the object </returns>
        public override string ToString()
        {
            return ToString(0);
        }

        /// <summary>
        /// Overriden ToString
        /// </summary>
        /// <param name="ident">Ident</param>
        /// <returns>string reperesentation of the current object</returns>
        public override string ToString(int ident)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            buffer.Append("\n");
            System.Text.StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(ident);

            if (prefix != null)
            {
                buffer.AppendFormat("{0}Prefix={1}\n", indentBuffer, prefix);
            }

            if (criterias != null)
            {
                // Nested criteria are indented one more level than the prefix.
                buffer.AppendFormat("{0}Criterias={1}\n", indentBuffer, criterias.ToString(ident + 1));
            }

            return buffer.ToString();
        }
        #endregion
    }


    /// <summary>
    /// Describes simple search criteria to apply to the contacts search
    /// </summary>
    [Serializable]
    public class SimpleSearchCriteria : BaseSearchCriteria
    {
        private NullableOperators simpleOperator;
        private string attrName;
        private string attrValue;

        #region Properties

        /// <summary>
        /// Gets or sets the operator for the search.
        /// </summary>
        [XmlSerializable]
        public NullableOperators Operator
        {
            get { return simpleOperator; }
            set { simpleOperator = value; }
        }

        /// <summary>
        /// Gets or sets the attribute name for the search operation.
        /// </summary>
        /// <remarks>TenantId: to perform a tenant-related operation, such as a query or 
        /// allocation for a specific customer for multitenant installation of Contact Server, 
        /// set the ID of the tenant in the AttrValue key field;</remarks>
        [XmlSerializable]
        public string AttrName
        {
            get { return attrName; }
            set { attrName = value; }
        }

        /// <summary>
        /// Gets or sets the attribute value for the search operation.
        /// </summary>
        [XmlSerializable]
        public string AttrValue
        {
            get { return attrValue; }
            set { attrValue = value; }
        }
        #endregion


        #region overriden ToString

        /// <summary>
        /// overriden ToString
        /// </summary>
        /// <returns>string reperesentation of the object </returns>
        public override string ToString()
        {
            return ToString(0);
        }

        /// <summary>
        /// Overriden ToString
        /// </summary>
        /// <param name="ident">Ident</param>
        /// <returns>string reperesentation of the current object</returns>
        public override string ToString(int ident)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            buffer.Append("\n");
            System.Text.StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(ident);

            if (simpleOperator != null)
            {
                buffer.AppendFormat("{0}SimpleOperator={1}\n", indentBuffer, simpleOperator);
            }

            if (attrName != null)
            {
                buffer.AppendFormat("{0}AttrName={1}\n", indentBuffer, attrName);
            }
            if (attrValue != null)
            {
                buffer.AppendFormat("{0}AttrValue={1}\n", indentBuffer, attrValue);
            }

            return buffer.ToString();
        }
        #endregion
    }



    /// <summary>
    /// Sorting criteria
    /// </summary>
    [Serializable]
    public class SortCriteria: AbstractPrintable
    {
        private string attrName;
        /// <summary>
        /// This is null when unset; the value it holds decides the sort priority.
        /// </summary>
        private NullableInt sortIndex;
        private NullableSortMode sortOperator;

        #region Properties

        /// <summary>
        /// Contains the name of the attribute by which to sort.
        /// </summary>
        [XmlSerializable]
        public string  AttrName
        {
            get { return attrName; }
            set { attrName = value; }
        }

        /// <summary>
        /// Contains the order priority of the attribute.
        /// </summary>
        [XmlSerializable]
        public NullableInt SortIndex
        {
            get { return sortIndex; }
            set { sortIndex = value; }
        }

        /// <summary>
        /// Specifies the sorting order.
        /// </summary>
        [XmlSerializable]
        public NullableSortMode SortOperator
        {
            get { return sortOperator; }
            set { sortOperator = value; }
        }
        #endregion

        #region overriden ToString

        /// <summary>
        /// overriden ToString
        /// </summary>
        /// <returns>string reperesentation of the object </returns>
        public override string ToString()
        {
            return ToString(0);
        }

        /// <summary>
        /// Overriden ToString
        /// </summary>
        /// <param name="ident">Ident</param>
        /// <returns>string reperesentation of the current object</returns>
        public override string ToString(int ident)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            buffer.Append("\n");
            System.Text.StringBuilder indentBuffer = ToStringHelper.CreateIndentBuffer(ident);

            if (attrName != null)
            {
                buffer.AppendFormat("{0}AttrName={1}\n", indentBuffer, attrName);
            }

            if (sortIndex != null)
            {
                buffer.AppendFormat("{0}SortIndex={1}\n", indentBuffer, sortIndex);
            }
            if (sortOperator != null)
            {
                buffer.AppendFormat("{0}SortOperator={1}\n", indentBuffer, sortOperator);
            }

            return buffer.ToString();
        }
        #endregion
    }


}
