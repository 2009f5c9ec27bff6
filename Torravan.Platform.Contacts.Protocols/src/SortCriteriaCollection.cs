/*
 * Holds sort criteria and, through CustomMarshaler, maps each one between the message form and the
 * wire form. The message form has SortOperator, AttrName and SortIndex. On the wire, all criteria
 * sit in one "SortCriteria" collection keyed by their index as a string, with the operator renamed
 * to Operator. Marshal and UnMarshal rename the same fields in opposite directions, and both
 * ignore every other key.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Contacts.Protocols.Internal;
using Torravan.Platform.Commons.Connection;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Defines a collection of <see cref="SortCriteria" /> instances.
	/// </summary>
	[Serializable]
	[XmlCodec(typeof(ListXmlCodec))]
	public class SortCriteriaCollection : AbstractList<SortCriteria>
	{
		/// <summary>
		/// Initializes a new empty instance of the <see cref="SortCriteriaCollection"/> class.
		/// </summary>
		public SortCriteriaCollection ()
		{
		}
		internal class CustomMarshaler : Internal.ICustomMarshaling
		{
			/// <summary>
			/// SortIndex 2 with SortOperator A and AttrName N becomes outKv["SortCriteria"]["2"] =
			/// {Operator: A, AttrName: N}; null fields are omitted.
			/// </summary>
			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv) 
			{
				if (key == "SortCriteria")
				{
					KeyValueCollection sc = (KeyValueCollection)val;
					KeyValueCollection ccSC = outKv.Get("SortCriteria") as KeyValueCollection;
					if (ccSC == null)
					{
						ccSC = new KeyValueCollection();
						outKv.Add("SortCriteria", ccSC);
					}
					KeyValueCollection sci = new KeyValueCollection();
					if (sc ["SortOperator"] != null) 
					{
						sci ["Operator"] = sc ["SortOperator"];
					}
					if (sc ["AttrName"] != null) {
						sci ["AttrName"] = sc ["AttrName"];
					}

					ccSC.Add(sc.GetAsInt("SortIndex").ToString(), sci);
					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}

			/// <summary>
			/// Each wire entry becomes its own "SortCriteria" entry in outKv, in the wire
			/// collection's iteration order rather than by index.
			/// </summary>
			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val,  KeyValueCollection inKv)
			{
				if (key == "SortCriteria")
				{
					KeyValueCollection sci = (KeyValueCollection)val;
					
					foreach (DictionaryEntry de in sci)
					{
						string si = (string)de.Key;
						KeyValueCollection sc = de.Value as KeyValueCollection;
						
						KeyValueCollection infoSortCriteria = new KeyValueCollection();
						
						if (sc ["Operator"] != null) 
						{
							infoSortCriteria ["SortOperator"] = sc ["Operator"];
						}
						if (sc ["AttrName"] != null) {
							infoSortCriteria ["AttrName"] = sc ["AttrName"];
						}
						// A key such as "2" gives SortIndex 2; a non-numeric key makes int.Parse
						// throw FormatException.
						infoSortCriteria ["SortIndex"] = int.Parse(si);
						outKv.Add("SortCriteria", infoSortCriteria);
					}

					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}
		}
	}
}
