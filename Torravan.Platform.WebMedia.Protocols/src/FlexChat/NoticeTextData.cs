/*
 * Holds a notice's NoticeType and text in a per-instance dictionary keyed by property name,
 * described by a static table of types and wire names shared by all instances. NoticeType is
 * codec-backed with NoticeTypeEnumCodec and is parsed through the CodecLazyParser the first time
 * it is read while absent; Text is read from the dictionary only. The indexer and Contains also
 * fall back to the parser for absent keys.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    [Serializable]
    sealed class NoticeTextData : NoticeText, IDataSupport
    {
        private static readonly Hashtable attrsInfo;
        public CodecLazyParser LazyParser { get { return lazyParser; } }
        public string GetEnumDescription(Type enumType, int val)
        {
            return FlexChatEnumDescription.GetDescription(enumType, val);
        }
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        private readonly IDictionary properties = new HybridDictionary();

        public NoticeTextData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores both keys, so NoticeType is returned as given without consulting the parser.
        /// </summary>
        public NoticeTextData(NoticeType noticeType, string text)
            : this()
        {
            properties["NoticeType"] = noticeType;
            properties["Text"] = text;
        }

        static NoticeTextData()
        {
            attrsInfo = new Hashtable();
            // The codec recorded for this attribute is NoticeTypeEnumCodec rather than the
            // XmlEnumCodec used for TreatAs, EventType and UserType.
            attrsInfo["NoticeType"] = new CodecAttributeInfo<NoticeTypeEnumCodec>(typeof(NoticeType),"NoticeType","noticeType",false,false,true,false);
            attrsInfo["Text"] = new AttributeInfo(typeof(string),"Text","text",false,false,true,false);
        }

        /// <summary>
        /// Stores only Text; NoticeType is then parsed on first read if the parser holds it,
        /// otherwise it falls back to the NullValues default.
        /// </summary>
        public NoticeTextData(string text)
            : this()
        {
            properties["Text"] = text;
        }

        public override NoticeType NoticeType
        {
            get
            {
                // The Contains test keeps a value already stored, whether set directly or parsed
                // earlier, from being parsed again.
                if (lazyParser.HasAttribute("NoticeType") && !properties.Contains("NoticeType"))
                {
                	lazyParser.Parse("NoticeType");
                }
                if (properties.Contains("NoticeType"))
                {
                	return ((NoticeType)properties["NoticeType"]);
                }
                return ((NoticeType)NullValues.GetDefault(typeof(NoticeType)));
            }
            set { properties["NoticeType"] = value; }
        }

        public override string Text
        {
            get
            {
                if (properties.Contains("Text"))
                {
                	return ((System.String)properties["Text"]);
                }
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["Text"] = value; }
        }

        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        public IList CustomPackagers
        {
            get { return packagers; }
        }

        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // Returns null when the name is neither stored nor stored by Parse, since
                // HybridDictionary yields null for missing keys.
                return properties[name];
            }
            set
            {
                // Only "NoticeType" and "Text" are accepted, matched case-sensitively; other names
                // are ignored, and a value of another type throws InvalidCastException at the
                // cast.
                if (String.Compare(name, "NoticeType") == 0)
                {
                    properties[name] = (NoticeType) value;
                    return;
                }

                if (String.Compare(name, "Text") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
        	if (properties.Contains(name))
        	{
        		return true;
        	}
			// Also true for a NoticeType still pending in the parser.
			return lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
#pragma warning restore 1591
