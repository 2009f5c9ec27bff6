/*
 * A Hashtable that XmlSerializer writes and reads as a list of Item elements, each holding a Key
 * string and a Value string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Torravan.Desktop.Modules.Core.Configuration
{
	public class UserSettings : Hashtable, IXmlSerializable
	{
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// An empty wrapper element has no end tag, so after Read moves past it the method must
			// return.
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();
			if (wasEmpty)
			{
				return;
			}
			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				reader.ReadStartElement("Item");
				string key = reader.ReadElementString("Key");
				string val = reader.ReadElementString("Value");
				reader.ReadEndElement();
				reader.MoveToContent();
				// Add throws on a repeated Key, and every value comes back as a string whatever
				// type was saved.
				this.Add(key, val);
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			List<object> keys = new List<object>();
			foreach (Object key in this.Keys)
			{
				keys.Add(key);
			}
			// The default comparer sorts the keys for a stable file order, so the keys must be
			// comparable, such as all strings.
			keys.Sort();

			foreach (object key in keys)
			{
				object val = this[key];
				writer.WriteStartElement("Item");
				writer.WriteElementString("Key", key.ToString());
				writer.WriteElementString("Value", val.ToString());
				writer.WriteEndElement();
			}
		}
	}
}
