/*
 * Folds outgoing attribute values into one nested collection and flattens that collection again on
 * the way in. It acts only on the "AttributeList" key and returns NotProcessed for every other
 * key.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.Internal;
using System.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    class AttributeListCustomMarshaler : ICustomMarshaling
    {

        #region ICustomMarshaling Members

        /// <summary>
        /// Each call adds val under "AttrName" to one nested collection stored at
        /// outKv["AttributeList"], and creates that collection on the first call.
        /// </summary>
        public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
        {
            if (key == "AttributeList")
            {
                KeyValueCollection attributes = outKv.Get("AttributeList") as KeyValueCollection;
                if (attributes == null)
                {
                    attributes = new KeyValueCollection();
                    outKv.Add("AttributeList", attributes);
                }
                attributes.Add("AttrName", val);
                return MarshalingResult.ProcessedCompletelly;
            }
            return MarshalingResult.NotProcessed;
        }

        public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
        {
            if (key == "AttributeList")
            {
                // Throws InvalidCastException if val is not a KeyValueCollection or an entry value
                // is not a string. The entry keys are dropped, and each value is added straight to
                // outKv under "AttributeList".
                KeyValueCollection kv = (KeyValueCollection) val;
                foreach (DictionaryEntry de in kv)
                {
                    string attr = (string) de.Value;
                    outKv.Add("AttributeList", attr);
                }
                return MarshalingResult.ProcessedCompletelly;
            }
            return MarshalingResult.NotProcessed;
        }

        #endregion
    }
}
