using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Internal.TokenReaders;
using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;
using System.Globalization;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
	internal abstract class
		XObjectSerializer : BaseObjectSerializer
	{
		protected XObjectSerializer(CfgMetadata metadata, AesUtility aes, bool deltaCleanup)
			: base(metadata, aes, deltaCleanup)
		{}

		#region Serialize

		public abstract XDocument Serialize(string className, string cfgStream);

		public abstract string Deserialize(string className, XDocument xDocument);

		#region Serialize strings

		internal XElement SerializeKVPair(TokenReader tokenReader)
		{
			// An empty pair produces no element, and unknown token types are dropped as well.
			if (tokenReader.TokenType == TokenType.Empty)
			{
				return null;
			}

			string eltName = null;
			string eltValue = null;

			if (tokenReader.TokenType == TokenType.String)
			{
				eltName = StringPair;
				// Only a string pair keyed as the password is decrypted; with no AES utility the
				// stored text is kept as it is.
				if (tokenReader.TokenKey == Password)
				{
					eltValue = (tokenReader.TokenData == null)
											? null
											: ((aes == null) ? tokenReader.TokenData : aes.Decrypt(tokenReader.TokenData, encoding));
				}
			}
			else if (tokenReader.TokenType == TokenType.Integer)
			{
				eltName = IntegerPair;
			}
			else if (tokenReader.TokenType == TokenType.Binary)
			{
				eltName = BinaryPair;
			}
			else
			{
				return null;
			}

			XElement item = new XElement(eltName.GetXName());
			item.Add(new XAttribute(Key, tokenReader.TokenKey ?? string.Empty));
			// Binary values are upper-cased with the invariant culture so hex output does not
			// depend on the current locale.
			if (eltValue == null && tokenReader.TokenData != null)
				eltValue = (eltName == BinaryPair)
										 ? tokenReader.TokenData.ToUpper(CultureInfo.InvariantCulture)
										 : tokenReader.TokenData;
			item.Add(new XAttribute(Value, eltValue ?? string.Empty));
			return item;
		}
		internal XElement SerializeKVListPair(TokenReader tokenReader)
		{
			XElement listElement = new XElement(ListPair.GetXName());
			listElement.Add(new XAttribute(Key, tokenReader.TokenKey ?? string.Empty));

			XElement listPairElement = null;
			// Nested key-value lists recurse, and each level consumes tokens up to and including
			// its own End token.
			while (tokenReader.Read() && tokenReader.TokenType != TokenType.End)
			{
				if (tokenReader.TokenType == TokenType.KVList)
				{
					listPairElement = SerializeKVListPair(tokenReader);
				}
				else
				{
					listPairElement = SerializeKVPair(tokenReader);
				}
				if (listPairElement != null) listElement.Add(listPairElement);
			}
			return listElement;
		}
		#endregion

		/// <summary>
		/// Serializes attribute and moves reader to next position (start of element)
		/// </summary>
		protected XElement CreateXElement(CfgDescriptionAttribute attributeDescription, TokenReader tokenReader)
		{
			return CreateXElement(attributeDescription, tokenReader, false);
		}

		/// <summary>
		/// Serializes attribute and moves reader to next position (start of element)
		/// </summary>
		protected XElement CreateXElement(CfgDescriptionAttribute attributeDescription, TokenReader tokenReader, bool isAddedObjlistElement)
		{
			// List types are checked before scalar ones because the list flag is combined with the
			// element type flag.
			if (attributeDescription.IsCfgType(CfgTypeMask.List))
			{
				if (attributeDescription.IsCfgType(CfgTypeMask.Class))
				{
					// Read array
					return SerializeObjList((CfgDescriptionAttributeReference)attributeDescription, tokenReader);
				}
				if (attributeDescription.IsCfgType(CfgTypeMask.String))
				{
					// Read array
					return SerializeStrList((CfgDescriptionAttributeReference)attributeDescription, tokenReader);
				}
				if (attributeDescription.IsCfgType(CfgTypeMask.Integer))
				{
					// Read array
					return SerializeIntList(attributeDescription.Name, tokenReader);
				}
				if (attributeDescription.IsCfgType(CfgTypeMask.Link))
				{
					// Read array
					return SerializeDbidList(attributeDescription.Name, tokenReader);
				}
				if (attributeDescription.IsCfgType(CfgTypeMask.KvList))
				{
					// Read array
					return SerializeKvList(attributeDescription.Name, tokenReader);
				}
			}
			else
			{
				if (attributeDescription.IsCfgType(CfgTypeMask.Primitive | CfgTypeMask.Link))
				{
					// Read primitive
					return SerializePrimitive(attributeDescription.Name, tokenReader, isAddedObjlistElement);
				}
				if (attributeDescription.IsCfgType(CfgTypeMask.Class))
				{
					// Read object
					return SerializePObject((CfgDescriptionAttributeReference)attributeDescription, tokenReader);
				}
			}

			// Any type mask combination not matched above is rejected rather than silently
			// skipped.
			throw new NotSupportedException("Type [" + attributeDescription.TypeMask + "] is not supported.");
		}

		protected XElement SerializePrimitive(string name, TokenReader tokenReader)
		{
			return SerializePrimitive(name, tokenReader, false);
		}

		protected XElement SerializePrimitive(string name, TokenReader tokenReader, bool isAddedObjlistElement)
		{
			// In delta cleanup mode the element is created only when a value remains, so unchanged
			// fields disappear from the output.
			XElement node = (deltaCleanUp) ? null : new XElement(name.GetXName());

			if (tokenReader.TokenType == TokenType.Empty)
			{
				return node;
			}

			string data = tokenReader.TokenData ?? string.Empty;
			if (tokenReader.TokenType == TokenType.String)
			{
				if (name == Password)
				{
					data = (aes != null && tokenReader.TokenData != null) ? aes.Decrypt(data, encoding) : data;
				}
			}
			// Delta & Not field of StructMod of the object Modified in ConfServerObject.Update()
			else if (tokenReader.IsDelta && !isAddedObjlistElement && deltaCleanUp)
			{
				if (data.Equals(string.Empty) || int.Parse(data) == 0)
				{
					data = null;
				}
			}

			if (data != null)
			{
				if (node == null)
				{
					node = new XElement(name.GetXName());
				}
				node.Add(new XAttribute(Value, data));
			}
			return node;
		}

		/// <summary>
		/// Serializes String List and moves reader to next position (start of element).
		/// All element of the list should have the same name, so parent Attribute Description should be passed here.
		/// </summary>
		protected XElement SerializeStrList(CfgDescriptionAttributeReference parentAttributeDescription, TokenReader tokenReader)
		{
			if (tokenReader.TokenType == TokenType.Empty)
			{
				return null;
			}

			// Without delta cleanup an empty list still gives an empty element; with cleanup a
			// list with no items returns null.
			XElement element = (deltaCleanUp) ? null : new XElement(parentAttributeDescription.XName);
			XElement itemElement = null;

			// Possible values are: String, End. Forwarded reading from Key position
			while (tokenReader.Read() && tokenReader.TokenType != TokenType.End)
			{
				itemElement = new XElement(parentAttributeDescription.Class.XName);
				itemElement.Add(new XAttribute(Value, tokenReader.TokenData ?? string.Empty));
				if (element == null)
				{
					element = new XElement(parentAttributeDescription.XName);
				}
				element.Add(itemElement);
			}

			return element;
		}

		/// <summary>
		/// Serializes Integer List and moves reader to next position (start of element).
		/// </summary>
		protected XElement SerializeIntList(string name, TokenReader tokenReader)
		{
			if (tokenReader.TokenType == TokenType.Empty)
			{
				return null;
			}

			XElement element = (deltaCleanUp) ? null : new XElement(name.GetXName());
			XElement itemElement = null;

			// Possible values are: Integer, End. Forwarded reading from Key position
			while (tokenReader.Read() && tokenReader.TokenType != TokenType.End)
			{
				itemElement = new XElement(StringExtensions.GetXName(IntId));
				itemElement.Add(new XAttribute(Value, tokenReader.TokenData ?? string.Empty));
				if (element == null)
				{
					element = new XElement(name.GetXName());
				}
				element.Add(itemElement);
			}

			return element;
		}

		/// <summary>
		/// Serializes DBID List and moves reader to next position (start of element)
		/// </summary>
		protected XElement SerializeDbidList(string name, TokenReader tokenReader)
		{
			if (tokenReader.TokenType == TokenType.Empty)
			{
				return null;
			}

			// DBID lists are created only on the first non-empty item, so a list whose items are
			// all empty returns null.
			XElement element = null;
			XElement itemElement = null;

			// Possible values are: Integer, End. Forwarded reading from Key position
			while (tokenReader.Read() && tokenReader.TokenType != TokenType.End)
			{
				if (tokenReader.TokenType != TokenType.Empty)
				{
					itemElement = new XElement(Dbid.GetXName());
					itemElement.Add(new XAttribute(Value, tokenReader.TokenData ?? string.Empty));
					if (element == null)
					{
						element = new XElement(name.GetXName());
					}
					element.Add(itemElement);
				}
			}

			return element;
		}

		/// <summary>
		/// Serializes Object List and moves reader to next position (start of element).
		/// All element of the list should have the same name, so parent Attribute Description should be passed here.
		/// </summary>
		protected XElement SerializeObjList(CfgDescriptionAttributeReference parentAttributeDescription, TokenReader tokenReader)
		{
			if (tokenReader.TokenType == TokenType.Empty)
			{
				return null;
			}

			XElement element = null;

			// Possible values are: Object, End. Forwarded reading from Key position
			while (tokenReader.Read() && tokenReader.TokenType != TokenType.End)
			{
				if (tokenReader.TokenType != TokenType.Empty)
				{
					bool isAddedElemet = false;
					// Items of a list whose operation is Unknown or Add are treated as added, so
					// their zero fields survive delta cleanup.
					if (parentAttributeDescription.Operation == CfgOperation.Unknown || parentAttributeDescription.Operation == CfgOperation.Add)
					{
						isAddedElemet = true;
					}
					XElement itemElement = SerializePObject(parentAttributeDescription, tokenReader, isAddedElemet);
					if (itemElement != null)
					{
						if (element == null)
						{
							element = new XElement(parentAttributeDescription.XName);
						}
						element.Add(itemElement);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Serializes Object and moves reader to next position (start of element)
		/// </summary>
		protected XElement SerializePObject(CfgDescriptionAttributeReference parentAttributeDescription, TokenReader tokenReader)
		{
			return SerializePObject(parentAttributeDescription, tokenReader, false);
		}
		protected XElement SerializePObject(CfgDescriptionAttributeReference parentAttributeDescription, TokenReader tokenReader, bool isAddedObjlistElement)
		{
			if (tokenReader.TokenType == TokenType.Empty)
			{
				return null;
			}

			CfgDescriptionClass cfgClass = parentAttributeDescription.Class;

			XElement element = null;

			// Tokens are read in the order of the class attributes, one per attribute; the loop
			// stops early if the stream ends.
			foreach (CfgDescriptionAttribute attributeDescription in cfgClass.Attributes)
			{
				if (!tokenReader.Read())
				{
					// Last token
					break;
				}
				// An empty token that still carries data goes through, so an explicit null
				// key-value list can be written.
				if (tokenReader.TokenType != TokenType.Empty || tokenReader.TokenData != null)
				{
					// Data to be serialized
					XElement node = CreateXElement(attributeDescription, tokenReader, isAddedObjlistElement);
					if (node != null)
					{
						if (element == null)
						{
							element = new XElement(cfgClass.XName);
						}
						element.Add(node);
					}
				}
			}

			// Consumes the object's End token so the caller's next Read starts at the following
			// attribute.
			tokenReader.Read(); // End token

			return element;
		}

		protected XElement SerializeKvList(string name, TokenReader tokenReader)
		{
			if (tokenReader.TokenType == TokenType.Empty)
			{
				// An empty token with null data means the list is absent; with data it is an
				// explicit null list, written as an empty element.
				if (tokenReader.TokenData == null)
				{
					return null;
				}

				// Serialize Kvlist null
				return new XElement(name.GetXName());
			}

			XElement element = null;
			// Possible values are: KVPair, End. Forwarded reading from Key position
			while (tokenReader.Read() && tokenReader.TokenType != TokenType.End)
			{
				if (element == null)
				{
					element = new XElement(name.GetXName());
				}

				XElement itemElement = null;
				if (tokenReader.TokenType == TokenType.KVList)
				{
					itemElement = SerializeKVListPair(tokenReader);
				}
				else
				{
					itemElement = SerializeKVPair(tokenReader);
				}
				if (element != null && itemElement != null)
				{
					element.Add(itemElement);
				}
			}
			return element;
		}

		#endregion
	}
}
