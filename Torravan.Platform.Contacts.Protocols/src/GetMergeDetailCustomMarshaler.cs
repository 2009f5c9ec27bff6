	/*
	 * Handles the SourceContact and DestinationContact values of a merge detail by running the
	 * Attributes nested inside each contact through the attribute-list marshaler in the matching
	 * direction. Both directions work on a new collection built from the contact, swap in the
	 * converted Attributes, and add that to the output; other keys are declined.
	 */
	namespace Torravan.Platform.Contacts.Protocols.ContactServer
	{
		using System;

		using Torravan.Platform.Commons.Protocols;
		using Torravan.Platform.Commons.Protocols.Internal;
		using Torravan.Platform.Commons.Protocols.Internal.Custom;
		using Torravan.Platform.Contacts.Protocols.Internal;

		using Torravan.Platform.Commons.Collections;
	    using CollectionItem = System.Collections.DictionaryEntry;

		// To handle attributes' issues of MergeDetailEvent
		internal class GetMergeDetailCustomMarshaler : ICustomMarshaling
		{
			/// <summary>
			/// One instance serves both directions; the shown marshaler keeps no fields between
			/// calls.
			/// </summary>
			private AttributesList.CustomMarshaler attrsMarshaler = new AttributesList.CustomMarshaler();

			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				if (key.Equals("SourceContact") || key.Equals("DestinationContact"))
				{
					var kv = new KeyValueCollection((KeyValueCollection) val);
					var kvAttrs = kv.GetAsKeyValueCollection("Attributes");
					// A missing or empty Attributes is passed through unchanged.
					if ((kvAttrs != null) && (kvAttrs.Count > 0))
					{
						var tmpKv = new KeyValueCollection();
						// The contact's whole Attributes collection is handed over as a single
						// header, so it is read for AttrName and AttributesInfoList; the result is
						// pulled from the temporary output under the same key.
						attrsMarshaler.Marshal(tmpKv, "Attributes", kvAttrs, kv);
						kv["Attributes"] = tmpKv.GetAsKeyValueCollection("Attributes");
					}

					outKv.Add(key, kv);
					return MarshalingResult.ProcessedCompletelly;
				}

				return MarshalingResult.NotProcessed;
			}

			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
                if (key.Equals("SourceContact") || key.Equals("DestinationContact"))
				{	
                    var kv = new KeyValueCollection((KeyValueCollection)val);
                    var kvAttrs = kv.GetAsKeyValueCollection("Attributes");
					if ((kvAttrs != null) && (kvAttrs.Count > 0))
					{
						var tmpKv = new KeyValueCollection();
						attrsMarshaler.UnMarshal(tmpKv, "Attributes", kvAttrs, kv);
						kv["Attributes"] = tmpKv.GetAsKeyValueCollection("Attributes");
					}

					outKv.Add(key,kv);
					return MarshalingResult.ProcessedCompletelly;
				}

				return MarshalingResult.NotProcessed;
			}
		}
	}
