/*
 * Holds a list of search criteria and converts it between the message's nested key-value form, a
 * wire key-value form and XML. CustomMarshaler uses the CustomMarshalManager it is given for each
 * criteria's inner contents, and handles only the criteria key itself. When writing, it keys each
 * criteria by its "Prefix" or "SimpleOperator" value; when reading, it turns that key back into
 * the matching property. Top-level criteria are grouped in one "SearchCriteria" collection, while
 * nested ones are written directly under their own key and read back as "Criterias" entries.
 * XmlCodec writes each item as an element named after its runtime type and reads it back by
 * mapping the element name to a type.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Text;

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
	/// Defines a collection of <see cref="Criteria" /> instances.
	/// </summary>
	[Serializable]
	[XmlCodec(typeof(SearchCriteriaCollection.XmlCodec))]
	public class SearchCriteriaCollection : AbstractList<BaseSearchCriteria>
	{
		/// <summary>
		/// Initializes a new empty instance of the <see cref="SearchCriteriaCollection"/> class.
		/// </summary>
		public SearchCriteriaCollection ()
		{
		}

		internal class CustomMarshaler : Internal.ICustomMarshaling
		{
			/// <summary>
			/// Marshals and unmarshals the inner contents of each criteria; this marshaler only
			/// handles the outer key and the prefix or operator property.
			/// </summary>
			private CustomMarshalManager engine;

			public CustomMarshaler(CustomMarshalManager engine)
			{
				this.engine = engine;
			}

			/// <summary>
			/// Prefix wins when both properties are set, so a complex criteria is keyed by its
			/// prefix; with neither property a ProtocolException is thrown.
			/// </summary>
			private string ExtractKey(KeyValueCollection sc) {
				string prefix = sc.GetAsString("Prefix");
				if(prefix == null) 
				{
					prefix = sc.GetAsString("SimpleOperator");
				}
				
				if(prefix == null) 
				{
					throw new ProtocolException("Operator property is mandatory for SimpleSearchCriteria object, Prefix is mandatory for ComplexSearchCriteria.");
				}

				return prefix;
			}

			/// <summary>
			/// A top-level criteria whose Prefix is P ends up as outKv["SearchCriteria"][P] holding
			/// the engine-marshaled contents, while a nested "Criterias" entry becomes outKv[P]
			/// directly.
			/// </summary>
			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val,  KeyValueCollection inKv)
			{
				if (key == "SearchCriteria") {
					KeyValueCollection sc = val as KeyValueCollection;
					
					key = ExtractKey(sc);
					
					// The shared "SearchCriteria" collection is created on first use and reused
					// afterwards, so later top-level criteria are added to the same collection.
					KeyValueCollection ccSC = outKv.Get("SearchCriteria") as KeyValueCollection;
					if (ccSC == null) {
						ccSC = new KeyValueCollection();
						outKv.Add("SearchCriteria", ccSC);
					}
					ccSC.Add(key, engine.Marshal(sc));

					return MarshalingResult.ProcessedCompletelly;
				} 
				else if (key == "Criterias")
				{
					KeyValueCollection sc = val as KeyValueCollection;

					key = ExtractKey(sc);

					outKv.Add(key, engine.Marshal(sc));
					return MarshalingResult.ProcessedCompletelly;
				}
				else if (key == "Prefix" || key == "SimpleOperator") 
				{
					// These values already travel as the criteria key, so they are reported as
					// handled and not written a second time.
					return MarshalingResult.ProcessedCompletelly;
				}
				else 
				{
					// Other keys are reported as not processed and are left to the caller.
					return MarshalingResult.NotProcessed;
				}
			}

			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				// A direct cast, so a value that is not a KeyValueCollection throws
				// InvalidCastException here.
				KeyValueCollection criteriaKv = (KeyValueCollection)val;
				if(key == "SearchCriteria") 
				{
					// Every key of the wire collection is a top-level criteria, as Marshal writes them.
					MarshalingResult result = MarshalingResult.NotProcessed;
					foreach (System.Collections.DictionaryEntry entry in criteriaKv)
						result = Unmarshal(outKv, (KeyValueCollection)entry.Value, (string)entry.Key, key);
					// The result comes from the last entry only, and an empty wire collection
					// returns NotProcessed.
					return result;
				}
				else 
				{
					// Any other key is treated as a criteria key, and the rebuilt criteria is
					// stored under "Criterias".
					return Unmarshal(outKv, criteriaKv, key, "Criterias");
				}
				
			}

			/// <summary>
			/// Tries the key first as a prefix and then as an operator. On the first match, it
			/// unmarshals the contents and sets that property back to the key. If both converters
			/// return null, nothing is added to outKv.
			/// </summary>
			private MarshalingResult Unmarshal(KeyValueCollection outKv, KeyValueCollection fromKV, string criteriaKey, string outKey)
			{
				object prefix = PrefixesEnumConverter.ToEnum(criteriaKey);
				if (prefix != null)
				{
					KeyValueCollection sc = engine.UnMarshal(fromKV);
					sc ["Prefix"] = criteriaKey;
					outKv.Add(outKey, sc);

					return MarshalingResult.ProcessedCompletelly;
				}

				object simpleOperator = OperatorsEnumConverter.ToEnum(criteriaKey);
				if (simpleOperator != null)
				{
					KeyValueCollection sc = engine.UnMarshal(fromKV);
					sc ["SimpleOperator"] = criteriaKey;
					outKv.Add(outKey, sc);

					return MarshalingResult.ProcessedCompletelly;
				}

				return MarshalingResult.NotProcessed;
			}
		}

		internal class XmlCodec : ICustomTypeCodec, IPrintable
		{
			public void SetProtocolData(object protocolData)
			{ 
			}

			public void SetMessage(IMessage message)
			{
			}

			public object EncodeForConnection(object customTypeObject, string id, Torravan.Platform.Commons.Connection.IMessageTransport transport, object transportState)
			{
				throw new System.Exception("The method or operation is not implemented.");
			}

			public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
			{
				SearchCriteriaCollection col = (SearchCriteriaCollection)customTypeObject;
				for (int i = 0; i < col.Count; i++)
				{
					object o = col.list[i];
					
					// Uses the short type name, such as ComplexSearchCriteria, which DecodeFromXml
					// maps back; items for which ObjectToXml returns false are dropped.
					XmlElement typeElement = attributeElement.OwnerDocument.CreateElement(o.GetType().Name, attributeElement.NamespaceURI);
					if (ListXmlCodec.ObjectToXml(o, typeElement))
					{
						attributeElement.AppendChild(typeElement);
					}
				}
			}

			public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
			{
				// Transform serialized "Criterias" part to collection
				SearchCriteriaCollection col = new SearchCriteriaCollection();
				// An element without children decodes to an empty collection.
				if (attributeElement.HasChildren)
				{
					attributeElement.MoveToFirstChild();

					do
					{
						// Element names other than the two known types fall back to
						// SimpleSearchCriteria.
						Type t = typeof(SimpleSearchCriteria);
						
						string name = attributeElement.Name;
						if (name == "ComplexSearchCriteria") 
						{
							t = typeof (ComplexSearchCriteria);
						} 
						else if (name == "SimpleSearchCriteria") 
						{
							t = typeof (SimpleSearchCriteria);
						}
						// A clone is passed so that XmlToObject can move its own navigator without
						// disturbing the sibling loop driven by MoveToNext.
						object so = ListXmlCodec.XmlToObject(attributeElement.Clone(), t);
						col.list.Add(so);
					}
					while (attributeElement.MoveToNext());
				}

				return col;
			}

			#region IPrintable Members

			public string GetLogType()
			{
				return "CustomObject";
			}

			public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
			{
				throw new System.Exception("The method or operation is not implemented.");
			}

			#endregion
		}
	}
}
