/*
 * Encodes and decodes an email properties object as an XML key-value list, adding email-specific
 * rules on top of the base XML key-value codec. To encode, the email factory turns the properties
 * object into a key-value collection, the custom marshal manager converts it, and the base codec
 * writes it; decoding runs the same steps in reverse. Node names and type attributes depend on the
 * nesting depth the base codec tracks, so top-level values, attachment names and each attachment's
 * fields are tagged differently. An empty "Attachments" list is kept meaningful both ways: it is
 * written whenever a collection is set, and reading it resets the collection.
 */
using System;
using System.Text;

using System.Xml;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using System.Xml.XPath;
using Torravan.Platform.WebMedia.Protocols.Email.Requests;

using IXmlStructureHandler = Torravan.Platform.Commons.Connection.Xml.IXmlStructureHandler;

using EmailFactory = Torravan.Platform.WebMedia.Protocols.Email.EmailFactory;
using Torravan.Platform.WebMedia.Protocols.Email.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
    internal class MailPropertiesCodec : XmlKeyValueCodec, IDisposable
    {
        /// <summary>
        /// Runs when the base codec closes the attribute's element. It takes the list the base
        /// decoded, or else the value already stored in the property, converts it to the factory's
        /// internal form and unmarshals it, then replaces the stored property with the result.
        /// </summary>
        public override object OnComplexEnd(object state, string attributeId)
        {
            AttributeInfo ai = ProtocolMessagePackagerImpl.AttributeById(
                                            state as IDataSupport,
                                            attributeId);

            // GetList is null when this codec has not yet decoded a complex attribute, hence the
            // fallback to the property's current value.
            KeyValueCollection dataList = GetList() ?? (state as IDataSupport).Properties[ai.Name] as KeyValueCollection;

            object newValue = mailKVbindingFactory.Unmarshal("", ExtToInt(dataList));

            EmailProperties mailProperties = newValue as EmailProperties;
            if (mailProperties != null)
            {
                KeyValueCollection attachmentsKV = dataList["Attachments"] as KeyValueCollection;
                if (attachmentsKV != null && attachmentsKV.Count == 0)
                {
                    // An empty 'Attachments' list in the message resets 'AttachmentCollection'
                    // to the initial state.
                    mailProperties.AttachmentCollection = new AttachmentCollection();
                }
            }

            (state as IDataSupport).Properties[ai.Name] = newValue;
            return state;
        }
        /// <summary>
        /// Nested collections and the "Attachments" entry are written as "list" elements and plain
        /// values as "item" elements; the type test is exact, so a subclass of KeyValueCollection
        /// gets "item" unless its key is "Attachments".
        /// </summary>
        public override string GetNodeName(int depth, string key, object val)
        {
            if (
                val.GetType() == typeof(KeyValueCollection) ||
                key.Equals("Attachments")
                )
                return "list";
            return "item";
        }

        /// <summary>
        /// Depth is the base encoder's nesting level. For Attachments, then a.pdf, then Content,
        /// the depths are 1, 2 and 3, so only Content is typed byte_array, while the Attachments
        /// and a.pdf entries get no type attribute.
        /// </summary>
        public override void SetAdditionalAttributes(IMessageTransport transport, object transportState, string key, int depth)
        {

            // Every top-level value except the Attachments list is typed as a string.
            if (depth == 1 && !key.Equals("Attachments"))
            {
                transport.OnAttribute(transportState,
                                      "type",
                                      "string");
            }

            if (depth == 3)
            {
                if (key.Equals("Content"))
                {
                    transport.OnAttribute(transportState,
                                         "type", "byte_array");
                }
                else if (key.Equals("ContentType"))
                {
                    transport.OnAttribute(transportState,
                                         "type", "string");
                }
            }

        }

        /// <summary>
        /// Only EmailProperties is converted first; any other object goes to the base encoder
        /// unchanged, and the base encoder requires a KeyValueCollection.
        /// </summary>
        public override object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {

            if (customTypeObject is EmailProperties)
            {
                EmailProperties mailProperties = (EmailProperties)customTypeObject;

                return base.EncodeForConnection(IntToExt(mailKVbindingFactory.Marshal(mailProperties)), id, transport, transportState);
            }
            return base.EncodeForConnection(customTypeObject, id, transport, transportState);

        }

        /// <summary>
        /// Objects that are neither a collection nor EmailProperties add nothing to the log buffer;
        /// email properties are printed one indent level deeper than the shift given.
        /// </summary>
        public override void AppendLogValue(StringBuilder buf, object customTypeObject, int shift, bool truncate, bool hide)
        {
            if (customTypeObject is KeyValueCollection)
            {
                base.AppendLogValue(buf, customTypeObject, shift, truncate, hide);
            }
            else if (customTypeObject is EmailProperties)
            {
                buf.Append(((EmailProperties)customTypeObject).ToString(shift + 1));
            }
        }


        /// <summary>
        /// Only EmailProperties is written; for any other object the element is left untouched.
        /// </summary>
        public override void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            if (customTypeObject is EmailProperties)
            {
                EmailProperties mailProperties = customTypeObject as EmailProperties;
                KeyValueCollection list = IntToExt(mailKVbindingFactory.Marshal(mailProperties));

                // If AttachmentCollection is set, an 'Attachments' entry is always sent,
                // even an empty one.
                if (mailProperties.AttachmentCollection != null && list["Attachments"] == null)
                {
                    list.Add("Attachments", new KeyValueCollection());
                }

                base.EncodeToXml(list, ref attributeElement);
            }
        }

        /// <summary>
        /// The base decoder must yield a KeyValueCollection, which is mapped back to the internal
        /// form and turned into the factory's object; unlike OnComplexEnd, no empty-Attachments
        /// reset is applied here.
        /// </summary>
        public override object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
        {
            KeyValueCollection list = (KeyValueCollection)base.DecodeFromXml(attributeElement, ai);
            return mailKVbindingFactory.Unmarshal(ExtToInt(list));
        }

        /// <summary>
        /// ExtToInt and IntToExt are the two directions of the custom marshal manager: ExtToInt
        /// runs before the factory unmarshals, and IntToExt runs after it marshals.
        /// </summary>
        private KeyValueCollection ExtToInt(KeyValueCollection ext)
        {
            return customMarshaling.UnMarshal(ext);
        }
        private KeyValueCollection IntToExt(KeyValueCollection intern)
        {
            return customMarshaling.Marshal(intern);
        }

        /// <summary>
        /// Shared by encoding and decoding; it converts between EmailProperties and key-value
        /// collections.
        /// </summary>
        private readonly EmailFactory mailKVbindingFactory = new EmailFactory();

        /// <summary>
        /// Dispose sets this to null, which also marks that disposal has already happened.
        /// </summary>
        private EmailCustomMarshalManager customMarshaling = new EmailCustomMarshalManager();

        public override void Dispose()
        {

            // A second Dispose call finds the manager null and does nothing, so the base codec is
            // disposed only once.
            if (customMarshaling != null)
            {
                base.Dispose();
                customMarshaling.Dispose();
                customMarshaling = null;
                GC.SuppressFinalize(this);
            }
        }
    }
}
