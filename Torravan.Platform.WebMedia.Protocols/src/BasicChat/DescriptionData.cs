/*
 * Holds one chat description attribute, Text, in a per-instance dictionary and serves it through a
 * typed property and a string-keyed indexer. Values come from constructors and setters, or on
 * demand from a CodecLazyParser built over this object. The indexer and Contains consult that
 * parser when the dictionary lacks a name. A static metadata table, shared by every instance,
 * reaches the codec through AttrsInfo.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	[Serializable]
	internal sealed class DescriptionData : Description, IDataSupport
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
		public DescriptionData ()
		{
			lazyParser = new CodecLazyParser (this);
		}

		// construct initial object from atomic attributes
		public DescriptionData (string text)
			: this ()
		{
			// Stores the text directly in the dictionary, so Text and the indexer find it without
			// involving the parser.
			properties [AttrText] = text;
		}

		// static attributes
		static DescriptionData ()
		{
			attrsInfo = new Hashtable ();
			attrsInfo [AttrText] = new AttributeInfo (typeof(string), AttrText, "text", false, false, true, false);
		}

			// Codding fields for simple attributes
		public const string AttrText = "Text";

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
				// On a miss, the parser is asked for that one attribute and the dictionary is read
				// again; HybridDictionary yields null if the key is still absent.
				if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
				return properties [name];
			}
			// Only Text is accepted. Any other name falls through the switch and is ignored, and a
			// non-string value throws InvalidCastException.
			set
			{	switch (name)
				{	case AttrText:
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
	} // class DescriptionData
} // namespace WebMedia.BasicChat
