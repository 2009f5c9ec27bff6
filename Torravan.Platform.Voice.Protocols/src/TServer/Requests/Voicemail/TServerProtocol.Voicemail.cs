/*
 * Holds the fields of two voicemail mailbox requests, login and logout, each in its own name-keyed
 * dictionary that typed properties and a string indexer read and write. Each class builds a static
 * attribute table once. It maps field names to type, attribute name, numeric tag and flags and is
 * exposed through AttrsInfo. Only Reasons and Extensions are filled on demand: their getters ask
 * the lazy parser to parse the attribute when it is known but not yet stored. The login request
 * also carries UserID and Password, which, like ThisDN and ReferenceID, are read only from the
 * dictionary.
 */
using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Voicemail {
    /// <summary>
    /// Login request data; its six fields share one dictionary, so setting a field through the
    /// indexer or the typed property has the same effect.
    /// </summary>
    [Serializable]
    sealed class RequestLoginMailBoxData : RequestLoginMailBox, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
        /// <summary>
        /// Shared by all login instances and filled by the static constructor before first use of
        /// the class.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Assigned in the parameterless constructor, which both other constructors reach through
        /// this().
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val) {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// A key counts as present once assigned, even to null; Contains, not the value, decides
        /// between the stored value and the default.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestLoginMailBoxData() {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all five arguments, nulls included, so each name then reports as present;
        /// ReferenceID remains absent.
        /// </summary>
        public RequestLoginMailBoxData(string thisDN, string userID, string password, KeyValueCollection reasons, KeyValueCollection extensions)
            : this() {
            properties["ThisDN"] = thisDN;
            properties["UserID"] = userID;
            properties["Password"] = password;
            properties["Reasons"] = reasons;
            properties["Extensions"] = extensions;
        }
        /// <summary>
        /// Registers six attributes; the numeric strings and flags pass unchanged into each entry.
        /// </summary>
        static RequestLoginMailBoxData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["UserID"] = new AttributeInfo(typeof(System.String), "AttributeUserID", "35", false, false, true, false);
            // Unlike the other entries, Password sets its first and last flags to true.
            attrsInfo["Password"] = new AttributeInfo(typeof(System.String), "AttributePassword", "36", true, false, true, true);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);

        }
        /// <summary>
        /// Only ThisDN is stored; UserID, Password, Reasons and Extensions start absent, so
        /// Contains reports false for them unless the lazy parser knows them.
        /// </summary>
        public RequestLoginMailBoxData(string thisDN)
            : this() {
            properties["ThisDN"] = thisDN;
        }
        public override int ReferenceID {
            get {
                // An absent ReferenceID yields NullValues' Int32 default; an absent one is not
                // looked up in the lazy parser.
                return properties.Contains("ReferenceID") ? (System.Int32)properties["ReferenceID"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
            } set {
                properties["ReferenceID"] = value;
            }
        }
        public override string ThisDN {
            get {
                return properties.Contains("ThisDN") ? (System.String)properties["ThisDN"] : (System.String)NullValues.GetDefault(typeof(System.String));
            } set {
                properties["ThisDN"] = value;
            }
        }
        public override string UserID {
            get {
                // Reads only the dictionary, so a UserID the lazy parser knows but has not parsed
                // returns the default here, while the indexer would parse it.
                return properties.Contains("UserID") ? (System.String)properties["UserID"] : (System.String)NullValues.GetDefault(typeof(System.String));
            } set {
                properties["UserID"] = value;
            }
        }
        public override string Password {
            get {
                // Same rule as UserID: no lazy parse, and an absent value gives NullValues' string
                // default.
                return properties.Contains("Password") ? (System.String)properties["Password"] : (System.String)NullValues.GetDefault(typeof(System.String));
            } set {
                properties["Password"] = value;
            }
        }
        public override KeyValueCollection Reasons {
            get {
                // Parses once on first read; later reads find the stored value and skip the
                // parser.
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                    lazyParser.Parse("Reasons");
                return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } set {
                properties["Reasons"] = value;
            }
        }
        public override KeyValueCollection Extensions {
            get {
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                    lazyParser.Parse("Extensions");
                return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } set {
                properties["Extensions"] = value;
            }
        }
        /// <summary>
        /// Returns the live dictionary, so writes through it take effect at once and skip the type
        /// casts the indexer applies.
        /// </summary>
        public System.Collections.IDictionary Properties { get { return properties; } }
        public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }
        /// <summary>
        /// Implemented explicitly, so the setter can be reached only through an IEndpointSupport
        /// reference; the setter assigns end_point while the getter reads base.Endpoint.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint { set { end_point = value; } get { return base.Endpoint; } }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }
        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }
        public IList CustomPackagers { get { return packagers; } }

        /// <summary>
        /// Null signals no stored ReferenceID; otherwise returns the stored value boxed as Int32.
        /// </summary>
        public object RetrieveReference() {
            if (!properties.Contains("ReferenceID"))
                return null;

            return ReferenceID;
        }

        /// <summary>
        /// Ignores null so an existing reference survives; anything other than a boxed Int32 throws
        /// on the unbox.
        /// </summary>
        public void UpdateReference(object reference) {
            if (reference == null)
                return;

            ReferenceID = (Int32)reference;

        }
        /// <summary>
        /// Checks the stored value first, then parses the name if the lazy parser knows it. A name
        /// that is still missing returns null from HybridDictionary rather than throwing.
        /// </summary>
        public override object this[string name] {
            get {
                if (properties.Contains(name))
                    return properties[name];
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                return properties[name];
            } set {
                // Each known name is cast to its type before storing, so a wrong type throws
                // InvalidCastException and null throws for ReferenceID. Unknown names, or names in
                // another case, are dropped silently.
                if (String.Compare(name, "ReferenceID") == 0)
                    properties[name] = (System.Int32)value;
                else if (String.Compare(name, "ThisDN") == 0)
                    properties[name] = (System.String)value;
                else if (String.Compare(name, "UserID") == 0)
                    properties[name] = (System.String)value;
                else if (String.Compare(name, "Password") == 0)
                    properties[name] = (System.String)value;
                else if (String.Compare(name, "Reasons") == 0)
                    properties[name] = (KeyValueCollection)value;
                else if (String.Compare(name, "Extensions") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }
        /// <summary>
        /// Can be true before the value is parsed, because a name the lazy parser knows counts as
        /// present.
        /// </summary>
        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        /// <summary>
        /// Formatting is left to ToStringHelper, which gets this object and both flags unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
    /// <summary>
    /// Logout request data: the same dictionary and lazy-parse layout as the login class, but with
    /// only ReferenceID, ThisDN, Reasons and Extensions.
    /// </summary>
    [Serializable]
    sealed class RequestLogoutMailBoxData : RequestLogoutMailBox, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
        private static readonly Hashtable attrsInfo;
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val) {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestLogoutMailBoxData() {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all three arguments, nulls included, so each name then reports as present.
        /// </summary>
        public RequestLogoutMailBoxData(string thisDN, KeyValueCollection reasons, KeyValueCollection extensions)
            : this() {
            properties["ThisDN"] = thisDN;
            properties["Reasons"] = reasons;
            properties["Extensions"] = extensions;
        }
        /// <summary>
        /// Registers four attributes; the tags match the same field names in the login class.
        /// </summary>
        static RequestLogoutMailBoxData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);

        }
        /// <summary>
        /// Stores only ThisDN; Reasons and Extensions stay absent until assigned or lazily parsed.
        /// </summary>
        public RequestLogoutMailBoxData(string thisDN)
            : this() {
            properties["ThisDN"] = thisDN;
        }
        public override int ReferenceID {
            get {
                return properties.Contains("ReferenceID") ? (System.Int32)properties["ReferenceID"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
            } set {
                properties["ReferenceID"] = value;
            }
        }
        public override string ThisDN {
            get {
                return properties.Contains("ThisDN") ? (System.String)properties["ThisDN"] : (System.String)NullValues.GetDefault(typeof(System.String));
            } set {
                properties["ThisDN"] = value;
            }
        }
        public override KeyValueCollection Reasons {
            get {
                // The parse runs only while nothing is stored, so a value assigned earlier wins
                // over the parsed one.
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                    lazyParser.Parse("Reasons");
                return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } set {
                properties["Reasons"] = value;
            }
        }
        public override KeyValueCollection Extensions {
            get {
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                    lazyParser.Parse("Extensions");
                return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } set {
                properties["Extensions"] = value;
            }
        }
        /// <summary>
        /// Shares this instance's dictionary directly; AttrsInfo below returns the table shared by
        /// every logout instance.
        /// </summary>
        public System.Collections.IDictionary Properties { get { return properties; } }
        public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }
        Endpoint IEndpointSupport.Endpoint { set { end_point = value; } get { return base.Endpoint; } }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }
        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }
        public IList CustomPackagers { get { return packagers; } }

        /// <summary>
        /// Returns null rather than the Int32 default when nothing is stored, so an unset reference
        /// is distinguishable from zero.
        /// </summary>
        public object RetrieveReference() {
            if (!properties.Contains("ReferenceID"))
                return null;

            return ReferenceID;
        }

        /// <summary>
        /// A null reference is a no-op; a value that is not a boxed Int32 throws
        /// InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference) {
            if (reference == null)
                return;

            ReferenceID = (Int32)reference;

        }
        /// <summary>
        /// Tries the stored value first, then a lazy parse of that name; an unknown or unparsable
        /// name returns null.
        /// </summary>
        public override object this[string name] {
            get {
                if (properties.Contains(name))
                    return properties[name];
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                return properties[name];
            } set {
                // Accepts only these four names, matched case-sensitively, and casts each to its
                // type; any other name is ignored without error.
                if (String.Compare(name, "ReferenceID") == 0)
                    properties[name] = (System.Int32)value;
                else if (String.Compare(name, "ThisDN") == 0)
                    properties[name] = (System.String)value;
                else if (String.Compare(name, "Reasons") == 0)
                    properties[name] = (KeyValueCollection)value;
                else if (String.Compare(name, "Extensions") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }
        /// <summary>
        /// Counts both stored names and names the lazy parser can still supply.
        /// </summary>
        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        /// <summary>
        /// Both flags pass unchanged to ToStringHelper, which does all the formatting.
        /// </summary>
        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
