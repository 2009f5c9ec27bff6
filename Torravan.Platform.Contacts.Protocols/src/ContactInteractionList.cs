/*
 * Declares a serializable list of ContactInteraction objects and a marshaler for the
 * "ContactInteractions" key that follows the pattern of the contact list. Marshal gathers each
 * internal entry, which has an Index, an InteractionId and repeated InteractionAttributes pairs,
 * into one external collection. That collection is keyed by the index as a string and holds an Id
 * and an Attributes map. UnMarshal splits it back into one internal entry per index.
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
    /// A list of contacts' interactions.
    /// </summary>
    /// <remarks>Corresponding attribute: AttributeContactInteractionsList.</remarks>
    /// 
    [Serializable]
    [XmlCodec(typeof(ListXmlCodec))]
    public class ContactInteractionList : AbstractList<ContactInteraction>
    {
        /// <summary>
        /// Creates a new instance of List<ContactInteraction> type.
        /// </summary>
        public ContactInteractionList() { }

		internal class CustomMarshaler : ICustomMarshaling
        {
            public MarshalingResult Marshal(KeyValueCollection outKV, string key, Object val, KeyValueCollection inKV)
            {
                if (key == "ContactInteractions")
                {
                    // val is a single interaction; the external collection is fetched or created
                    // so that successive interactions accumulate in it.
                    KeyValueCollection interactionsList = (KeyValueCollection)val;

                    KeyValueCollection dest = outKV.Get("ContactInteractions") as KeyValueCollection;
                    if (dest == null)
                    {
                        dest = new KeyValueCollection();
                        outKV.Add("ContactInteractions", dest);
                    }

                    KeyValueCollection interactionObject = new KeyValueCollection();
                    // The child collection is inserted before it is filled; later additions to
                    // interactionObject and attributes still appear through dest because dest
                    // holds the same object.
                    dest.Add(interactionsList.GetAsInt("Index").ToString(), interactionObject);

                    // Id is always written and read with GetAsString, whereas the contact
                    // marshaler skips a missing Id.
                    interactionObject.Add("Id", interactionsList.GetAsString("InteractionId"));
                    
                    KeyValueCollection attributes = new KeyValueCollection();
                    interactionObject.Add("Attributes", attributes);

                    Object[] KVs = interactionsList.GetValues("InteractionAttributes");
                    foreach (KeyValueCollection attr in KVs)
                    {
                        // Names and values both go through GetAsString, while the contact
                        // marshaler copies values unchanged.
                        attributes.Add(attr.GetAsString("AttributeName"), attr.GetAsString("AttributeValue"));
                    }
                    
                    return MarshalingResult.ProcessedCompletelly;
                }

                return MarshalingResult.NotProcessed;
            }

            public MarshalingResult UnMarshal(KeyValueCollection outKV, string key, Object val, KeyValueCollection inKV)
            {
                if (key == "ContactInteractions")
                {
                    KeyValueCollection interactionsList = (KeyValueCollection)val;

                    foreach (DictionaryEntry item in interactionsList)
                    {
                        string indexKey = (string)item.Key;
                        // A key such as "3" is parsed back into Index 3; a non-numeric key makes
                        // int.Parse throw FormatException.
                        int intKey = int.Parse(indexKey);
                        KeyValueCollection interactionObject = (KeyValueCollection)item.Value;

                        KeyValueCollection attributesList = new KeyValueCollection();
                        attributesList.Add("Index", intKey);
                        attributesList.Add("InteractionId", interactionObject.GetAsString("Id"));

                        // attributesList is added to the output before its attributes are
                        // appended, which works because the output holds the same object; repeated
                        // adds under one key give one internal entry per interaction.
                        outKV.Add("ContactInteractions", attributesList);

                        KeyValueCollection attributes = interactionObject.GetAsKeyValueCollection("Attributes");
                        // Every attribute is copied, null values included, since there is no null
                        // check here, unlike the contact marshaler.
                        foreach (DictionaryEntry attr in attributes)
                        {
                            KeyValueCollection attribute = new KeyValueCollection();
                            attributesList.Add("InteractionAttributes", attribute);
                            attribute.Add("AttributeName", (string)attr.Key);
                            attribute.Add("AttributeValue", attr.Value);
                        }
                    }

                    return MarshalingResult.ProcessedCompletelly;
                }

                return MarshalingResult.NotProcessed;
            }
        }

    }
}
