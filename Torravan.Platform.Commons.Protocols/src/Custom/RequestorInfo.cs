using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols.Custom
{
	/// <summary>
	/// Represents the information that identifies the client application.
	/// </summary>
	[Serializable]
	public class RequestorInfo : Internal.Custom.AbstractComparableClass
	{
		public const string PropertyName = "RequestorInfo";
		/// <summary>
		/// Allowed keys and the exact runtime type each value must have; entries of other keys or
		/// types are dropped when converting or printing.
		/// </summary>
		private static readonly Dictionary<string, Type> Properties = new Dictionary<string, Type>
		{
			{"RequestorAppName",typeof(String)},
			{"RequestorAppType",typeof(Int32)},
			{"RequestorAppDBID",typeof(Int32)},
			{"RequestorAppVersion",typeof(String)},
			{"RequestorClientId",typeof(String)},
			{"RequestorSessionId",typeof(String)},
		};

		internal static readonly AttributeInfo AttributeInfo =
			new CodecAttributeInfo<XmlCodec>(typeof(RequestorInfo), "RequestorInfo", "RequestorInfo"
					, false, false, true, false, false
					, "RequestorInfo"
					, false, false
			);

		/// <summary>
		/// Stays null until the first non-null value is set; a null collection means no property
		/// was set.
		/// </summary>
		private KeyValueCollection _data;
		/// <summary>
		/// Specifies the name of the client application.
		/// </summary>
		/// 
		/// <remarks>
		/// <para>The property value is a character string whose maximum size in bytes, for multiple byte set, or length, in characters (which can be different for a double-byte character set), is specified by the name_size component. 
		/// The field size depends on the product. For the field size for your product, see the Field Sizes book. The following string is an example:</para>
		/// </remarks>
		public string RequestorAppName
		{
			get{return GetStr("RequestorAppName");}
			set { SetStr("RequestorAppName", value); }
		}

		/// <summary>
		/// Specifies the type of the client application.
		/// </summary>
		/// <remarks>
		/// <para>A list of valid values can be found in the Application Type Constants.</para>
		/// </remarks>
		public int? RequestorAppType
		{
			get { return GetInt("RequestorAppType"); }
			set { SetInt("RequestorAppType", value); } 
		}

		/// <summary>
		/// Specifies the ID of the client Application DBID.
		/// </summary>
		/// <remarks>
		/// <para>"0" is an invalid value. null is returned if DBID is not set. </para>
		/// </remarks>
		public int? RequestorAppDBID
		{
			get { return GetInt("RequestorAppDBID"); }
			set { SetInt("RequestorAppDBID", value); }
		}

		/// <summary>
		/// Specifies version of the client.
		/// </summary>
		/// <remarks>
		/// <para>The property value is a character string whose maximum size in bytes, for multiple byte set, or length, in characters (which can be different for a double-byte character set), is specified by the version_size component. 
		/// The field size depends on the product. For the field size for your product, see the Field Sizes book. The following string is an example:</para>
		/// </remarks>
		public string RequestorAppVersion { 

			get{return GetStr("RequestorAppVersion");}
			set { SetStr("RequestorAppVersion", value); } 
		}

		/// <summary>
		/// Specifies an unique identifier of the client application.
		/// </summary>
		/// <remarks>
		/// <para>The property value is a character string whose maximum size in bytes, for multiple byte set, or length, in characters (which can be different for a double-byte character set), is specified by the name_size component. The field size depends on the product.
		/// For the field size for your product, see the Field Sizes book. The following string is an example: “3da162ddad360b3a3cfa7f0b0cfdd82f”. </para>
		/// </remarks>
		/// <remarks>
		/// <para>The property value is a character string whose maximum size in bytes, for multiple byte set, or length, in characters (which can be different for a double-byte character set), is specified by the identifier_size component. The field size depends on the product.
		/// For the field size for your product, see the Field Sizes book. The following string is an example:” 3da162ddad360b3a3cfa7f0b0cfdd82f”.</para>
		/// </remarks>
		public string RequestorClientId
		{ 

			get{return GetStr("RequestorClientId");}
			set { SetStr("RequestorClientId", value); } 
		}

		/// <summary>
		/// Specifies an unique identifier of the client session.
		/// </summary>
		/// 
		/// <remarks>
		/// <para>The property value is a character string whose maximum size in bytes, for multiple byte set, or length, in characters (which can be different for a double-byte character set), is specified by the session_id_size component. 
		/// The field size depends on the product. For the field size for your product, see the Field Sizes book. The following string is an example:</para>
		/// </remarks>
		public string RequestorSessionId
		{

			get{return GetStr("RequestorSessionId");}
			set { SetStr("RequestorSessionId", value); } 
		}

		private int? GetInt(string key)
		{
			// Locks on the instance so concurrent gets and sets see a consistent collection.
			lock (this)
			{
				if (_data == null)
				{
					return null;
				}

				var val = _data[key];
				
				// A stored value of another type reads as null rather than failing the cast.
				if (val is int)
				{
					return (int)val;
				}

				return null;
			}
		}

		private string GetStr(string key)
		{
			lock(this)
			{
				if (_data == null)
				{
					return null;
				}

				return _data[key] as string;
			}
		}

		private void SetInt(string key, int? value)
		{
			lock (this)
			{
				// Setting null removes the key, so an unset property and one set to null look the
				// same.
				if (IsNotNull(key, value))
				{
					_data[key] = value;
				}
			}
		}

		/// <summary>
		/// Creates the collection on the first non-null value; returns false when there is nothing
		/// to store.
		/// </summary>
		private bool IsNotNull(string key, object value)
		{
			if (_data == null)
			{
				if (value == null)
				{
					return false;
				}

				_data = new KeyValueCollection();
			}
			else if (value == null)
			{
				_data.Remove(key);

				return false;
			}
			return true;
		}

		private void SetStr(string key, string value)
		{
			lock(this)
			{
				if (IsNotNull(key, value))
				{
					_data[key] = value;
				}
			}
		}
		
		#region Compare the custom types

		protected override bool IsContentEquals(object obj)
		{
			var other = obj as RequestorInfo;
			if (other == null)
			{
				return false;
			}

			// With no data the other must also have no data; an empty collection is not equal to
			// null.
			if (_data == null)
			{
				return other._data == null;
			}

			// Only this side's entries are checked, so extra keys in the other collection are not
			// compared.
			return other._data != null && _data.Cast<System.Collections.DictionaryEntry>()
				.All(entry=> object.Equals(entry.Value, other._data[(string)entry.Key]));
		}

		protected override int CalcHashCode()
		{
			// Only keys affect the hash, never values, so equal objects always hash alike.
			int result = GetType().GetHashCode();
			if (_data != null)
			{
				foreach (System.Collections.DictionaryEntry o in _data)
				{
					// A key with a non-null value is mixed in twice, with multipliers 13 and 17.
					result ^= 13*o.Key.GetHashCode();
					if (o.Value != null)
					{
						result ^= 17*o.Key.GetHashCode();
					}
				}
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Prints a JSON-like object of known keys whose values have the expected type, e.g.
		/// {"RequestorAppName":"x","RequestorAppType":5}.
		/// </summary>
		public override string ToString()
		{
			var result = new StringBuilder("{");
			
			if (_data != null)
			{
				foreach (System.Collections.DictionaryEntry o in _data)
				{
					var k = o.Key as string;
					if (k != null && Properties.ContainsKey(k))
					{
						var value = o.Value;
						if (value != null && Equals(value.GetType(), Properties[k]))
						{
							// A comma goes before every entry except the first; length 1 means
							// only the opening brace is written.
							if (result.Length > 1)
							{
								result.Append(",");
							}
							if (value is string)
							{
								result.Append("\"").Append(k).Append("\":\"").Append(value).Append("\"");
							}
							else
							{
								result.Append("\"").Append(k).Append("\":").Append(value);
							}
						}
					}
				}
			}
			return result.Append("}").ToString();
		}

		/// <summary>
		/// Returns a new collection built from the data, so later changes to the object do not
		/// reach the result; null when nothing is set.
		/// </summary>
		public static implicit operator KeyValueCollection(RequestorInfo info)
		{
			if (info == null || info._data == null)
			{
				return null; 
			}

			lock(info)
			{
				return new KeyValueCollection(info._data);
			}
		}
		
		public static implicit operator RequestorInfo(KeyValueCollection info)
		{
			if (info == null)
			{ 
				return null; 
			}

			// Accepts either a collection nested under "RequestorInfo" or the flat property
			// collection itself.
			info = info[PropertyName] as KeyValueCollection ?? info;
			
			var result = new RequestorInfo();
			
			foreach (System.Collections.DictionaryEntry o in info)
			{
				var k = o.Key as string;
				if (k != null && Properties.ContainsKey(k))
				{
					var value = o.Value;
					if (value != null)
					{
						// UtfValue wrappers are unwrapped before the type check so their string
						// values are kept.
						var u = value as UtfValue;
						if (u != null)
						{
							value = u.Value;
						}

						// Values whose type differs from the expected one, such as a string for an
						// int key, are skipped.
						if (Equals(value.GetType(), Properties[k]))
						{
							if (result._data == null)
							{
								result._data = new KeyValueCollection();
							}
							result._data[k] = value;
						}
					}
				}
			}
			return result;
		}

		
		#region Implements the Xml codec callbacks

        internal class XmlCodec : Internal.IAttributeTypeCodec, Internal.ICustomTypeCodec, Internal.IPrintable, Internal.IXDocumentCodec, IConfigurationSupport
		{
			/// <summary>
			/// This codec does no connection encoding and passes the transport state through
			/// unchanged.
			/// </summary>
			public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
			{
				return transportState;
			}

			public object DecodeFromConnection(object value, AttributeInfo ai)
			{
				throw new ProtocolException("This codec shouldn't use in connection layer.");
			}

			public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
			{
				new XmlElementHelper(attributeElement.OwnerDocument, false).ObjectToXml(customTypeObject, RequestorInfo.PropertyName, attributeElement);
			}

			public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
			{
				var elm = (XmlNode)attributeElement.UnderlyingObject;
				return new XmlElementHelper(elm.OwnerDocument, false).XmlToObject(elm, typeof (RequestorInfo));
			}

			public void EncodeToXDocument(object customTypeObject, ref XElement attributeElement)
			{
				new XElementHelper(attributeElement.Document, false).ObjectToXml(customTypeObject, RequestorInfo.PropertyName, attributeElement);
			}

			public object DecodeFromXDocument(XElement attributeElement, AttributeInfo ai)
			{
				return new XElementHelper(attributeElement.Document, false).XmlToObject(attributeElement, typeof(RequestorInfo));
			}

			public string GetLogType()
			{
				return "requestorInfo";
			}

			public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
			{
				var obj = customTypeObject as RequestorInfo;
				if (obj != null)
				{
					buf.AppendLine(obj.ToString());
				}
			}

			public IConnectionConfiguration Configuration { get; private set; }

			public void Configure(IConnectionConfiguration connectionConfiguration)
			{
			}

		    public void SetProtocolData(object protocolData)
		    {
		    }

		    public void SetMessage(IMessage message)
		    { 
		    }

		    private class XmlBaseHelper<T> : XmlHelper<T>
			{
				public XmlBaseHelper(IXmlWorker<T> w, bool wrapUtfString)
					: base(w, wrapUtfString)
				{
				}

                /// <summary>
                /// Writes one child element per known key with a correctly typed value, holding the
                /// value's text.
                /// </summary>
                protected override void CustomObjectToXml(object obj, string name, T root)
                {
                    var o = obj as RequestorInfo;
                    if (o == null || o._data == null)
                    {
                        return;
                    }

                    foreach (System.Collections.DictionaryEntry entry in o._data)
                    {
                        if (entry.Value != null)
                        {
                            var pn = entry.Key as string;
                            if (pn != null && Properties.ContainsKey(pn) && Equals(entry.Value.GetType(), Properties[pn]))
                            {
                                var elm = worker.CreateElement(pn);
                                worker.AddElement(root, elm);
                                var value = worker.CreateTextElement(entry.Value.ToString());
                                worker.AddElement(elm, value);
                            }
                        }
                    }
                }

				/// <summary>
				/// Unknown elements are ignored; int fields that fail to parse are left unset
				/// rather than failing.
				/// </summary>
				protected override object XmlToCustomObject(T elm, Type t)
				{
					var obj = new RequestorInfo();
					foreach (var child in worker.Elements(elm))
					{
						var elmname = worker.GetName(child);
						if (Properties.ContainsKey(elmname))
						{
							var elmvalue = worker.GetValue(child);
							var type = Properties[elmname];
                            if (type == typeof(string))
							{
								if (obj._data == null)
								{
									obj._data = new KeyValueCollection();
								}
								// String fields are stored even when empty.
								obj._data[elmname] = elmvalue;
							}
                            else if (type == typeof(int))
							{
								var v = 0;
								if (int.TryParse(elmvalue, out v))
								{
									if (obj._data == null)
									{
										obj._data = new KeyValueCollection();
									}
									obj._data[elmname] = v;
								}
							}
						}
					}
					return obj;
				}

			}

			private class XElementHelper : XmlBaseHelper<XElement>
			{
				public XElementHelper(XDocument doc, bool wrapUtfString)
					: base(new XElementWorker(doc), wrapUtfString)
				{
				}
			}

			private class XmlElementHelper : XmlBaseHelper<XmlNode>
			{
				public XmlElementHelper(XmlDocument doc, bool wrapUtfString)
					: base(new XmlElementWorker(doc), wrapUtfString)
				{
				}
			}

		}

		#endregion
	}
}
