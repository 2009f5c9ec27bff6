/*
 * Declares a serializable list of Contact objects and a marshaler that converts contact data
 * between two key-value layouts. In the internal layout, each contact is a separate "ContactData"
 * entry with an Index, an optional Id and repeated "ContactAttributesList" name/value pairs. In
 * the external layout, one "ContactData" collection holds every contact under its index as a
 * string key, each with an "Attributes" name-to-value map. CustomMarshalManager calls Marshal and
 * UnMarshal once per matching key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// A list of Contacts.
    /// </summary>
    /// <remarks>Corresponding attribute: AttributeContactDataList.</remarks>
    /// 
    [Serializable]
    [XmlCodec(typeof(ListXmlCodec))]
    public class ContactDataList : AbstractList<Contact>
    {
        /// <summary>
        /// Creates a new instance of List<Contact> type.
        /// </summary>
        public ContactDataList() { }

		internal class CustomMarshaler : ICustomMarshaling
        {
            public MarshalingResult Marshal(KeyValueCollection outKV,
                                            string key,
                                            Object val,
                                            KeyValueCollection inKV)
            {
                // Only the "ContactData" key is handled; NotProcessed for any other key lets the
                // manager try other handlers or copy the entry unchanged.
                if (key == "ContactData")
                {
                    KeyValueCollection src = (KeyValueCollection)val;

                    // Marshal runs once per internal "ContactData" entry, so the first call
                    // creates the shared external collection and later calls add to it; contacts
                    // with Index 0 and 1 end up as keys "0" and "1" of that one collection.
                    KeyValueCollection dest = outKV.Get("ContactData") as KeyValueCollection;
                    if (dest == null)
                    {
                        dest = new KeyValueCollection();
                        outKV.Add("ContactData", dest);
                    }

                    KeyValueCollection contactData = new KeyValueCollection();

                    // Id is copied only when present, so a contact without an Id gives no Id key
                    // in the output.
                    if(src.Get("Id") != null)
                        contactData["Id"] = src["Id"];

                    KeyValueCollection attributes = new KeyValueCollection();

                    // Each repeated ContactAttributesList entry becomes one AttributeName-to-value
                    // pair in the flat Attributes map, with the value copied as it is.
                    Object[] KVs = src.GetValues("ContactAttributesList");
                    foreach (KeyValueCollection attr in KVs)
                    {
                        attributes.Add((string)attr["AttributeName"], attr["AttributeValue"]);
                    }

                    contactData["Attributes"] = attributes;
                    // The index string becomes the key in the shared collection, and UnMarshal
                    // later parses it back into Index.
                    dest.Add(src.GetAsInt("Index").ToString(), contactData);

                    // ProcessedCompletelly stops the manager from also copying the original entry
                    // into the output.
                    return MarshalingResult.ProcessedCompletelly;
                }
                return MarshalingResult.NotProcessed;
            }

            public MarshalingResult UnMarshal(KeyValueCollection outKV,
                                              string key,
                                              Object val,
                                              KeyValueCollection inKV)
            {
                if (key == "ContactData")
                {
                    // Here val is the whole grouped collection, so one external entry expands into
                    // one internal "ContactData" entry per contact.
                    KeyValueCollection ctDataList = (KeyValueCollection)val;

                    foreach (DictionaryEntry item in ctDataList)
                    {
                        string indexKey = (string)item.Key;
                        KeyValueCollection contactData = item.Value as KeyValueCollection;
                        KeyValueCollection contact = new KeyValueCollection();
                        // The key "2" becomes Index 2; a key that is not a decimal integer makes
                        // int.Parse throw FormatException.
                        contact["Index"] = int.Parse(indexKey);
                        if (contactData["Id"] != null)
                            contact["Id"] = contactData["Id"];

                        KeyValueCollection attributes = contactData.GetAsKeyValueCollection("Attributes");
                        foreach (DictionaryEntry attr in attributes)
                        {
                            string attrName = (string)attr.Key;
                            object attrValue = attr.Value;
                            // Attributes whose value is null are dropped rather than turned into a
                            // name/value pair.
                            if (attrValue != null)
                            {
                                KeyValueCollection ctAttr = new KeyValueCollection();
                                ctAttr["AttributeName"] = attrName;
                                ctAttr["AttributeValue"] = attrValue;
                                contact.Add("ContactAttributesList", ctAttr);
                            }
                        }
                        // Adding repeatedly under the same key gives the internal layout several
                        // ContactData entries, the shape Marshal consumes.
                        outKV.Add("ContactData", contact);
                    }

                    return MarshalingResult.ProcessedCompletelly;
                }
                return MarshalingResult.NotProcessed;
            }
        }
    }
}
