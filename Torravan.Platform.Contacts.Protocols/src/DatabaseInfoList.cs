/*
 * Holds a list of DatabaseInfo entries and supplies a marshaler that moves the "Database" key
 * between two key-value shapes: a flat entry carrying its own DAPName, and a nested collection
 * keyed by that name. Marshal and UnMarshal convert in opposite directions, and any other key
 * returns NotProcessed so it is left to the caller.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	#region list
	/// <summary>
	/// The custom representation of the 'DAPInfo' complex.
    /// NOTE:  This class should not be modified, use partial class instead.
	/// </summary>
	[System.SerializableAttribute]
    [Torravan.Platform.Commons.Protocols.Internal.Custom.XmlCodecAttribute(typeof(Torravan.Platform.Commons.Protocols.Internal.Custom.ListXmlCodec))]
	public class DatabaseInfoList : AbstractList<DatabaseInfo>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public DatabaseInfoList() : base()
        {
		}

        #region custom marshaler
        //class designed for custom complex fields marshalling to KVList
        internal class CustomMarshaler : ICustomMarshaling
        {
            /// <summary>
            /// Folds one flat entry into outKv["Database"], creating that nested collection on the
            /// first call and reusing it after that, so repeated calls gather every entry in one
            /// place. Example: {DAPName: "X", Port: 1} becomes outKv["Database"]["X"] = {Port: 1}.
            /// </summary>
            public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if(key == "Database")
                {
                    KeyValueCollection cnts = (KeyValueCollection)val;
                    KeyValueCollection o = outKv.Get(key) as KeyValueCollection;
                    if(o == null)
                    {
                        o = new KeyValueCollection();
                        outKv.Add(key, o);
                    }

                    string cntKey = cnts.GetAsString("DAPName");
                    // Works on a copy so the caller's val keeps its DAPName; in the output the
                    // name survives only as the key.
                    KeyValueCollection cntVal = new KeyValueCollection(cnts);
                    cntVal.Remove("DAPName");
                    o.Add(cntKey, cntVal);
                    return MarshalingResult.ProcessedCompletelly;
                }
                return MarshalingResult.NotProcessed;
            }
            /// <summary>
            /// Reverses Marshal: each named child of val is copied, DAPName is put back from its
            /// key, and the copy is added to outKv under "Database" wrapped as {name: entry}, so a
            /// collection of N names yields N separate "Database" entries.
            /// </summary>
            public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if(key == "Database")
                {
                    KeyValueCollection cnts = (KeyValueCollection)val;
                    foreach(System.Collections.DictionaryEntry de in cnts)
                    {
                        string deKey = (string)de.Key;
                        KeyValueCollection deVal = de.Value as KeyValueCollection;
                        KeyValueCollection o = new KeyValueCollection(deVal);
                        o.Add("DAPName", deKey);
                        KeyValueCollection v = new KeyValueCollection();
                        v.Add(deKey, o);
                        outKv.Add(key, v);
                    }
                    return MarshalingResult.ProcessedCompletelly;
                }
                return MarshalingResult.NotProcessed;
            }
        }
	    #endregion
    }
    #endregion
}
