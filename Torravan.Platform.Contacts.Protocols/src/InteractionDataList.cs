using System;
using System.Collections;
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
	using Torravan.Platform.Contacts.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
	/// <summary>
	/// This class is a java-like list containing elements of InteractionData type.
	/// Elements of the list are referred to by using Get[ElementType] and Set[ElementType] methods instead of operator [].
	/// </summary>
	[Serializable]
	[XmlCodecAttribute(typeof(ListXmlCodec))]
	public class InteractionDataList : AbstractList<InteractionData> {
		/// <summary>
		/// Default constructor for the list.
		/// </summary>
		public InteractionDataList() : base() {
		}

		/// <summary>
		/// A marshaler that can marshal/unMarshal interaction attributes
		/// which is a collection of name-value pairs.
		/// Each element in one keyvalue pair is a collection of attributes of current interaction. 
		/// An example is like:
		/// Attributes
		/// 0(interactionIndex)
		/// 1(interactionIndex)	name1	value1
		/// 			name2	value2
		/// This will be defined as something like 
		/// InteractionData->0->Id=string
		/// InteractionData->0->Attributes->name1=value1
		/// InteractionData->0->Attributes->name2=value2
		/// InteractionData->1->Id=string
		/// InteractionData->1->Attributes->name1=value1
		/// InteractionData->1->Attributes->name2=value2
		/// </summary>
		internal class CustomMarshaler : Internal.ICustomMarshaling
		{
			/// <summary>
			/// Each call adds one interaction under "InteractionData", keyed by its ContactIndex as
			/// a string. For example, ContactIndex 1 becomes the key "1".
			/// </summary>
			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				if (key == "InteractionData")
				{
					KeyValueCollection interactionDataList = (KeyValueCollection)val;
					KeyValueCollection InteractionData = outKv.Get("InteractionData") as KeyValueCollection;
					if (InteractionData == null)
					{
						InteractionData = new KeyValueCollection();
						outKv.Add("InteractionData", InteractionData);
					}
					
					KeyValueCollection dicAtts = new KeyValueCollection();
					object[] attrs = interactionDataList.GetValues("Attribute");
					// Every "Attribute" record becomes one name-to-value pair in the Attributes
					// collection.
					foreach (KeyValueCollection oneData in attrs)
					{
						dicAtts.Add((string)oneData["AttributeName"], oneData["AttributeValue"]);
					}
					KeyValueCollection one = new KeyValueCollection();
					one.Add("Attributes",dicAtts);
					if (interactionDataList.ContainsKey("Id"))
						one["Id"] = interactionDataList["Id"];
					// ContactIndex must be present, because calling ToString on a missing value
					// throws.
					InteractionData.Add(interactionDataList.Get("ContactIndex").ToString(), one);
					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}
		
			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				if (key == "InteractionData")
				{
					KeyValueCollection interactionDataList = (KeyValueCollection)val;
					foreach (DictionaryEntry interactionDataKV in interactionDataList)
					{
						string index = (string)interactionDataKV.Key;
						KeyValueCollection interactionData = interactionDataKV.Value as KeyValueCollection;
						KeyValueCollection oneMerged = new KeyValueCollection();
						// Keys must be integer strings, because int.Parse throws on anything else,
						// such as "a".
						oneMerged["ContactIndex"] = int.Parse(index);
						if (interactionData.ContainsKey("Id"))
							oneMerged["Id"] = interactionData["Id"];
						KeyValueCollection atts = interactionData.GetAsKeyValueCollection("Attributes");
						foreach (DictionaryEntry sr in atts)
						{
							string name = (string)sr.Key;
							object value = sr.Value;
							// Attributes with null values are dropped here, so they do not come
							// back as Attribute records.
							if (value != null)
							{
								KeyValueCollection one = new KeyValueCollection();
								one["AttributeName"] = name;
								one["AttributeValue"] = value;
								oneMerged.Add("Attribute", one);
							}
						}
						outKv.Add("InteractionData", oneMerged);
					}
					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}
		}
	}
}
