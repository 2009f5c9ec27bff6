/*
 * Holds a list of PortInfo entries and a marshaler that moves the "Ports" key between a flat entry
 * and a nested collection keyed by each entry's Id. Marshal gathers entries into one shared
 * "Ports" collection, and UnMarshal splits it back into one "Ports" entry per Id.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	#region list
	/// <summary>
	/// The custom representation of the 'Portlnfo' complex.
    /// NOTE:  This class should not be modified, use partial class instead.
	/// </summary>
	[System.SerializableAttribute]
    [Torravan.Platform.Commons.Protocols.Internal.Custom.XmlCodecAttribute(typeof(Torravan.Platform.Commons.Protocols.Internal.Custom.ListXmlCodec))]
	public class PortInfoList : AbstractList<PortInfo>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public PortInfoList() : base()
        {
		}

        #region custom marshaler
        internal class CustomMarshaler : ICustomMarshaling
        {
            public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                // A null key throws here, while UnMarshal's "Ports".Equals(key) returns false and
                // gives NotProcessed.
                if(key.Equals("Ports"))
                {
                    KeyValueCollection vals = ((KeyValueCollection)val);
                    KeyValueCollection outVal = outKv.GetAsKeyValueCollection("Ports");
                    if(outVal == null)
                    {
                        outVal = new KeyValueCollection();
                        outKv.Add("Ports", outVal);
                    }
                    KeyValueCollection o = new KeyValueCollection();
                    // o is registered under the entry's Id before vals is added to it; because
                    // outVal holds the same object, what is added afterwards still appears there.
                    outVal.Add(vals.GetAsString("Id") ,o);
                    o.Add(vals);
                    return MarshalingResult.ProcessedCompletelly;
                }
                return MarshalingResult.NotProcessed;
            }

            public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if("Ports".Equals(key))
                {
                    KeyValueCollection cnts = (KeyValueCollection)val;
                    // Unlike the database list, no field is put back into the copied entry. Each
                    // value is cast, so a child that is not a KeyValueCollection throws.
                    foreach(System.Collections.DictionaryEntry de in cnts)
                    {
                        string deKey = (string)de.Key;
                        KeyValueCollection deVal = new KeyValueCollection((KeyValueCollection)de.Value);
                        KeyValueCollection o = new KeyValueCollection();
                        o.Add(deKey, deVal);
                        outKv.Add(key, o);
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
