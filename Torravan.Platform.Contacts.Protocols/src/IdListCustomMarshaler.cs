/*
 * Folds outgoing ids into one nested collection and flattens it again on the way in. It handles
 * only the "IdList" key and returns NotProcessed for any other key.
 */
using Torravan.Platform.Contacts.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using System.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    class IdListCustomMarshaler : ICustomMarshaling
    {

        #region ICustomMarshaling Members

        /// <summary>
        /// Each call adds val under "Id" to the nested collection at outKv["IdList"], and creates
        /// that collection on the first call.
        /// </summary>
        public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
        {
            if (key == "IdList")
            {
                KeyValueCollection tableKeys = outKv.Get("IdList") as KeyValueCollection;
                if (tableKeys == null)
                {
                    tableKeys = new KeyValueCollection();
                    outKv.Add("IdList", tableKeys);
                }
                tableKeys.Add("Id", val);
                return MarshalingResult.ProcessedCompletelly;
            }
            return MarshalingResult.NotProcessed;
        }

        public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
        {
            if (key == "IdList")
            {
                // Throws InvalidCastException if val is not a KeyValueCollection or a value is not
                // a string. The inner keys are discarded, and every value is added to outKv under
                // "IdList".
                KeyValueCollection kv = (KeyValueCollection) val;
                foreach (DictionaryEntry de in kv)
                {
                    string table = (string) de.Value;
                    outKv.Add("IdList", table);
                }
                return MarshalingResult.ProcessedCompletelly;
            }
            return MarshalingResult.NotProcessed;
        }

        #endregion
    }
}
