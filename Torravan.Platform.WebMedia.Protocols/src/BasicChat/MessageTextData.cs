/*
 * Stores the three attributes of a chat message text, MessageType, TreatAs and Text, in a
 * per-instance HybridDictionary. It exposes them through typed properties and a string-keyed
 * indexer. Values come from constructors or setters, or on demand from a CodecLazyParser built
 * over this object. The indexer, Contains and the TreatAs getter consult that parser when the
 * dictionary lacks a key. A static metadata table shared by all instances describes each attribute
 * and is handed to the codec through AttrsInfo.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	[Serializable]
	internal sealed class MessageTextData : MessageText, IDataSupport
	{
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

    public CodecLazyParser LazyParser
    {
      get { return lazyParser; }
    }

    public string GetEnumDescription(Type enumType, int val)
    {
      return BasicChatEnumDescription.GetDescription(enumType, val);
    }

		private readonly IDictionary properties = new HybridDictionary ();

		// default constructor
		public MessageTextData ()
		{
			lazyParser = new CodecLazyParser (this);
		}

		// construct initial object from atomic attributes
		public MessageTextData (string messageType, TreatAs treatAs, string text)
			: this ()
		{
			// Each argument goes straight into the dictionary, so these values never need the
			// parser; a null string is still stored as an entry.
			properties [AttrMessageType] = messageType;
			properties [AttrTreatAs] = treatAs;
			properties [AttrText] = text;
		}

		// static attributes
		static MessageTextData ()
		{
			attrsInfo = new Hashtable ();
			attrsInfo [AttrMessageType] = new AttributeInfo (typeof(string), AttrMessageType, "msgType", false, false, true, false);
			// TreatAs alone is registered with XmlEnumCodec as its codec type; the two string
			// attributes use plain AttributeInfo.
			attrsInfo [AttrTreatAs] = new CodecAttributeInfo<XmlEnumCodec> (typeof(TreatAs), AttrTreatAs, "treatAs", false, false, true, false);
			attrsInfo [AttrText] = new AttributeInfo (typeof(string), AttrText, "text", false, false, true, false);
		}

		/// <summary>
		/// Sets only Text; MessageType and TreatAs stay absent, so their getters fall back to
		/// defaults or the parser.
		/// </summary>
		public MessageTextData (string text)
			: this ()
		{
			properties [AttrText] = text;
		}

			// Codding fields for simple attributes
		public const string AttrMessageType = "MessageType";

		public const string AttrTreatAs = "TreatAs";

		public const string AttrText = "Text";

		// local attribute properties
		public override string MessageType
		{
			get
			{	if (properties.Contains(AttrMessageType)) return (string)properties [AttrMessageType];
				return (string)NullValues.GetDefault (typeof(string));
			}
			set
			{	properties[AttrMessageType] = value;
			}
		}
		public override TreatAs TreatAs
		{
			get
			{
			    // Parses only when the parser has TreatAs and nothing is stored yet, so a value
			    // already set takes precedence.
			    if (lazyParser.HasAttribute(AttrTreatAs) && !properties.Contains(AttrTreatAs)) lazyParser.Parse(AttrTreatAs);
				if (properties.Contains(AttrTreatAs))
				{
					return (TreatAs)properties[AttrTreatAs];
				}
				// If nothing is stored after that step, returns the NullValues default for
				// TreatAs.
				return (TreatAs)NullValues.GetDefault(typeof(TreatAs));
			}
			set
			{	properties[AttrTreatAs] = value;
			}
		}

		// local attribute properties
		public override string Text
		{
			get
			{	
				if (properties.Contains (AttrText))
					return (string)properties [AttrText];
				return (string)NullValues.GetDefault (typeof(string));
			}
			set
			{	properties[AttrText] = value;
			}
		}

		// properties for enumeration simple attributes and local complex attributes
		public IDictionary Properties
		{	get { return properties;
			}
		}

		// IDataSupport members

		public IDictionary AttrsInfo
		{	get
			{	return attrsInfo;
			}
		}
		public IList CustomPackagers
		{	get
			{	return packagers;
			}
		}
		public override object this[string name]
		{	get
			{	if (properties.Contains (name)) return properties [name];
				if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
				// Reads again after the parse attempt; HybridDictionary returns null for a key
				// that is still missing.
				return properties [name];
			}
			// Each accepted name is cast to its declared type: a wrong type throws
			// InvalidCastException, and a null TreatAs throws on unboxing. Names outside the
			// switch are ignored.
			set
			{	switch (name)
				{	case AttrMessageType:
                        properties[name] = (string)value;
                        break;
					case AttrTreatAs:
                        properties[name] = (TreatAs)value;
                        break;
					case AttrText:
                        properties[name] = (string)value;
                        break;
				}
			}
		}
		public override bool Contains (string name)
		{	return (properties.Contains (name)) || lazyParser.HasAttribute(name);
		}

    // IToStringSupport member
		public override string ToString(bool hide, bool truncate)
		{	return ToStringHelper.ToString (this, hide, truncate);
		}
	} // class MessageTextData
} // namespace WebMedia.BasicChat
