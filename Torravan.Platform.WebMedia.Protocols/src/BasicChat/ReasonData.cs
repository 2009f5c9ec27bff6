/*
 * Holds a reason as an integer Code and a string Text in a per-instance HybridDictionary, exposing
 * both through typed properties and a string-keyed indexer. Values come from constructors and
 * setters, or lazily from a CodecLazyParser built over this object. The indexer and Contains
 * consult that parser when a key is missing. A static metadata table shared by all instances
 * registers both attributes and reaches the codec through AttrsInfo.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	[Serializable]
	internal sealed class ReasonData : Reason, IDataSupport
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
		public ReasonData ()
		{
			lazyParser = new CodecLazyParser (this);
		}

		// construct initial object from atomic attributes
		public ReasonData (int code, string text)
			: this ()
		{
			properties [AttrCode] = code;
			properties [AttrText] = text;
		}

		// static attributes
		static ReasonData ()
		{
			attrsInfo = new Hashtable ();
			attrsInfo [AttrCode] = new AttributeInfo (typeof(int), AttrCode, "code", false, false, true, false);
			attrsInfo [AttrText] = new AttributeInfo (typeof(string), AttrText, "text", false, false, true, false);
		}

		/// <summary>
		/// Sets only Code, so Text stays absent until it is set or parsed through the indexer.
		/// </summary>
		public ReasonData (int code)
			: this ()
		{
			properties [AttrCode] = code;
		}

			// Codding fields for simple attributes
		public const string AttrCode = "Code";

		public const string AttrText = "Text";

		// local attribute properties
		public override	int Code
		{
			get
			{	
				if (properties.Contains (AttrCode))
					return (int)properties [AttrCode];
				// Reads only the dictionary: with no stored Code, returns the NullValues default
				// for int.
				return (int)NullValues.GetDefault (typeof(int));
			}
			set
			{	properties[AttrCode] = value;
			}
		}
		public override	string Text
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
				return properties [name];
			}
			// Code is unboxed as int, so a boxed long or a null throws, and Text is cast to
			// string. Any other name is ignored.
			set
			{	switch (name)
				{	case AttrCode:
                        properties[name] = (int)value;
                        break;
					case AttrText:
                        properties[name] = (string)value;
                        break;
				}
			}
		}
		/// <summary>
		/// True when the name is stored or still available from the parser, so it can be true
		/// before the indexer has parsed the value.
		/// </summary>
		public override bool Contains (string name)
		{	return (properties.Contains (name)) || lazyParser.HasAttribute(name);
		}

    // IToStringSupport member
		public override string ToString(bool hide, bool truncate)
		{	return ToStringHelper.ToString (this, hide, truncate);
		}
	} // class ReasonData
} // namespace WebMedia.BasicChat
