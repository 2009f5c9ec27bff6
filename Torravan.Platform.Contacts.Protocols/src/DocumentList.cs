/*
 * DocumentList is a typed list of DocumentData that is XML-encoded through ListXmlCodec. Its
 * nested CustomMarshaler converts "Documents" data between two shapes: a flat collection per
 * document that carries a "DocumentIndex" field, and one nested collection keyed by that index as
 * text. Marshal and UnMarshal perform opposite conversions and ignore every other key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Xml.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// Defines a typed collection of <see cref="DocumentData"/> elements.
    /// </summary>
    [Serializable]
    [XmlCodec(typeof(ListXmlCodec))]
    public class DocumentList : AbstractList<DocumentData>
    {
        /// <summary>
        /// Creates an empty <c>DocumentList</c> instance.
        /// </summary>
        public DocumentList() : base()
        {
        }

        internal class CustomMarshaler : ICustomMarshaling
        {
            public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if(key == "Documents")
                {
                    KeyValueCollection kv = (KeyValueCollection)val;
                    // Repeated calls with the same outKv gather all documents into one nested
                    // collection under "Documents"; only the first call creates it.
                    KeyValueCollection kvm = outKv.Get(key) as KeyValueCollection;
                    if (kvm == null)
                    {
                        kvm = new KeyValueCollection();
                        outKv.Add(key, kvm);
                    }

                    int index = kv.GetAsInt("DocumentIndex");

                    // The index moves out of the fields and becomes the nested key. For example,
                    // DocumentIndex 2 is stored under "2" without its DocumentIndex field.
                    KeyValueCollection kvl = new KeyValueCollection(kv);
                    kvl.Remove("DocumentIndex");

                    kvm.Add(index.ToString(), kvl);

                    return MarshalingResult.ProcessedCompletelly;

                }
                else
                {
                    // Any key other than "Documents" is reported as not handled.
                    return MarshalingResult.NotProcessed;
                }
            }

            public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if (key == "Documents")
                {
                    KeyValueCollection kv = (KeyValueCollection)val;

                    // Each nested key is the text form of a document index.
                    foreach (DictionaryEntry kp in kv)
                    {
                        string currentKey = (string)kp.Key;
                        KeyValueCollection obj = kp.Value as KeyValueCollection;

                        KeyValueCollection send = new KeyValueCollection();
                        send.Add(obj);
                        // This restores the field that Marshal removed, so "2" becomes
                        // DocumentIndex 2; a non-numeric key makes Int32.Parse throw a
                        // FormatException.
                        send["DocumentIndex"] = Int32.Parse(currentKey);

                        // A separate "Documents" entry is added for each nested document.
                        outKv.Add(key, send);
                        
                    }

                    return MarshalingResult.ProcessedCompletelly;

                }
                else
                {
                    return MarshalingResult.NotProcessed;
                }
            }
        }

    }
}
