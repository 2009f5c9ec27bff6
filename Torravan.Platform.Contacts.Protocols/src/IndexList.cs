/*
 * Converts "Indexes" between two key-value shapes for a list of IndexData: a flat shape, where
 * each index is a collection holding IndexName, repeated Fields and an optional Description, and a
 * nested shape keyed by index name. Marshal handles one index per call and accumulates into a
 * single "Indexes" collection in outKv. UnMarshal takes the whole keyed collection and emits one
 * flat "Indexes" entry per index. Any other key returns NotProcessed and is left untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;
namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	// -------------------------------------------------------
	//  .Net abstract classes definition
	// -------------------------------------------------------
	using System;
	using System.ComponentModel;
	using Torravan.Platform.Contacts.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
	/// <summary>
	/// This class is a java-like list containing elements of IndexData type.
	/// Elements of the list are referred to by using Get[ElementType] and Set[ElementType] methods instead of operator [].
	/// </summary>
	[Serializable]
	[XmlCodecAttribute(typeof(ListXmlCodec))]
	public class IndexList : AbstractList<IndexData> {
		/// <summary>
		/// Default constructor for the list.
		/// </summary>
		public IndexList() : base() {
		}

		/// <summary>
		/// Custom marshaller of "Indexes", keyed by index name.
		/// </summary>
		internal class CustomMarshaler : Internal.ICustomMarshaling
		{
			/// <summary>
			/// Example: {IndexName="ByName", Fields=..., Description="d"} becomes
			/// outKv["Indexes"]["ByName"] = {Fields..., Description="d"}.
			/// </summary>
			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				if (key == "Indexes")
				{
					KeyValueCollection index = (KeyValueCollection)val;
					// Reuses an existing "Indexes" collection so that several calls, one per
					// index, all land in the same place.
					KeyValueCollection indexes = outKv.Get(key) as KeyValueCollection;
					if (indexes == null)
					{
						indexes = new KeyValueCollection();
						outKv.Add(key, indexes);
					}
					string indexName = index.GetAsString("IndexName");
					KeyValueCollection one = new KeyValueCollection();
					// An index without "Fields" still produces an entry, holding only a
					// Description or nothing.
					if (index.ContainsKey("Fields"))
					{
						// GetValues returns every value stored under "Fields", so each field is a
						// separate repeated entry.
						object[] fields = index.GetValues("Fields");
						foreach (object field in fields)
						{
							// Each field collection is passed to the helper with "FieldName" as
							// the key name, all into the same `one` collection.
							CustomMarshalerHelper.DefaultStringKeyMarshal(one, "Fields", "FieldName", (KeyValueCollection)field);
						}
					}
					string description = index.Get("Description") as string;
					// Description is copied only when it is a string; a missing or non-string
					// value is dropped.
					if (description != null)
						one.Add("Description", description);
					// IndexName is not stored inside `one`, because it becomes the key of the
					// entry.
					indexes.Add(indexName, one);
					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}

			/// <summary>
			/// Reverses Marshal: each named entry of val becomes a flat collection added to outKv
			/// under "Indexes".
			/// </summary>
			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				if (key == "Indexes")
				{
					KeyValueCollection indexes = (KeyValueCollection)val;
					foreach (DictionaryEntry indexKV in indexes)
					{
						string indexName = (string)indexKV.Key;
						KeyValueCollection index = indexKV.Value as KeyValueCollection;
						KeyValueCollection oneMerged = new KeyValueCollection();
						if (index.ContainsKey("Fields"))
						{
							KeyValueCollection fields = new KeyValueCollection();
							// The helper writes into a temporary collection, whose entries are
							// then added to oneMerged.
							CustomMarshalerHelper.DefaultStringKeyUnmarshal(fields, "Fields", "FieldName", index.GetAsKeyValueCollection("Fields"));
							oneMerged.Add(fields);
						}
						if (index.ContainsKey("Description"))
							oneMerged.Add("Description", index.GetAsString("Description"));
						// Restores IndexName from the dictionary key, since the nested shape keeps
						// it only as the key.
						oneMerged["IndexName"] = indexName;
						// Adds one "Indexes" entry per index, giving a repeated key of the kind
						// that Marshal reads back with GetValues.
						outKv.Add("Indexes", oneMerged);
					}
					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}
		}
	}
}
