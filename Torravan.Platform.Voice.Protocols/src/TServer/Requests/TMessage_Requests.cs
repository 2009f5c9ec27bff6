/*
 * Three sealed request-data classes, one per nested namespace, keep each request attribute in a
 * per-instance HybridDictionary keyed by attribute name. Each class also describes its attributes
 * in a static Hashtable that its static constructor fills once. Typed getters and setters, the
 * string indexer, Contains and the exposed Properties dictionary all work on that one dictionary,
 * so a value set one way is seen every other way. Getters that consult the CodecLazyParser decode
 * a missing codec-backed value on first read and then read it back from the dictionary. The
 * interface members let outside code set the endpoint, protocol description, protocol id and
 * integer reference id.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests
    {
        namespace Iscc
        {
            ///<summary>
            /// This internal class declares properties of REQUEST GetAccessNumber
            ///</summary>
            [Serializable]
            internal sealed class RequestGetAccessNumberData : RequestGetAccessNumber, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
            {
                /// <summary>
                /// Shared by every instance of this class and filled once by the static
                /// constructor. It maps each attribute name to an AttributeInfo or
                /// CodecAttributeInfo holding the CLR type, a name string and a string code.
                /// AttrsInfo hands it out as is.
                /// </summary>
                private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();
                /// <summary>
                /// Holds the values set or decoded for this instance. The getters, Contains and
                /// RetrieveReference test whether a key is present, not whether its value is
                /// non-null, so a stored null still counts as present. Keys compare
                /// case-sensitively, so "connid" is a different key from "ConnID".
                /// </summary>
                private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
                /// <summary>
                /// Created in the parameterless constructor, which every other constructor chains
                /// to through : this(), so it is never null when a getter calls HasAttribute or
                /// Parse.
                /// </summary>
                private readonly CodecLazyParser lazyParser;
                private System.Collections.ArrayList packagers;

                /// <summary>
                /// Returns the same parser the getters use; the field is readonly, so this is one
                /// object for the instance's whole lifetime.
                /// </summary>
                public CodecLazyParser LazyParser 
                {
                    get { return lazyParser; }
                }
                /// <summary>
                /// Delegates to TServerEnumDescription for any enum type; the result does not
                /// depend on which request this is.
                /// </summary>
                public string GetEnumDescription(Type enumType, int val)
                {
                    return TServerEnumDescription.GetDescription(enumType, val);
                }

                /// <summary>
                /// Default constructor
                /// </summary>
                public RequestGetAccessNumberData()
                {
                    // Passing this binds the parser to this instance.
                    lazyParser = new CodecLazyParser(this);
                }
                /// <summary>
                /// Initializes a new instance of the class with specified parameters
                /// </summary>
                public RequestGetAccessNumberData(string thisDN, ConnectionId connID, string location, XRouteType xRouteType, string otherDN, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
                    : this()
                {
                    // Every argument is stored, even a null one. A later getter then returns that
                    // null instead of a NullValues default, and it never asks the lazy parser,
                    // because the key already exists. For example, passing userData as null makes
                    // UserData return null and Contains("UserData") return true.
                    properties["ThisDN"] = thisDN;
                    properties["ConnID"] = connID;
                    properties["Location"] = location;
                    properties["XRouteType"] = xRouteType;
                    properties["OtherDN"] = otherDN;
                    properties["UserData"] = userData;
                    properties["Reasons"] = reasons;
                    properties["Extensions"] = extensions;
                }

                /// <summary>
                /// Runs once per class, before the first instance is created or a static member is
                /// used, so attrsInfo is complete before any constructor or AttrsInfo read. Placing
                /// it after the instance constructors does not change that order.
                /// </summary>
                static RequestGetAccessNumberData()
                {
                    // ReferenceID is described here, but no constructor stores it; it reaches
                    // properties only through its setter, the indexer or UpdateReference.
                    attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
                    attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
                    // Only the ConnectionId and KeyValueCollection entries use CodecAttributeInfo
                    // with a codec type, and these are the four attributes whose typed getters
                    // consult the lazy parser. Getters for the plain AttributeInfo entries read
                    // only properties.
                    attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
                    attrsInfo["Location"] = new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false);
                    attrsInfo["XRouteType"] = new AttributeInfo(typeof(XRouteType), "AttributeXRouteType", "89", false, false, true, false);
                    attrsInfo["OtherDN"] = new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
                    attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
                    attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
                    attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
                }

                /// <summary>
                /// Initializes a new instance of the class with specified parameters
                /// </summary>
                public RequestGetAccessNumberData(string thisDN, ConnectionId connID, string location, XRouteType xRouteType)
                    : this()
                {
                    // This shorter overload leaves OtherDN, UserData, Reasons and Extensions out
                    // of properties. OtherDN then yields the NullValues default, while the three
                    // collections can still be decoded by the lazy parser.
                    properties["ThisDN"] = thisDN;
                    properties["ConnID"] = connID;
                    properties["Location"] = location;
                    properties["XRouteType"] = xRouteType;
                }



                /// <summary>
                /// Gets or sets the <see cref="ReferenceID"/>
                /// </summary>
                public override int ReferenceID
                {
                    get
                    {
                        // This getter reads only properties, whereas the indexer asks the parser
                        // for any name. A missing key yields whatever NullValues gives for Int32,
                        // unboxed here.
                        if (properties.Contains("ReferenceID"))
                            return (System.Int32)properties["ReferenceID"];
                        else
                            return (Int32)NullValues.GetDefault(typeof(System.Int32));
                    }
                    set
                    {
                        // Stores the value as a boxed Int32, which is exactly what the getter and
                        // the indexer's (System.Int32) cast expect.
                        properties["ReferenceID"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="ThisDN"/>
                /// </summary>
                public override string ThisDN
                {
                    get
                    {
                        // A stored null comes back as null; only a missing key falls through to
                        // the NullValues default for String.
                        if (properties.Contains("ThisDN"))
                            return (System.String)properties["ThisDN"];
                        else
                            return (string)NullValues.GetDefault(typeof(System.String));
                    }
                    set
                    {
                        properties["ThisDN"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="ConnID"/>
                /// </summary>
                public override ConnectionId ConnID
                {
                    get
                    {
                        // Parse is requested only when the parser reports an encoded ConnID and
                        // nothing is stored yet, so a value from a constructor or the setter
                        // always takes precedence over the encoded one. Example: on a received
                        // request with ConnID encoded and no ConnID key, the first read calls
                        // Parse. If Parse stored the value, the second read finds the key and
                        // skips Parse.
                        if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                            lazyParser.Parse("ConnID");
                        // The value is read from properties again after Parse. If Parse left no
                        // ConnID key, the NullValues default is returned instead.
                        if (properties.Contains("ConnID"))
                            return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)properties["ConnID"];
                        else
                            return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                    }
                    set
                    {
                        // Replaces any stored value. The parser is not told, but because the key
                        // now exists the getter will not parse over it.
                        properties["ConnID"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="Location"/>
                /// </summary>
                public override string Location
                {
                    get
                    {
                        // Like ThisDN, reads only properties, with no decoding step.
                        if (properties.Contains("Location"))
                            return (System.String)properties["Location"];
                        else
                            return (string)NullValues.GetDefault(typeof(System.String));
                    }
                    set
                    {
                        properties["Location"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="XRouteType"/>
                /// </summary>
                public override XRouteType XRouteType
                {
                    get
                    {
                        // The stored object is unboxed directly and nothing converts it, so a
                        // string placed in properties through Properties would throw
                        // InvalidCastException here.
                        if (properties.Contains("XRouteType"))
                            return (Torravan.Platform.Voice.Protocols.TServer.XRouteType)properties["XRouteType"];
                        else
                            return (XRouteType)NullValues.GetDefault(typeof(XRouteType));
                    }
                    set
                    {
                        // Stores the enum boxed; the indexer setter unboxes to the same type, so
                        // both paths leave a compatible value.
                        properties["XRouteType"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="OtherDN"/>
                /// </summary>
                public override string OtherDN
                {
                    get
                    {
                        // A missing key, as after the four-argument constructor, gives the
                        // NullValues default for String.
                        if (properties.Contains("OtherDN"))
                            return (System.String)properties["OtherDN"];
                        else
                            return (string)NullValues.GetDefault(typeof(System.String));
                    }
                    set
                    {
                        properties["OtherDN"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="UserData"/>
                /// </summary>
                public override KeyValueCollection UserData
                {
                    get
                    {
                        // Same lazy path as ConnID: decode only when the attribute is encoded and
                        // not yet stored, then return whatever properties holds.
                        if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                            lazyParser.Parse("UserData");
                        if (properties.Contains("UserData"))
                            return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];
                        else
                            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                    }
                    set
                    {
                        // Storing the collection keeps a reference to the caller's object in the
                        // dictionary.
                        properties["UserData"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="Reasons"/>
                /// </summary>
                public override KeyValueCollection Reasons
                {
                    get
                    {
                        // Parse runs only on the first read that finds no Reasons key. A Reasons
                        // value set in a constructor, even null, bypasses the parser.
                        if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                            lazyParser.Parse("Reasons");
                        if (properties.Contains("Reasons"))
                            return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
                        else
                            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                    }
                    set
                    {
                        properties["Reasons"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="Extensions"/>
                /// </summary>
                public override KeyValueCollection Extensions
                {
                    get
                    {
                        // Extensions follows the same order as the other collection getters: parse
                        // if needed, then read, then fall back to the NullValues default.
                        if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                            lazyParser.Parse("Extensions");
                        if (properties.Contains("Extensions"))
                            return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
                        else
                            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                    }
                    set
                    {
                        properties["Extensions"] = value;
                    }
                }

                /// <summary>
                /// Returns the live dictionary, not a copy. Writes made through it skip the
                /// indexer's casts and are seen at once by every getter and by Contains.
                /// </summary>
                public IDictionary Properties
                {
                    get
                    {
                        return properties;
                    }
                }

                /// <summary>
                /// Returns the static table, so every instance of this class sees the same object
                /// and any change made through it.
                /// </summary>
                public IDictionary AttrsInfo
                {
                    get
                    {
                        return attrsInfo;
                    }
                }
                
                /// <summary>
                /// Explicit interface implementation. Reads go through the inherited Endpoint
                /// property, while writes set the inherited end_point field directly.
                /// </summary>
                Endpoint IEndpointSupport.Endpoint
                {
                    get { return Endpoint; }
                    set { end_point = value; }
                }

                /// <summary>
                /// Stores the description in the inherited protocolDescr field as given, with no
                /// checks.
                /// </summary>
                public void SetProtocolDescription(ProtocolDescription pd)
                {
                    this.protocolDescr = pd;
                }

                /// <summary>
                /// Writes the inherited protId field unchanged.
                /// </summary>
                public void SetProtocolId(int prot_id)
                {
                    this.protId = prot_id;
                }
                
                public IList CustomPackagers 
                {
                   get { return packagers; } 
                }
                /// <summary>
                /// Returns the boxed ReferenceID only when the key exists, so null means no
                /// reference was set, as distinct from a stored reference of 0.
                /// </summary>
                public object RetrieveReference()
                {
                    if (properties.Contains("ReferenceID"))
                        return ReferenceID;
                    else
                        return null;
                }
                public void UpdateReference(object reference)
                {
                    // A null reference is ignored and any existing ReferenceID is kept. A non-null
                    // value must be a boxed Int32, or the unboxing cast throws
                    // InvalidCastException. Example: UpdateReference(7) stores 7, and
                    // RetrieveReference then returns 7.
                    if (reference == null)
                        return;
                    ReferenceID = (System.Int32)reference;
                }
                /// <summary>
                /// Gets or sets the named value
                /// </summary>
                public override object this[string name]
                {
                    // A stored value is returned directly. Otherwise, if the parser reports the
                    // name, Parse is asked to decode it and the dictionary is read again. A name
                    // that is neither stored nor encoded gives null, because HybridDictionary
                    // returns null for a missing key; a null name throws ArgumentNullException
                    // from Contains.
                    get
                    {
                        if (properties.Contains(name))
                            return properties[name];
                        else if (lazyParser.HasAttribute(name))
                            lazyParser.Parse(name);
                        return properties[name];
                    }
                    set
                    {
                        // Only the listed names are stored; any other name, including null,
                        // matches nothing and is silently ignored. string.Compare is
                        // case-sensitive, so "thisdn" is dropped. The casts enforce types: a boxed
                        // long for ReferenceID throws InvalidCastException, null for ReferenceID
                        // or XRouteType throws NullReferenceException, and null for a string or
                        // collection is stored.
                        if (string.Compare(name, "ReferenceID") == 0)
                            properties[name] = (System.Int32)value;
                        else if (string.Compare(name, "ThisDN") == 0)
                            properties[name] = (System.String)value;
                        else if (string.Compare(name, "ConnID") == 0)
                            properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
                        else if (string.Compare(name, "Location") == 0)
                            properties[name] = (System.String)value;
                        else if (string.Compare(name, "XRouteType") == 0)
                            properties[name] = (Torravan.Platform.Voice.Protocols.TServer.XRouteType)value;
                        else if (string.Compare(name, "OtherDN") == 0)
                            properties[name] = (System.String)value;
                        else if (string.Compare(name, "UserData") == 0)
                            properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                        else if (string.Compare(name, "Reasons") == 0)
                            properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                        else if (string.Compare(name, "Extensions") == 0)
                            properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    }
                }

                /// <summary>
                /// Returns a value indicating whether the context contains the specified item
                /// </summary>
                /// <param name="name">The specified attribute name</param>
                /// <returns>A value indicating whether the context contains specified items</returns>
                public override bool Contains(string name)
                {
                    // Returns true for a stored key, even one holding null, or for an attribute
                    // the parser reports. It never calls Parse, so it does not trigger decoding.
                    return properties.Contains(name) || lazyParser.HasAttribute(name);
                }

                /// <summary>
                /// Returns string that represents this instance
                /// </summary>
                /// <returns>Message serialized into string</returns>
                public override string ToString(bool hide, bool truncate)
                {
                    // Hands this object to ToStringHelper and passes hide and truncate through
                    // unchanged.
                    return ToStringHelper.ToString(this, hide, truncate);
                }

            }

        } // End of Iscc namespace
        namespace Party
        {
            ///<summary>
            /// This internal class declares properties of REQUEST SingleStepConference
            ///</summary>
            [Serializable]
            internal sealed class RequestSingleStepConferenceData : RequestSingleStepConference, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
            {
                /// <summary>
                /// A separate static table from the other classes, filled by this class's own
                /// static constructor, with ReferenceID and seven request attributes.
                /// </summary>
                private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();
                /// <summary>
                /// Per-instance store; HybridDictionary uses a small list while few keys are
                /// present and switches to a hash table as it grows.
                /// </summary>
                private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
                private readonly CodecLazyParser lazyParser;
                private System.Collections.ArrayList packagers;

                public CodecLazyParser LazyParser 
                {
                    get { return lazyParser; }
                }
                public string GetEnumDescription(Type enumType, int val)
                {
                    return TServerEnumDescription.GetDescription(enumType, val);
                }

                /// <summary>
                /// Default constructor
                /// </summary>
                public RequestSingleStepConferenceData()
                {
                    // An instance built with this constructor starts with an empty dictionary.
                    // Each value then comes from a setter, the indexer or the lazy parser.
                    lazyParser = new CodecLazyParser(this);
                }
                /// <summary>
                /// Initializes a new instance of the class with specified parameters
                /// </summary>
                public RequestSingleStepConferenceData(string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
                    : this()
                {
                    // Stores seven values; this request has no XRouteType attribute. As in the
                    // other classes, explicit nulls count as present keys and block lazy decoding
                    // of those attributes.
                    properties["ThisDN"] = thisDN;
                    properties["ConnID"] = connID;
                    properties["OtherDN"] = otherDN;
                    properties["Location"] = location;
                    properties["UserData"] = userData;
                    properties["Reasons"] = reasons;
                    properties["Extensions"] = extensions;
                }

                /// <summary>
                /// Hashtable does not keep insertion order, so code that enumerates AttrsInfo
                /// cannot rely on the order of this listing.
                /// </summary>
                static RequestSingleStepConferenceData()
                {
                    attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
                    attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
                    // ConnID, UserData, Reasons and Extensions are again the codec-backed entries,
                    // matching the getters below that call the parser.
                    attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
                    attrsInfo["OtherDN"] = new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
                    attrsInfo["Location"] = new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false);
                    attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
                    attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
                    attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
                }

                /// <summary>
                /// Initializes a new instance of the class with specified parameters
                /// </summary>
                public RequestSingleStepConferenceData(string thisDN, ConnectionId connID, string otherDN)
                    : this()
                {
                    // Only ThisDN, ConnID and OtherDN are stored. Location then returns the
                    // NullValues default, while UserData, Reasons and Extensions can still come
                    // from the lazy parser.
                    properties["ThisDN"] = thisDN;
                    properties["ConnID"] = connID;
                    properties["OtherDN"] = otherDN;
                }



                /// <summary>
                /// Gets or sets the <see cref="ReferenceID"/>
                /// </summary>
                public override int ReferenceID
                {
                    get
                    {
                        // Reads only properties; a ReferenceID key appears only after the setter,
                        // the indexer or UpdateReference has run.
                        if (properties.Contains("ReferenceID"))
                            return (System.Int32)properties["ReferenceID"];
                        else
                            return (Int32)NullValues.GetDefault(typeof(System.Int32));
                    }
                    set
                    {
                        properties["ReferenceID"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="ThisDN"/>
                /// </summary>
                public override string ThisDN
                {
                    get
                    {
                        if (properties.Contains("ThisDN"))
                            return (System.String)properties["ThisDN"];
                        else
                            return (string)NullValues.GetDefault(typeof(System.String));
                    }
                    set
                    {
                        properties["ThisDN"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="ConnID"/>
                /// </summary>
                public override ConnectionId ConnID
                {
                    get
                    {
                        // The two checks together mean Parse is called at most while the key is
                        // missing; a stored value, including one set by the three-argument
                        // constructor, is returned without decoding.
                        if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                            lazyParser.Parse("ConnID");
                        if (properties.Contains("ConnID"))
                            return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)properties["ConnID"];
                        else
                            return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                    }
                    set
                    {
                        properties["ConnID"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="OtherDN"/>
                /// </summary>
                public override string OtherDN
                {
                    get
                    {
                        // Reads only properties, so OtherDN is never decoded by this getter.
                        if (properties.Contains("OtherDN"))
                            return (System.String)properties["OtherDN"];
                        else
                            return (string)NullValues.GetDefault(typeof(System.String));
                    }
                    set
                    {
                        properties["OtherDN"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="Location"/>
                /// </summary>
                public override string Location
                {
                    get
                    {
                        // Location is not set by the three-argument constructor, so on such an
                        // instance this returns the NullValues default unless a setter stored a
                        // value.
                        if (properties.Contains("Location"))
                            return (System.String)properties["Location"];
                        else
                            return (string)NullValues.GetDefault(typeof(System.String));
                    }
                    set
                    {
                        properties["Location"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="UserData"/>
                /// </summary>
                public override KeyValueCollection UserData
                {
                    get
                    {
                        // If the parser does not report UserData and no key is stored, the first
                        // test fails and the NullValues default is returned without parsing.
                        if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                            lazyParser.Parse("UserData");
                        if (properties.Contains("UserData"))
                            return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];
                        else
                            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                    }
                    set
                    {
                        properties["UserData"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="Reasons"/>
                /// </summary>
                public override KeyValueCollection Reasons
                {
                    get
                    {
                        // Reading Reasons may change properties as a side effect, because Parse
                        // runs before the value is looked up.
                        if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                            lazyParser.Parse("Reasons");
                        if (properties.Contains("Reasons"))
                            return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
                        else
                            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                    }
                    set
                    {
                        properties["Reasons"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="Extensions"/>
                /// </summary>
                public override KeyValueCollection Extensions
                {
                    get
                    {
                        // Same order as the other codec getters; an Extensions value set through
                        // the setter or indexer is never replaced by decoding.
                        if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                            lazyParser.Parse("Extensions");
                        if (properties.Contains("Extensions"))
                            return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
                        else
                            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                    }
                    set
                    {
                        properties["Extensions"] = value;
                    }
                }

                /// <summary>
                /// The dictionary handed out here is the one the getters read, so removing a key
                /// through it makes that attribute eligible for lazy parsing again.
                /// </summary>
                public IDictionary Properties
                {
                    get
                    {
                        return properties;
                    }
                }

                /// <summary>
                /// Static, shared table; not specific to this instance.
                /// </summary>
                public IDictionary AttrsInfo
                {
                    get
                    {
                        return attrsInfo;
                    }
                }
                
                /// <summary>
                /// Getter and setter reach different inherited members: the Endpoint property for
                /// reads and the end_point field for writes.
                /// </summary>
                Endpoint IEndpointSupport.Endpoint
                {
                    get { return Endpoint; }
                    set { end_point = value; }
                }

                /// <summary>
                /// Assigns the inherited protocolDescr field.
                /// </summary>
                public void SetProtocolDescription(ProtocolDescription pd)
                {
                    this.protocolDescr = pd;
                }

                /// <summary>
                /// Assigns the inherited protId field.
                /// </summary>
                public void SetProtocolId(int prot_id)
                {
                    this.protId = prot_id;
                }
                
                public IList CustomPackagers 
                {
                   get { return packagers; } 
                }
                /// <summary>
                /// Pairs with UpdateReference. It returns null when no ReferenceID key exists,
                /// otherwise the int boxed again by this method.
                /// </summary>
                public object RetrieveReference()
                {
                    if (properties.Contains("ReferenceID"))
                        return ReferenceID;
                    else
                        return null;
                }
                public void UpdateReference(object reference)
                {
                    // Returning early on null keeps a previously stored ReferenceID unchanged.
                    if (reference == null)
                        return;
                    ReferenceID = (System.Int32)reference;
                }
                /// <summary>
                /// Gets or sets the named value
                /// </summary>
                public override object this[string name]
                {
                    // Example: on an instance built with the three-argument constructor,
                    // this["OtherDN"] returns the stored string at once. this["Reasons"] calls
                    // Parse only if the parser reports Reasons; otherwise it returns null.
                    get
                    {
                        if (properties.Contains(name))
                            return properties[name];
                        else if (lazyParser.HasAttribute(name))
                            lazyParser.Parse(name);
                        return properties[name];
                    }
                    set
                    {
                        // The accepted names are exactly the keys of attrsInfo, so any attribute
                        // described for this request can be set here. A name outside that set,
                        // such as "XRouteType", is ignored.
                        if (string.Compare(name, "ReferenceID") == 0)
                            properties[name] = (System.Int32)value;
                        else if (string.Compare(name, "ThisDN") == 0)
                            properties[name] = (System.String)value;
                        else if (string.Compare(name, "ConnID") == 0)
                            properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
                        else if (string.Compare(name, "OtherDN") == 0)
                            properties[name] = (System.String)value;
                        else if (string.Compare(name, "Location") == 0)
                            properties[name] = (System.String)value;
                        else if (string.Compare(name, "UserData") == 0)
                            properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                        else if (string.Compare(name, "Reasons") == 0)
                            properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                        else if (string.Compare(name, "Extensions") == 0)
                            properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    }
                }

                /// <summary>
                /// Returns a value indicating whether the context contains the specified item
                /// </summary>
                /// <param name="name">The specified attribute name</param>
                /// <returns>A value indicating whether the context contains specified items</returns>
                public override bool Contains(string name)
                {
                    // Does not distinguish a decoded value from one still only reported by the
                    // parser; both count as contained.
                    return properties.Contains(name) || lazyParser.HasAttribute(name);
                }

                /// <summary>
                /// Returns string that represents this instance
                /// </summary>
                /// <returns>Message serialized into string</returns>
                public override string ToString(bool hide, bool truncate)
                {
                    // The bool arguments are passed to ToStringHelper as given.
                    return ToStringHelper.ToString(this, hide, truncate);
                }

            }

        } // End of Party namespace
        namespace Queries
        {
            ///<summary>
            /// This internal class declares properties of REQUEST QuerySwitch
            ///</summary>
            [Serializable]
            internal sealed class RequestQuerySwitchData : RequestQuerySwitch, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
            {
                /// <summary>
                /// Static table for this request with three entries: ReferenceID, SwitchInfoType
                /// and Extensions.
                /// </summary>
                private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();
                /// <summary>
                /// Per-instance values; at most the three described attributes are stored through
                /// the typed members and the indexer, though Properties allows any key.
                /// </summary>
                private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
                private readonly CodecLazyParser lazyParser;
                private System.Collections.ArrayList packagers;

                public CodecLazyParser LazyParser 
                {
                    get { return lazyParser; }
                }
                public string GetEnumDescription(Type enumType, int val)
                {
                    return TServerEnumDescription.GetDescription(enumType, val);
                }

                /// <summary>
                /// Default constructor
                /// </summary>
                public RequestQuerySwitchData()
                {
                    // Binds a new parser to this instance; both other constructors run this first.
                    lazyParser = new CodecLazyParser(this);
                }
                /// <summary>
                /// Initializes a new instance of the class with specified parameters
                /// </summary>
                public RequestQuerySwitchData(SwitchInfoType switchInfoType, KeyValueCollection extensions)
                    : this()
                {
                    // Both arguments are stored. An explicit null for extensions creates the key,
                    // so the Extensions getter returns null and does not consult the parser.
                    properties["SwitchInfoType"] = switchInfoType;
                    properties["Extensions"] = extensions;
                }

                /// <summary>
                /// Fills the three descriptions once, before first use of the class.
                /// </summary>
                static RequestQuerySwitchData()
                {
                    attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
                    attrsInfo["SwitchInfoType"] = new AttributeInfo(typeof(SwitchInfoType), "AttributeSwitchInfoType", "88", false, false, true, false);
                    // Extensions is the only CodecAttributeInfo entry for this request, matching
                    // the only getter here that calls the parser.
                    attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
                }

                /// <summary>
                /// Initializes a new instance of the class with specified parameters
                /// </summary>
                public RequestQuerySwitchData(SwitchInfoType switchInfoType)
                    : this()
                {
                    // Only SwitchInfoType is stored, so Extensions is left to the lazy parser or
                    // the NullValues default.
                    properties["SwitchInfoType"] = switchInfoType;
                }



                /// <summary>
                /// Gets or sets the <see cref="ReferenceID"/>
                /// </summary>
                public override int ReferenceID
                {
                    get
                    {
                        // A missing key gives the NullValues default for Int32; the parser is not
                        // consulted.
                        if (properties.Contains("ReferenceID"))
                            return (System.Int32)properties["ReferenceID"];
                        else
                            return (Int32)NullValues.GetDefault(typeof(System.Int32));
                    }
                    set
                    {
                        properties["ReferenceID"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="SwitchInfoType"/>
                /// </summary>
                public override SwitchInfoType SwitchInfoType
                {
                    get
                    {
                        // Reads only properties. When the key is missing, casting to the enum
                        // needs GetDefault to return a non-null boxed value; a null would throw
                        // NullReferenceException.
                        if (properties.Contains("SwitchInfoType"))
                            return (Torravan.Platform.Voice.Protocols.TServer.SwitchInfoType)properties["SwitchInfoType"];
                        else
                            return (SwitchInfoType)NullValues.GetDefault(typeof(SwitchInfoType));
                    }
                    set
                    {
                        // Stores the enum boxed, matching the unboxing casts in the getter and the
                        // indexer.
                        properties["SwitchInfoType"] = value;
                    }
                }

                /// <summary>
                /// Gets or sets the <see cref="Extensions"/>
                /// </summary>
                public override KeyValueCollection Extensions
                {
                    get
                    {
                        // The only getter in this request that may trigger Parse.
                        if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                            lazyParser.Parse("Extensions");
                        if (properties.Contains("Extensions"))
                            return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
                        else
                            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                    }
                    set
                    {
                        // Overwrites any decoded or constructor-supplied value; later reads return
                        // this value without parsing.
                        properties["Extensions"] = value;
                    }
                }

                public IDictionary Properties
                {
                    get
                    {
                        // The same dictionary the getters use, returned by reference.
                        return properties;
                    }
                }

                public IDictionary AttrsInfo
                {
                    get
                    {
                        // Shared across every instance of this class.
                        return attrsInfo;
                    }
                }
                
                Endpoint IEndpointSupport.Endpoint
                {
                    // Reads through the inherited Endpoint property, and the setter writes the
                    // inherited end_point field.
                    get { return Endpoint; }
                    set { end_point = value; }
                }

                public void SetProtocolDescription(ProtocolDescription pd)
                {
                    // Stores the description in the inherited protocolDescr field.
                    this.protocolDescr = pd;
                }

                public void SetProtocolId(int prot_id)
                {
                    // Stores the id in the inherited protId field.
                    this.protId = prot_id;
                }
                
                public IList CustomPackagers 
                {
                   get { return packagers; } 
                }
                public object RetrieveReference()
                {
                    // Returns null when no ReferenceID has been stored, and otherwise the stored
                    // int.
                    if (properties.Contains("ReferenceID"))
                        return ReferenceID;
                    else
                        return null;
                }
                public void UpdateReference(object reference)
                {
                    // Null leaves the current reference unchanged; any other value must unbox to
                    // Int32.
                    if (reference == null)
                        return;
                    ReferenceID = (System.Int32)reference;
                }
                /// <summary>
                /// Gets or sets the named value
                /// </summary>
                public override object this[string name]
                {
                    get
                    {
                        // A name stored directly returns at once. "Extensions" may be decoded on
                        // demand, and any other unknown name returns null.
                        if (properties.Contains(name))
                            return properties[name];
                        else if (lazyParser.HasAttribute(name))
                            lazyParser.Parse(name);
                        return properties[name];
                    }
                    set
                    {
                        // Three names are accepted; "ThisDN" or any other name is ignored. Null
                        // for ReferenceID or SwitchInfoType throws on unboxing.
                        if (string.Compare(name, "ReferenceID") == 0)
                            properties[name] = (System.Int32)value;
                        else if (string.Compare(name, "SwitchInfoType") == 0)
                            properties[name] = (Torravan.Platform.Voice.Protocols.TServer.SwitchInfoType)value;
                        else if (string.Compare(name, "Extensions") == 0)
                            properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    }
                }

                /// <summary>
                /// Returns a value indicating whether the context contains the specified item
                /// </summary>
                /// <param name="name">The specified attribute name</param>
                /// <returns>A value indicating whether the context contains specified items</returns>
                public override bool Contains(string name)
                {
                    // True when the name is stored or reported by the parser, without decoding
                    // anything.
                    return properties.Contains(name) || lazyParser.HasAttribute(name);
                }

                /// <summary>
                /// Returns string that represents this instance
                /// </summary>
                /// <returns>Message serialized into string</returns>
                public override string ToString(bool hide, bool truncate)
                {
                    // Passes this instance and both flags to ToStringHelper.
                    return ToStringHelper.ToString(this, hide, truncate);
                }

            }

        } // End of Queries namespace

    } // End of Requests namespace
