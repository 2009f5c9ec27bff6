/*
 * Holds an ErrorId and a Text value as entries of a per-instance dictionary keyed by property
 * name, not as fields, with a static table giving each key its type and wire name. The typed
 * getters read only the dictionary and fall back to NullValues defaults. The name indexer and
 * Contains also ask a CodecLazyParser, built with the instance, about attributes it has not yet
 * placed in the dictionary.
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
    sealed class DescriptionData : Description, IDataSupport
    {
        /// <summary>
        /// Filled once by the static constructor and shared by all instances; being static, it is
        /// not part of a serialized instance.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        public CodecLazyParser LazyParser { get { return lazyParser; } }
        public string GetEnumDescription(Type enumType, int val)
        {
            return FlexChatEnumDescription.GetDescription(enumType, val);
        }
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        private readonly IDictionary properties = new HybridDictionary();

        public DescriptionData()
        {
            // Every other instance constructor chains here through this(), so the parser exists
            // before any value is stored or read.
            lazyParser = new CodecLazyParser(this);
        }

        public DescriptionData(string errorId, string text)
            : this()
        {
            properties["ErrorId"] = errorId;
            properties["Text"] = text;
        }

        static DescriptionData()
        {
            attrsInfo = new Hashtable();
            // The first name is the dictionary key used by the properties; the second, differently
            // cased, is the wire name.
            attrsInfo["ErrorId"] = new AttributeInfo(typeof(string),"ErrorId","errorId",false,false,true,false);
            attrsInfo["Text"] = new AttributeInfo(typeof(string),"Text","text",false,false,true,false);
        }

        public DescriptionData(string errorId)
            : this()
        {
            properties["ErrorId"] = errorId;
        }

        public override string ErrorId
        {
            get
            {
                if (properties.Contains("ErrorId"))
                {
                	return ((System.String)properties["ErrorId"]);
                }
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["ErrorId"] = value; }
        }

        public override string Text
        {
            get
            {
                if (properties.Contains("Text"))
                {
                	return ((System.String)properties["Text"]);
                }
                // Reached when Text was never stored, as after new DescriptionData("E1"); an
                // explicitly stored null is returned as null, not as the default.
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
                // A missing key goes to the lazy parser; if the parser lacks it or Parse stores
                // nothing, the HybridDictionary lookup below yields null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Matches exact, case-sensitive keys only: "errorId" or any unknown name is
                // ignored without error, and a non-string value throws InvalidCastException at the
                // cast.
                if (String.Compare(name, "ErrorId") == 0)
                {
                    properties[name] = (System.String) value;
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
			// Also true for an attribute the parser holds but has not parsed yet, so Contains can
			// be true before Properties has the value.
			return lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
#pragma warning restore 1591
