/*
 * Holds a message's type string, TreatAs value and text in a per-instance dictionary keyed by
 * property name, with a shared static table giving each key its type and wire name. TreatAs is the
 * one codec-backed attribute, decoded through the CodecLazyParser on first read if not stored;
 * MessageType and Text are read from the dictionary only. The name indexer and Contains consult
 * the parser for any absent key.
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
    sealed class MessageTextData : MessageText, IDataSupport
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

        public MessageTextData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all three keys; a null messageType or text is kept as a present null entry.
        /// </summary>
        public MessageTextData(string messageType, TreatAs treatAs, string text)
            : this()
        {
            properties["MessageType"] = messageType;
            properties["TreatAs"] = treatAs;
            properties["Text"] = text;
        }

        static MessageTextData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["MessageType"] = new AttributeInfo(typeof(string),"MessageType","msgType",false,false,true,false);
            // The only codec entry here, matching the only getter in this class that calls the
            // lazy parser.
            attrsInfo["TreatAs"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(TreatAs),"TreatAs","treatAs",false,false,true,false);
            attrsInfo["Text"] = new AttributeInfo(typeof(string),"Text","text",false,false,true,false);
        }

        /// <summary>
        /// Stores only Text; MessageType then returns the NullValues default for string, and
        /// TreatAs is parsed or defaulted on read.
        /// </summary>
        public MessageTextData(string text)
            : this()
        {
            properties["Text"] = text;
        }

        public override string MessageType
        {
            get
            {
                if (properties.Contains("MessageType"))
                {
                	return ((System.String)properties["MessageType"]);
                }
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["MessageType"] = value; }
        }

        public override TreatAs TreatAs
        {
            get
            {
                // Skipped when the key is already stored, so a TreatAs set through the setter or a
                // constructor is not replaced by parsing.
                if (lazyParser.HasAttribute("TreatAs") && !properties.Contains("TreatAs"))
                {
                	lazyParser.Parse("TreatAs");
                }
                if (properties.Contains("TreatAs"))
                {
                	return ((TreatAs)properties["TreatAs"]);
                }
                // Reached when neither the dictionary nor the parser provides TreatAs, as after
                // new MessageTextData("hi") with nothing pending.
                return ((TreatAs)NullValues.GetDefault(typeof(TreatAs)));
            }
            set { properties["TreatAs"] = value; }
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
                // Parses a pending attribute on demand; a name the parser does not know, or one
                // Parse does not store, returns null from the HybridDictionary lookup.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Exact, case-sensitive keys only: the wire name "msgType" or an unknown name is
                // dropped silently, and a value of the wrong type throws InvalidCastException at
                // the cast.
                if (String.Compare(name, "MessageType") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "TreatAs") == 0)
                {
                    properties[name] = (TreatAs) value;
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
			// Pending attributes count as present before they are parsed.
			return lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
#pragma warning restore 1591
