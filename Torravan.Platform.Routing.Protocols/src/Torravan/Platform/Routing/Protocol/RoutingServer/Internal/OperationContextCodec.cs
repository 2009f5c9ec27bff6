/*
 * Converts OperationContext values to and from two forms: the flat KeyValueCollection used on the
 * connection, and child elements of an XML attribute element. It also supplies the log
 * representation. On the connection path, EncodeForConnection stores each typed property under a
 * key named after it, and DecodeFromConnection rebuilds a context from those keys. The XML path
 * writes one child element per present property and reads them back by name. Nested UserData and
 * Extensions collections go through the tkvCodec field on the XML path, and input of an unexpected
 * type yields null instead of an exception.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Routing.Protocols.RoutingServer;
using Torravan.Platform.Commons.Connection;



namespace Torravan.Platform.Routing.Protocol.RoutingServer.Internal
{
	// Partial implementation for class OperationContext. It provides external serialization for 
	// Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext
	internal class OperationContextCodec : NoDataCodec, IAttributeTypeCodec, ICustomTypeCodec, IPrintable
	{
		/// <summary>
		/// The codec.
		/// </summary>
		protected KeyValueCodec tkvCodec = new KeyValueCodec();

		/// <summary>
		/// Constructs codec
		/// </summary>
		public OperationContextCodec()
			: base()
		{
		}

		#region IAttributeTypeCodec implementation

		/// <summary>
		/// Encodes value for the connection.
		/// </summary>
		/// <param name="customTypeObject">an object to encode.</param>
		/// <param name="id">id invoke.</param>
		/// <param name="transport">transport library</param>
		/// <param name="transportState">transport state</param>
		/// <returns>an encoded object.</returns>
		public override object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			// Anything that is not an OperationContext falls through to the null return below.
			if (customTypeObject is OperationContext)
			{
				OperationContext ctx = (OperationContext)customTypeObject;

				KeyValueCollection ctxKV = new KeyValueCollection();

				// CallType is always written as its integer enum value, even on a context where it
				// was never set. The other properties are added only when non-null, so a missing
				// key on decode means the property was null.
				ctxKV.Add("CallType", (int)ctx.CallType);

				string str = ctx.CED;
				if (str != null)
					ctxKV.Add("CED", str);

				str = ctx.ThisLocation;
				if (str != null)
					ctxKV.Add("ThisLocation", str);

				str = ctx.ThisQueue;
				if (str != null)
					ctxKV.Add("ThisQueue", str);

				str = ctx.OtherDN;
				if (str != null)
					ctxKV.Add("OtherDN", str);

				str = ctx.MediaType;
				if (str != null)
					ctxKV.Add("MediaType", str);

				str = ctx.ANI;
				if (str != null)
					ctxKV.Add("ANI", str);

				str = ctx.DNIS;
				if (str != null)
					ctxKV.Add("DNIS", str);

				// UserData and Extensions are stored as nested collections under their own keys
				// rather than being flattened into ctxKV.
				KeyValueCollection kv = ctx.UserData;
				if (kv != null)
					ctxKV.Add("UserData", kv);


				kv = ctx.Extensions;
				if (kv != null)
					ctxKV.Add("Extensions", kv);

				return ctxKV;
			}

			return null;
		}

		/// <summary>
		/// Decodes value from the connection.
		/// </summary>
		/// <param name="value">a value to decode.</param>
		/// <param name="ai">the ai of a value to decode.</param>
		/// <returns>a decoded object.</returns>
		public object DecodeFromConnection(object value, AttributeInfo ai)
		{
			if (value is KeyValueCollection)
			{
				KeyValueCollection kvctx = (KeyValueCollection)value;
				// Starts from the empty factory instance, so any property whose key is missing
				// keeps the default of the concrete context.
				OperationContext ctx = OperationContext.Create();

				// CallType
				if (kvctx.Contains("CallType"))
				{
					// The integer is cast without a range check, so a number with no named
					// CallType member is kept as is.
					int calltype = kvctx.GetAsInt("CallType");
					ctx.CallType = (CallType)calltype;
				}

				// CED
				string str = kvctx.GetAsString("CED");
				// Each value is assigned only when non-null, mirroring the null checks in
				// EncodeForConnection.
				if (str != null)
					ctx.CED = str;

				// ThisLocation
				str = kvctx.GetAsString("ThisLocation");
				if (str != null)
					ctx.ThisLocation = str;

				// ThisQueue
				str = kvctx.GetAsString("ThisQueue");
				if (str != null)
					ctx.ThisQueue = str;

				// OtherDN
				str = kvctx.GetAsString("OtherDN");
				if (str != null)
					ctx.OtherDN = str;
				
				// MediaType
				str = kvctx.GetAsString("MediaType");
				if (str != null)
					ctx.MediaType = str;							

				// ANI
				str = kvctx.GetAsString("ANI");
				if (str != null)
					ctx.ANI = str;

				// DNIS
				str = kvctx.GetAsString("DNIS");
				if (str != null)
					ctx.DNIS = str;

				// UserData
				KeyValueCollection kv = kvctx.GetAsKeyValueCollection("UserData");
				if (kv != null)
					ctx.UserData = kv;

				// Extensions
				kv = kvctx.GetAsKeyValueCollection("Extensions");
				if (kv != null)
					ctx.Extensions = kv;

				return ctx;
			}

			return null;
		}


		/// <summary>
		/// Encodes value for the XML.
		/// </summary>
		/// <param name="customTypeObject">object to encode.</param>
		/// <param name="attributeElement">encoded value.</param>
		public override void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			if (customTypeObject is OperationContext)
			{
				OperationContext ctx = (OperationContext)customTypeObject;

				// Presence is decided by the context's Contains rather than by null checks.
				// Extensions is written before UserData here, but DecodeFromXml matches elements
				// by name, so the order does not matter.
				if (ctx.Contains("CallType"))
					AppendChildNode(attributeElement, "CallType", ctx.CallType.ToString());

				if (ctx.Contains("CED"))
					AppendChildNode(attributeElement, "CED", ctx.CED);

				if (ctx.Contains("ThisLocation"))
					AppendChildNode(attributeElement, "ThisLocation", ctx.ThisLocation);

				if (ctx.Contains("ThisQueue"))
					AppendChildNode(attributeElement, "ThisQueue", ctx.ThisQueue);

				if (ctx.Contains("OtherDN"))
					AppendChildNode(attributeElement, "OtherDN", ctx.OtherDN);
				
				if (ctx.Contains("MediaType"))
					AppendChildNode(attributeElement, "MediaType", ctx.MediaType);				

				if (ctx.Contains("ANI"))
					AppendChildNode(attributeElement, "ANI", ctx.ANI);

				if (ctx.Contains("DNIS"))
					AppendChildNode(attributeElement, "DNIS", ctx.DNIS);

				if (ctx.Contains("Extensions"))
					AppendChildNode(attributeElement, "Extensions", ctx.Extensions);

				if (ctx.Contains("UserData"))
					AppendChildNode(attributeElement, "UserData", ctx.UserData);
			}
		}

		/// <summary>
		/// Creates the element in the parent's namespace so that sibling elements share it, then
		/// attaches a single text node holding the value.
		/// </summary>
		private void AppendChildNode(XmlElement node, string prop, string value)
		{
			XmlElement childNode = node.OwnerDocument.CreateElement(prop, node.NamespaceURI);
			XmlText valueNode = node.OwnerDocument.CreateTextNode(value);
			node.AppendChild(childNode);
			childNode.AppendChild(valueNode);
		}

		/// <summary>
		/// A null collection writes no element, even when Contains reported the property as
		/// present.
		/// </summary>
		private void AppendChildNode(XmlElement node, string prop, KeyValueCollection value)
		{
			if (value != null)
			{
				XmlElement childNode = node.OwnerDocument.CreateElement(prop, node.NamespaceURI);
				// The nested collection is encoded into childNode before childNode is attached to
				// the parent.
				tkvCodec.EncodeToXml(value, ref childNode);
				node.AppendChild(childNode);
			}
		}

		/// <summary>
		/// Decodes value from the XML.
		/// </summary>
		/// <param name="attributeElement">encoded value.</param>
		/// <param name="ai">attribute info</param>
		/// <returns>value.</returns>
		public override object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			// Only an element named Context is decoded; any other name returns null.
			if (attributeElement.Name == "Context")
			{
				OperationContext ctx = OperationContext.Create();

				// A Context element with no children yields an empty context.
				if (attributeElement.MoveToFirstChild() == false)
				{					
					return ctx;
				}

				do
				{
					// Walks the sibling children by name, and any child with an unrecognised name
					// is skipped silently.
					string prop = attributeElement.Name;
					if (prop.Equals("CallType"))
					{
						// Enum.Parse accepts the member name produced by CallType.ToString during
						// encoding. It throws on unrecognised text, which aborts the whole decode.
						ctx.CallType = (CallType)Enum.Parse(typeof(CallType), attributeElement.Value);
					}
					else if (prop.Equals("CED"))
					{
						ctx.CED = attributeElement.Value;
					}
					else if (prop.Equals("ThisLocation"))
					{
						ctx.ThisLocation = attributeElement.Value;
					}
					else if (prop.Equals("ThisQueue"))
					{
						ctx.ThisQueue = attributeElement.Value;
					}
					else if (prop.Equals("OtherDN"))
					{
						ctx.OtherDN = attributeElement.Value;
					}
					else if (prop.Equals("MediaType"))
					{
						ctx.MediaType = attributeElement.Value;
					}
					else if (prop.Equals("ANI"))
					{
						ctx.ANI = attributeElement.Value;
					}
					else if (prop.Equals("DNIS"))
					{
						ctx.DNIS = attributeElement.Value;
					}
					else if (prop.Equals("Extensions"))
					{
						// An empty Extensions or UserData element leaves the property unset
						// instead of assigning an empty collection.
						if (attributeElement.HasChildren)
						{
							KeyValueCollection value = (KeyValueCollection)tkvCodec.DecodeFromXml(attributeElement, null);
							ctx.Extensions = value;
						}
					}
					else if (prop.Equals("UserData"))
					{
						if (attributeElement.HasChildren)
						{
							KeyValueCollection value = (KeyValueCollection)tkvCodec.DecodeFromXml(attributeElement, null);
							ctx.UserData = value;
						}
					}

				} while (attributeElement.MoveToNext());

				// The navigator is left on the last child it visited, not moved back to the
				// Context element.
				return ctx;
			}

			return null;
		}

		/// <summary>
		/// Gets the log type.
		/// </summary>
		/// <returns>the type.</returns>
		public override string GetLogType()
		{
			return "list";
		}

		/// <summary>
		/// Appends the log value.
		/// </summary>
		/// <param name="buf">a buffer to append to.</param>
		/// <param name="customTypeObject">an object to append.</param>
		/// <param name="ident">identifier.</param>
		/// <param name="truncate">convert to xml or cut lob.</param>
		/// <param name="hide">to replace personal info.</param>
		public override void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
		{
			// StringBuilder.Append(object) calls the context's ToString, which is ToString(true,
			// true). The truncate and hide arguments given here therefore do not change the
			// output.
			buf.Append(customTypeObject);
		}
		#endregion
	}
}
