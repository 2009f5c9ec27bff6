/*
 * Stores the fields of a message-server message key in an ordered hashtable keyed by property
 * name. A static attribute table describes each field to the codec layer. Typed getters read that
 * table and fall back to NullValues defaults when a key is absent. The string indexer, Contains
 * and KeyKVList consult the lazy parser first, so fields not yet decoded are parsed on demand. The
 * parser is created on first use of LazyParser. The parser and the packager list are
 * NonSerialized, so OnSerializing runs ParseAll before the object is written.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer
{
	[Serializable]
	internal sealed class MessageKeyData : MessageKey, IDataSupport, ILazyParsingActionAvailabilitySupport
	{
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;

		[NonSerialized]
		private ArrayList packagers;

		/// <summary>
		/// Keys are the property names, such as "KeyFlags"; the initial capacity of 7 covers the
		/// five names used by this class.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Shared by all instances and filled once by the static constructor.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		protected MessageKeyData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public CodecLazyParser LazyParser
		{
			get
			{
				// Double-checked: the outer test skips the lock once a parser exists, and the
				// inner test stops two threads that both saw null from each creating a parser.
				if (lazyParser == null)
				{
					lock (this)
					{
						if (lazyParser == null)
						{
							lazyParser = new CodecLazyParser(this);
						}
					}
				}
				return lazyParser;
			}
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// The field is read once into a local so that the null check and the ParseAll call use
			// the same instance; with no parser, there is nothing to parse.
			CodecLazyParser codecLazyParser = lazyParser;
			codecLazyParser?.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				// With no parser yet, no lazy actions can be pending, so the result is false.
				if (lazyParser != null)
				{
					return lazyParser.HasActions;
				}
				return false;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}

		public MessageKeyData()
		{
		}

		static MessageKeyData()
		{
			attrsInfo = new Hashtable();
			// Each field gets two entries, one keyed by its attribute id string ("7") and one by
			// its property name ("KeyFlags"); the two differ only in the tenth constructor
			// argument.
			AttributeInfo attributeInfo = new AttributeInfo(typeof(int), "attr_key_flags", "7", false, false, true, false, "KeyFlags", true, false, false);
			attrsInfo["7"] = attributeInfo;
			attributeInfo = new AttributeInfo(typeof(int), "attr_key_flags", "7", false, false, true, false, "KeyFlags", false, false, false);
			attrsInfo["KeyFlags"] = attributeInfo;
			AttributeInfo attributeInfo2 = new AttributeInfo(typeof(int), "attr_key_int", "8", false, false, true, false, "KeyInteger", true, false, false);
			attrsInfo["8"] = attributeInfo2;
			attributeInfo2 = new AttributeInfo(typeof(int), "attr_key_int", "8", false, false, true, false, "KeyInteger", false, false, false);
			attrsInfo["KeyInteger"] = attributeInfo2;
			AttributeInfo attributeInfo3 = new AttributeInfo(typeof(int), "attr_key_long", "9", false, false, true, false, "KeyLong", true, false, false);
			attrsInfo["9"] = attributeInfo3;
			attributeInfo3 = new AttributeInfo(typeof(int), "attr_key_long", "9", false, false, true, false, "KeyLong", false, false, false);
			attrsInfo["KeyLong"] = attributeInfo3;
			AttributeInfo attributeInfo4 = new AttributeInfo(typeof(string), "attr_key_string", "10", false, false, true, false, "KeyString", true, false, false);
			attrsInfo["10"] = attributeInfo4;
			attributeInfo4 = new AttributeInfo(typeof(string), "attr_key_string", "10", false, false, true, false, "KeyString", false, false, false);
			attrsInfo["KeyString"] = attributeInfo4;
			// KeyKVList uses CodecAttributeInfo with KeyValueCodec because its value is a
			// KeyValueCollection and not an int or a string.
			CodecAttributeInfo<KeyValueCodec> codecAttributeInfo = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_key_kv_list", "11", false, false, true, false, "KeyKVList", true, false, false);
			attrsInfo["11"] = codecAttributeInfo;
			codecAttributeInfo = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_key_kv_list", "11", false, false, true, false, "KeyKVList", false, false, false);
			attrsInfo["KeyKVList"] = codecAttributeInfo;
		}

		/// <summary>
		/// Sets four of the five fields; KeyKVList stays absent, so its getter returns the
		/// NullValues default until it is assigned or parsed.
		/// </summary>
		public MessageKeyData(int keyFlags, int keyInteger, int keyLong, string keyString)
			: this()
		{
			properties["KeyFlags"] = keyFlags;
			properties["KeyInteger"] = keyInteger;
			properties["KeyLong"] = keyLong;
			properties["KeyString"] = keyString;
		}

		public override int KeyFlags
		{
			get
			{
				if (properties.Contains("KeyFlags"))
				{
					return (int)properties["KeyFlags"];
				}
				// An absent key gives the NullValues default for int and does not throw; the other
				// typed getters follow the same pattern.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["KeyFlags"] = value;
			}
		}

		public override int KeyInteger
		{
			get
			{
				if (properties.Contains("KeyInteger"))
				{
					return (int)properties["KeyInteger"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["KeyInteger"] = value;
			}
		}

		public override int KeyLong
		{
			get
			{
				if (properties.Contains("KeyLong"))
				{
					return (int)properties["KeyLong"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["KeyLong"] = value;
			}
		}

		public override string KeyString
		{
			get
			{
				if (properties.Contains("KeyString"))
				{
					return (string)properties["KeyString"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["KeyString"] = value;
			}
		}

		public override KeyValueCollection KeyKVList
		{
			get
			{
				// Of the typed getters, only KeyKVList triggers lazy parsing; the int and string
				// getters read properties directly.
				if (lazyParser != null)
				{
					lazyParser.Parse("KeyKVList");
				}
				if (properties.Contains("KeyKVList"))
				{
					return (KeyValueCollection)properties["KeyKVList"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["KeyKVList"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary and not a copy, so writes through it skip the casts done by
		/// the indexer setter.
		/// </summary>
		public IDictionary Properties => properties;

	    public IDictionary AttrsInfo => attrsInfo;

	    public IList CustomPackagers
		{
			get
			{
				// Created on first access; since the field is not serialized, a deserialized
				// instance starts with a new empty list.
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		public override object this[string name]
		{
			get
			{
				// Parses the named field first, so a value still held by the parser reaches
				// properties before the lookup.
				if (lazyParser != null)
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// string.Compare here is case-sensitive, so "keyflags" matches no branch and the
				// assignment is ignored; a value of the wrong type throws at the cast and nothing
				// is stored.
				if (string.Compare(name, "KeyFlags") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "KeyInteger") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "KeyLong") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "KeyString") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "KeyKVList") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// A name missing from properties still counts as present if the lazy parser reports
			// it. Contains can therefore be true before the indexer has parsed that field.
			if (!properties.Contains(name))
			{
				if (lazyParser != null)
				{
					return lazyParser.HasAttribute(name);
				}
				return false;
			}
			return true;
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper, which gets this instance and both flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
