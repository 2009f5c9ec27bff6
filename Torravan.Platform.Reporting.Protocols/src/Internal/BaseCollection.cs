/*
 * Base for typed collections that keep their items in an untyped ArrayList. It provides
 * ICollection access, log printing, order-sensitive value equality and an XML codec. Subclasses
 * supply only the element type. The nested codec writes each item as an "Element" child. To read
 * them back, it creates the collection type named in the "type" attribute and parses each child as
 * that element type through StatObjectXmlEngine. Dispose clears the list and sets it to null, so
 * later members that touch items throw.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;

using Torravan.Platform.Commons.Collections;



namespace Torravan.Platform.Reporting.Protocols.Internal
{
	/// <summary>
	/// Base Collection
	/// </summary>
	[Serializable]
	[XmlCodec(typeof(BaseCollection.XmlCodec))]
	public abstract class BaseCollection : ICollection, IPrintable, IDisposable
	{
		#region Protected_variables
		/// <summary>
		/// Shared with subclasses and with the nested codec, which appends decoded elements to it
		/// directly.
		/// </summary>
		protected ArrayList items = new ArrayList();
		#endregion

		#region ICollection_methods
		/// <summary>
		/// The XML decoder calls this to learn which type each child element is parsed as.
		/// </summary>
		public abstract Type GetElementType();

		public int Count { get { return items.Count; } }

		public bool IsSynchronized { get { return items.IsSynchronized; } }
		
		public void CopyTo(Array array, Int32 index)
		{
			items.CopyTo(array, index);
		}

		public object SyncRoot { get { return items.SyncRoot; } }

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
		#endregion

		#region IPrintable_methods
		public string GetLogType() { return this.GetType().Name; }
		
		/// <summary>
		/// Prints customTypeObject, not this, so the argument must be a BaseCollection or the cast
		/// throws. With ident 1 and two items, the output starts "\tTypeName (size=2) [" and is
		/// followed by "\t\t[0] ItemType {" blocks.
		/// </summary>
		public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident, bool truncate, 
			bool hide)
		{
			StringBuilder sbIndent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
			{
				sbIndent.Append('\t');
			}

			var val = (BaseCollection)customTypeObject;

			buffer.Append(sbIndent);
			   
			buffer.Append(val.GetLogType());
			buffer.Append(" (size=").Append(val.items.Count).Append(") [\n");

			int count = 0;
			
			foreach (object o in val.items)
			{
				buffer.Append(sbIndent).Append('\t').Append("[").Append(count++).Append("] ");
				buffer.Append(o.GetType().Name).Append(" {\n");
				// Printable items are indented by ident+2, and truncate and hide are passed as
				// true whatever the caller asked for.
				if (o is IPrintable)
				{
					((IPrintable)o).AppendLogValue(buffer, o, ident + 2, true, true);
				}
				else
				{
					buffer.Append(sbIndent).Append('\t').Append(o.ToString());
				}
				buffer.Append(sbIndent).Append('\t').Append("}\n");
			}
			buffer.Append(sbIndent).Append("]\n");
		}
		#endregion
		///<summary>
		///  A string that represents the current Object.
		///</summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			AppendLogValue(sb, this, 0, true, true);
			return sb.ToString();
		}

		/// <summary>
		/// XOR makes the hash independent of order, and equal pairs cancel: [a, a] hashes the same
		/// as an empty collection of the same type. Collections that are Equal still always get
		/// equal hashes.
		/// </summary>
		public override int			GetHashCode()
		{
			int	hash = this.GetType().GetHashCode();

			foreach (object o in items)
			{
				hash ^= o.GetHashCode();
			}
			return hash;
		}
		
		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Reference equality short-circuits the element comparison.
			if (base.Equals(obj))
				return true;

			// The runtime types must match exactly, so a subclass instance never equals a
			// base-class instance.
			if (obj == null || !obj.GetType().Equals(this.GetType()))
				return false;

			BaseCollection o = (BaseCollection)obj;

			if (items.Count != o.items.Count)
				return false;

			for(int i = 0; i < items.Count; i ++)
			{
				if (!items[i].Equals(o.items[i]))
					return false;
			}
			return true;
		}


		/// <summary>
		/// Guards Dispose so that a second call does nothing.
		/// </summary>
		private bool disposing = false;

		public void Dispose()
		{
			if (!disposing)
			{
				disposing = true;
				items.Clear();
				// After this, Count, enumeration and printing throw NullReferenceException.
				items = null;
				GC.SuppressFinalize(this);
			}
		}

		

		#region XmlCodec
		internal class XmlCodec : ICustomTypeCodec, IPrintable
		{
			/// <summary>
			/// This prefix is stripped when type names are written and added back when they are
			/// read, so types in this namespace travel under short names.
			/// </summary>
			private const string rootNamespace = "Torravan.Platform.Reporting.Protocols.StatServer.";
		   
			public void SetProtocolData(object protocolData) { }
			public void SetMessage(IMessage message) { }

			public object EncodeForConnection(object customTypeObject, 
				string id, 
				IMessageTransport transport, 
				object transportState)
			{
				throw new Exception("The method or operation is not implemented.");
			}

            /// <summary>
            /// Gets the short name of the type.
            /// </summary>
            /// <param name="full_name">The full_name.</param>
            /// <returns></returns>
			internal static string GetShortTypeName(string full_name)
			{
				// Case-sensitive match. For example,
				// "Torravan.Platform.Reporting.Protocols.StatServer.MediaCapacityInfoCollection"
				// becomes "MediaCapacityInfoCollection". Types from other namespaces keep their
				// full name.
				if (full_name.StartsWith(rootNamespace, false, CultureInfo.InvariantCulture))
				{
					full_name = full_name.Substring(rootNamespace.Length);
				}
				return full_name;
			}

            /// <summary>
            /// Gets the type by its name.
            /// </summary>
            /// <param name="name">The name.</param>
            /// <returns></returns>
			internal static Type GetTypeByName(string name)
			{
				// The substring "DnStatusesCollection" is renamed to "DnCollection" wherever it
				// appears, before the lookup.
				if (name.Contains("DnStatusesCollection"))
				{
					name = name.Replace("DnStatusesCollection", "DnCollection");
				}
				// A name that already contains the prefix is looked up as is. Otherwise the prefix
				// is added. Type.GetType returns null for a name it cannot resolve.
				if (name.Contains(rootNamespace))
				{
					return Type.GetType(name);
				}
				return Type.GetType(rootNamespace + name);
			}

			public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
			{
				var valCollection = (IEnumerable)customTypeObject;
				string typeName = GetShortTypeName(valCollection.GetType().FullName);
				
				// Set the type of the collection
				attributeElement.SetAttribute("type", typeName);
				
				// Get the enumerator for the collection
				IEnumerator enumerator = valCollection.GetEnumerator();
				EncodeToXml(enumerator, ref attributeElement);
			}

            /// <summary>
            /// Encodes to XML.
            /// </summary>
            /// <param name="enumerator">The enumerator.</param>
            /// <param name="attributeElement">The attribute element.</param>
			internal static void EncodeToXml(IEnumerator enumerator, ref XmlElement attributeElement)
			{
				// Reset first, so that encoding starts from the first item even if the enumerator
				// was already advanced.
				enumerator.Reset();
				while (enumerator.MoveNext())
				{
					var o = enumerator.Current;
					// Each child is created in the parent's namespace URI.
					var child = attributeElement.OwnerDocument.CreateElement("Element", attributeElement.NamespaceURI);
					attributeElement.AppendChild(child);
					StatObjectXmlEngine.ObjectToXml(o, child, false);
				}
			}

            /// <summary>
            /// Decodes from XML.
            /// </summary>
            /// <param name="attributeElement">The attribute element.</param>
            /// <param name="ai">The info.</param>
            /// <returns></returns>
			public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
			{
				string typeAttr = attributeElement.GetAttribute("type", string.Empty);
				// If the name does not resolve, type is null and the IsSubclassOf call throws
				// NullReferenceException.
				var type = GetTypeByName(typeAttr);
				
				if (type.IsSubclassOf(typeof(BaseCollection)))
				{
					// Passing true allows a parameterless constructor that is not public.
					var retVal = Activator.CreateInstance(type, true) as BaseCollection;
					DecodeFromXml(attributeElement, retVal);
					return retVal;
				}
				else
				{
					// A resolved type that does not derive from BaseCollection decodes to null.
					return null;
				}
			}

            /// <summary>
            /// Decodes from XML.
            /// </summary>
            /// <param name="attributeElement">The attribute element.</param>
            /// <param name="col">The col.</param>
			internal static void DecodeFromXml(XPathNavigator attributeElement, BaseCollection col)
			{
				var elmType = col.GetElementType();
				// This is the caller's navigator, not a copy, so the loop moves it and it ends on
				// the last child.
				XPathNavigator navigator = attributeElement;
				if (navigator.HasChildren)
				{
					navigator.MoveToFirstChild();
					do
					{
						// Each child is cloned so XmlToObject can move its own navigator without
						// disturbing the sibling iteration.
						var element = StatObjectXmlEngine.XmlToObject(navigator.Clone(), elmType);
						col.items.Add(element);

					} while (navigator.MoveToNext());
				}
			}

			public string GetLogType() {throw new Exception("The method or operation is not implemented."); }

			public void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, 
				bool truncate, bool hide)
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}
		#endregion
	}
}
