/*
 * Holds the fields of one search result in a per-instance dictionary keyed by property name,
 * backed by a static table that maps each name to its CLR type, wire attribute name and, for some
 * fields, a codec. Reads of MediaType, Done and UserData first ask the lazy parser to decode the
 * raw attribute when it is present and nothing is stored yet. Those getters then read the
 * dictionary. String fields are read straight from the dictionary. A missing key falls back to the
 * NullValues default for the type. The name indexer, Contains and ToString let generic message
 * code reach the same dictionary and the parser's pending attributes.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.Callback
{

    #region SearchResultData Class

    /// <summary>
    /// Class holding the fields of a single search result.
    /// </summary>
    [Serializable]
    internal sealed class SearchResultData : SearchResult, IDataSupport
    {

        #region Static Fields

        /// <summary>
        /// Table containing attributes metadata.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        #endregion Static Fields

        #region Fields

        /// <summary>
        /// The parser that reads attribute values on demand.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        #endregion Fields

        #region Properties

        ///<summary>
        /// Gets the object instance of the ILazyParser interface.
        ///</summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
        #endregion Properties

        public string GetEnumDescription(Type enumType, int val)
        {
            // Maps an enum value of the given type to its text through CallbackEnumDescription. No
            // state of this instance is involved.
            return CallbackEnumDescription.GetDescription(enumType, val);
        }

        #region IDataSupport Members

        /// <summary>
        /// A collection object that implements the IDictionary interface.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        /// <summary>
        /// The list of custom packagers.
        /// </summary>
        private ArrayList packagers;

        /// <summary>
        /// Standard Constructor.
        /// </summary>
        public SearchResultData()
        {
            // The parser is given this instance so it can reach the dictionaries here. The field
            // constructor chains to this one, so lazyParser is set before any getter can run.
            lazyParser = new CodecLazyParser(this);
        }
            
        /// <summary>
        /// Every argument is stored, even a null string or a null UserData. Contains then reports
        /// all eight keys, and the getters return the stored values instead of the NullValues
        /// defaults.
        /// </summary>
        public SearchResultData(string requestId, string contact, MediaType mediaType, bool done, string startTime, string endTime, string status, KeyValueCollection userData):this()
        {
            properties["RequestId"] = requestId;
            properties["Contact"] = contact;
            properties["MediaType"] = mediaType;
            properties["Done"] = done;
            properties["StartTime"] = startTime;
            properties["EndTime"] = endTime;
            properties["Status"] = status;
            properties["UserData"] = userData;
        }

        static SearchResultData()
        {
            // Built once per type and shared by all instances. Keys are the C# property names,
            // while the wire names can differ, e.g. "reqid" for RequestId and "kvlist" for
            // UserData.
            attrsInfo = new Hashtable();
            attrsInfo["RequestId"] = new AttributeInfo(typeof(string), "RequestId", "reqid", false, false, true, false);
            attrsInfo["Contact"] = new AttributeInfo(typeof(string), "Contact", "contact", false, false, true, false);
            // The codec-backed entries (MediaType, Done, UserData) are the same three whose
            // getters consult the lazy parser.
            attrsInfo["MediaType"] = new CodecAttributeInfo<MediaTypeEnumCodec>(typeof(MediaType), "MediaType", "media", false, false, true, false);
            attrsInfo["Done"] = new CodecAttributeInfo<BooleanCodec>(typeof(bool), "Done", "isdone", false, false, true, false);
            attrsInfo["StartTime"] = new AttributeInfo(typeof(string), "StartTime", "starttime", false, false, true, false);
            attrsInfo["EndTime"] = new AttributeInfo(typeof(string), "EndTime", "endtime", false, false, true, false);
            attrsInfo["Status"] = new AttributeInfo(typeof(string), "Status", "status", false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection), "UserData", "kvlist", false, false, true, false);
        }



        #region Properties

        public override string RequestId
        {
            // String getters look only at the dictionary and never parse. A raw "reqid" attribute
            // not yet decoded reads as the default here, while this["RequestId"] would parse it
            // first.
            get
            {                if (properties.Contains("RequestId"))
                    return (string)properties["RequestId"];
                // Reached when the key was never set or parsed.
                return (string)NullValues.GetDefault(typeof(string));
            }
            set { properties["RequestId"] = value; }
        }

        public override string Contact
        {
            get
            {                if (properties.Contains("Contact"))
                    return (string)properties["Contact"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set { properties["Contact"] = value; }
        }

        public override MediaType MediaType
        {
            // Parse runs only when the raw attribute exists and no value is stored yet. A value
            // assigned through the setter therefore wins over the wire value, and the attribute is
            // decoded at most once while its key stays stored.
            get
            {                if (lazyParser.HasAttribute("MediaType") && !properties.Contains("MediaType"))
                {
                    lazyParser.Parse("MediaType");
                }

                if (properties.Contains("MediaType"))
                    return (MediaType)properties["MediaType"];
                // Neither stored nor available from the parser, so the MediaType default is
                // returned.
                return (MediaType)NullValues.GetDefault(typeof(MediaType));
            }
            set { properties["MediaType"] = value; }
        }

        public override bool Done
        {
            // Same lazy pattern as MediaType. A missing key yields the NullValues default for
            // bool, not an exception from unboxing.
            get
            {                if (lazyParser.HasAttribute("Done") && !properties.Contains("Done"))
                {
                    lazyParser.Parse("Done");
                }

                if (properties.Contains("Done"))
                    return (bool)properties["Done"];
                return (bool)NullValues.GetDefault(typeof(bool));
            }
            set { properties["Done"] = value; }
        }

        public override string StartTime
        {
            get
            {                if (properties.Contains("StartTime"))
                    return (string)properties["StartTime"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set { properties["StartTime"] = value; }
        }

        public override string EndTime
        {
            get
            {                if (properties.Contains("EndTime"))
                    return (string)properties["EndTime"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set { properties["EndTime"] = value; }
        }

        public override string Status
        {
            get
            {                if (properties.Contains("Status"))
                    return (string)properties["Status"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set { properties["Status"] = value; }
        }

        public override KeyValueCollection UserData
        {
            // Same lazy pattern. The decoded collection is stored, so later reads return the same
            // instance until the setter replaces it.
            get
            {                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                {
                    lazyParser.Parse("UserData");
                }

                if (properties.Contains("UserData"))
                    return (KeyValueCollection)properties["UserData"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set { properties["UserData"] = value; }
        }

        /// <summary>
        /// Gets a collection of properties.
        /// </summary>
        /// <returns>Returns a collection object that implements the IDictionary interface.</returns>
        public IDictionary Properties
        {
            // Returns the live dictionary, not a copy. Writes through it skip the casts done by
            // the typed setters and the indexer.
            get { return properties; }
        }

        /// <summary>
        /// Gets a collection of properties metadata.
        /// </summary>
        /// <returns>Returns a collection object that implements the IDictionary interface.</returns>
        public IDictionary AttrsInfo
        {
            // Returns the shared static table, so a change made through it affects every instance.
            get { return attrsInfo; }
        }
      
        /// <summary>
        /// Gets a collection of custom packages.
        /// </summary>
        /// <returns>Returns an array containing the packages.</returns>
        public IList CustomPackagers
        {
            get { return packagers; }
        }
        #endregion Properties

        /// <summary>
        /// Gt or sets a field value by its name regardless of it type.
        /// </summary>
        /// <param name="name">The name of the field whose value to get or to set.</param>
        /// <returns>The value of the field in the object type.</returns>
        public override object this[string name]
        {
            get
            {
                // A stored value is returned without touching the parser, even if a raw attribute
                // of that name also exists.
                if (properties.Contains(name)) return properties[name];
                                
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // HybridDictionary returns null for a missing key. An unknown name, or one the
                // parser did not fill, therefore yields null instead of throwing.
                return properties[name];
            }

            set
            {
                // String.Compare is case-sensitive here, so "requestid" matches no branch. A name
                // that matches no branch is ignored without storing anything or raising an error.
                if (String.Compare(name, "RequestId") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Contact") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "MediaType") == 0)
                {
                    // The cast checks the value's type at assignment. Passing an int here throws
                    // InvalidCastException instead of storing a value the MediaType getter could
                    // not cast back.
                    properties[name] = (MediaType)value;
                    return;
                }
                if (String.Compare(name, "Done") == 0)
                {
                    // Unboxing checks type and nullness: this["Done"] = "true" throws
                    // InvalidCastException, and this["Done"] = null throws NullReferenceException.
                    properties[name] = (bool)value;
                    return;
                }
                if (String.Compare(name, "StartTime") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "EndTime") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Status") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "UserData") == 0)
                {
                    // A null value passes this cast and is stored. The UserData getter then
                    // returns null instead of parsing the raw attribute, because the key is now
                    // present.
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified name contains attribute key.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains attribute key; otherwise, <c>false</c>.
        /// </returns>
        public override bool Contains(string name)
        {
            // True for a stored value or for a raw attribute the parser still holds. A field can
            // therefore report present before any getter has decoded it.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated to ToStringHelper with the hide and truncate flags passed
            // through unchanged. The parameterless ToString in the base passes true for both.
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion
    }
    #endregion
}
