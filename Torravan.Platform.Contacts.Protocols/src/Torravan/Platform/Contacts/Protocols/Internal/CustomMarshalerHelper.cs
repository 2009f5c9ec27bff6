/*
 * These helpers do the same reshaping as the document marshaler, but with string keys and
 * caller-chosen root and field names. Marshal moves a field's value out to become the nested key
 * under rootKey. Unmarshal writes the nested key back into that field.
 */
using System.Collections;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.Internal
{
    class CustomMarshalerHelper
    {
        public static void DefaultStringKeyMarshal(KeyValueCollection outKv, string rootKey, string valuekey, KeyValueCollection kv)
        {
            KeyValueCollection kvm = outKv.Get(rootKey) as KeyValueCollection;
            if (kvm == null)
            {
                kvm = new KeyValueCollection();
                outKv.Add(rootKey, kvm);
            }

            var val = kv.GetAsString(valuekey);

            KeyValueCollection kvl = new KeyValueCollection(kv);
            kvl.Remove(valuekey);

            // For example, valuekey "Name" with value "a" stores the remaining fields under "a".
            kvm.Add(val, kvl);

        }


        public static void DefaultStringKeyUnmarshal(KeyValueCollection outKv, string rootKey, string valuekey, KeyValueCollection kv)
        {
            foreach (DictionaryEntry kp in kv)
            {
                string key = (string)kp.Key;
                KeyValueCollection obj = kp.Value as KeyValueCollection;

                KeyValueCollection send = new KeyValueCollection();
                send.Add(obj);
                send[valuekey] = key;

                // One rootKey entry is added per nested item.
                outKv.Add(rootKey, send);
            }

        }

    }
}
