/*
 * Defines four property-bag message bodies for the basic chat protocol: a notice, a chat
 * transcript, user information and new-party information. Each one overrides the typed members of
 * its base class with reads and writes on a single HybridDictionary keyed by property name. Values
 * arrive through a constructor, a typed setter or the string indexer. They can also be filled on
 * demand by a CodecLazyParser, which the parameterless constructor builds over the object and
 * which every other constructor reaches by chaining to it. Getters whose attrsInfo entry is a
 * CodecAttributeInfo first ask that parser for the value and fall back to NullValues.GetDefault
 * when nothing is stored. A static attrsInfo table per class maps each property name to its type
 * and wire name; it is built once and shared by every instance.
 */
namespace Torravan.Platform.WebMedia.Protocols.BasicChat {
    /// <summary>
    /// Notice body with a NoticeType and a Text. NoticeType can be filled lazily by the parser,
    /// while Text is read only from the dictionary.
    /// </summary>
    [System.Serializable()]
    internal sealed class NoticeTextData : Torravan.Platform.WebMedia.Protocols.BasicChat.NoticeText, Torravan.Platform.Commons.Protocols.Internal.IDataSupport {

        private System.Collections.ArrayList packagers;

        /// <summary>
        /// Returns the parser created in the parameterless constructor. The field is readonly, so
        /// this is the same instance for the object's whole life.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser {
            get {
                return this.lazyParser;
            }
        }

        /// <summary>
        /// Forwards the enum type and its numeric value to BasicChatEnumDescription.GetDescription.
        /// It is the same lookup in all four classes here.
        /// </summary>
        public string GetEnumDescription(System.Type enumType, int val) {
            return Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Per-instance store for every property value. A key that is present with a null value
        /// still counts as set, so the getters return that null and do not call the parser. Keys
        /// are the property names, such as "NoticeType", not the lowercase wire names.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        /// <summary>
        /// Filled once by the static constructor and shared by every NoticeTextData. It is never
        /// replaced after that, only read through AttrsInfo.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo;
        private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

        /// <summary>
        /// Creates the parser and nothing else, so properties starts empty. Every typed getter then
        /// returns either a parsed value or its default. The other constructors chain here so the
        /// parser exists before they store values.
        /// </summary>
        public NoticeTextData() {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
        }

        /// <summary>
        /// Stores both values as given, including a null text. Both keys are therefore present, and
        /// neither getter will consult the parser for them.
        /// </summary>
        public NoticeTextData(Torravan.Platform.WebMedia.Protocols.NoticeType noticeType, string text) : 
                this() {
            properties["NoticeType"] = noticeType;
            properties["Text"] = text;
        }

        /// <summary>
        /// Runs once before the type is first used. Each entry is keyed by property name, repeats
        /// that name and adds the wire name. NoticeType uses NoticeTypeEnumCodec through
        /// CodecAttributeInfo, while Text is a plain string AttributeInfo. That split matches which
        /// getter asks the parser for data.
        /// </summary>
        static NoticeTextData() {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["NoticeType"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.NoticeTypeEnumCodec>(typeof(Torravan.Platform.WebMedia.Protocols.NoticeType), "NoticeType", "noticeType", false, false, true, false);
            attrsInfo["Text"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "Text", "text", false, false, true, false);
        }

        /// <summary>
        /// Leaves NoticeType unset, so its getter either parses it or returns the NullValues
        /// default for NoticeType.
        /// </summary>
        public NoticeTextData(string text) : 
                this() {
            properties["Text"] = text;
        }

        /// <summary>
        /// Worked case: built with the parameterless constructor and the parser reports
        /// "NoticeType". The first read calls Parse and then reads the dictionary; a second read
        /// finds the key and skips Parse.
        /// </summary>
        public override Torravan.Platform.WebMedia.Protocols.NoticeType NoticeType {
            get {
                // Both tests are needed. The Contains test keeps a value from a constructor or
                // setter from being replaced by parsed data, and the HasAttribute test avoids
                // calling Parse for a name the parser does not have.
                if ((lazyParser.HasAttribute("NoticeType") && !properties.Contains("NoticeType"))) {
                    lazyParser.Parse("NoticeType");
                }
                if (properties.Contains("NoticeType")) {
                    return ((Torravan.Platform.WebMedia.Protocols.NoticeType)(properties["NoticeType"]));
                }
                // Reached when the value is neither stored nor produced by Parse, for example when
                // the parser lacks the attribute or when Parse did not add the key.
                return ((Torravan.Platform.WebMedia.Protocols.NoticeType)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.NoticeType))));
            }
            // Writing the key directly means later reads take the stored value and never call
            // Parse for NoticeType.
            set {
                properties["NoticeType"] = value;
            }
        }

        /// <summary>
        /// Unlike NoticeType, this getter never asks the parser. A Text held only by the parser is
        /// therefore seen through this["Text"] but not here until it has been stored.
        /// </summary>
        public override string Text {
            get {
                if (properties.Contains("Text")) {
                    return ((string)(properties["Text"]));
                }
                return ((string)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string))));
            }
            set {
                properties["Text"] = value;
            }
        }

        public System.Collections.IDictionary Properties {
            get {
                return this.properties;
            }
        }

        public System.Collections.IDictionary AttrsInfo {
            get {
                return Torravan.Platform.WebMedia.Protocols.BasicChat.NoticeTextData.attrsInfo;
            }
        }

        public System.Collections.IList CustomPackagers {
            get {
                return this.packagers;
            }
        }

        /// <summary>
        /// Lookup by name for any property. Unlike the typed getters, it calls Parse for any name
        /// the parser reports, codec or not. When the name is still absent it returns the raw
        /// dictionary result, which is null for a HybridDictionary, and never the NullValues
        /// default.
        /// </summary>
        public override object this[string name] {
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name)) {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Stores only "NoticeType" and "Text", and any other name is ignored without error.
            // The match uses string.Compare with its default culture-sensitive, case-sensitive
            // rules, so "text" does not match. A value of the wrong type, such as a string for
            // NoticeType, throws InvalidCastException before anything is stored.
            set {
                if ((string.Compare(name, "NoticeType") == 0)) {
                    properties[name] = ((Torravan.Platform.WebMedia.Protocols.NoticeType)(value));
                    return;
                }
                if ((string.Compare(name, "Text") == 0)) {
                    properties[name] = ((string)(value));
                }
            }
        }

        /// <summary>
        /// True when the value is stored or the parser could supply it. It does not call Parse, so
        /// Contains can be true while Properties still lacks the key.
        /// </summary>
        public override bool Contains(string name) {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        /// <summary>
        /// Hands this object and both flags to ToStringHelper. The same call appears in all four
        /// classes.
        /// </summary>
        public override string ToString(bool hide, bool truncate) {
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
namespace Torravan.Platform.WebMedia.Protocols.BasicChat {
    /// <summary>
    /// Transcript body with StartAt, SessionId, ChatEventList and SavedPosition, plus five
    /// protected event lists. All six list-typed members can be parsed lazily; the string and int
    /// members are read only from the dictionary.
    /// </summary>
    [System.Serializable()]
    internal sealed class ChatTranscriptData : Torravan.Platform.WebMedia.Protocols.BasicChat.ChatTranscript, Torravan.Platform.Commons.Protocols.Internal.IDataSupport {

        private System.Collections.ArrayList packagers;

        /// <summary>
        /// Returns the per-instance parser. It is the object the list getters below call
        /// HasAttribute and Parse on.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser {
            get {
                return this.lazyParser;
            }
        }

        public string GetEnumDescription(System.Type enumType, int val) {
            return Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Same storage rule as the other bodies: property-name keys, and a present key, even with
        /// a null value, stops lazy parsing for that name.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private static readonly System.Collections.Hashtable attrsInfo;
        private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

        /// <summary>
        /// Starts empty apart from the parser. Both value constructors chain here before storing
        /// their arguments.
        /// </summary>
        public ChatTranscriptData() {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
        }

        /// <summary>
        /// ChatEventList and the five entry lists all use BasicChatEventListCodec for the
        /// BasicChatEventList type. ChatEventList's wire name equals its property name, while the
        /// entries use short lowercase names such as "message". The five entries pass false as the
        /// third flag where every other entry in this table passes true. SavedPosition is
        /// registered as int.
        /// </summary>
        static ChatTranscriptData() {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["StartAt"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "StartAt", "startAt", false, false, true, false);
            attrsInfo["SessionId"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "SessionId", "sessionId", false, false, true, false);
            attrsInfo["ChatEventList"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventListCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList), "ChatEventList", "ChatEventList", false, false, true, false);
            attrsInfo["NewPartyEntry"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventListCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList), "NewPartyEntry", "newParty", false, false, false, false);
            attrsInfo["PartyLeftEntry"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventListCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList), "PartyLeftEntry", "partyLeft", false, false, false, false);
            attrsInfo["MessageEntry"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventListCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList), "MessageEntry", "message", false, false, false, false);
            attrsInfo["ReenterEntry"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventListCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList), "ReenterEntry", "reenter", false, false, false, false);
            attrsInfo["NoticeEntry"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventListCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList), "NoticeEntry", "notice", false, false, false, false);
            attrsInfo["SavedPosition"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "SavedPosition", "savedPosition", false, false, true, false);
        }

        /// <summary>
        /// Leaves SavedPosition unset. Its getter then returns the int default from NullValues, and
        /// Contains("SavedPosition") is true only if the parser reports it.
        /// </summary>
        public ChatTranscriptData(string startAt, string sessionId, Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList chatEventList) : 
                this() {
            properties["StartAt"] = startAt;
            properties["SessionId"] = sessionId;
            properties["ChatEventList"] = chatEventList;
        }

        /// <summary>
        /// Same as the three-argument form, and also stores savedPosition boxed as an int, which is
        /// what the SavedPosition getter's cast expects.
        /// </summary>
        public ChatTranscriptData(string startAt, string sessionId, Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList chatEventList, int savedPosition) : 
                this() {
            properties["StartAt"] = startAt;
            properties["SessionId"] = sessionId;
            properties["ChatEventList"] = chatEventList;
            properties["SavedPosition"] = savedPosition;
        }

        /// <summary>
        /// Read only from the dictionary: a constructor or the setter must have stored StartAt,
        /// otherwise the string default is returned.
        /// </summary>
        public override string StartAt {
            get {
                if (properties.Contains("StartAt")) {
                    return ((string)(properties["StartAt"]));
                }
                return ((string)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string))));
            }
            set {
                properties["StartAt"] = value;
            }
        }

        public override string SessionId {
            get {
                if (properties.Contains("SessionId")) {
                    return ((string)(properties["SessionId"]));
                }
                return ((string)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string))));
            }
            set {
                properties["SessionId"] = value;
            }
        }

        /// <summary>
        /// Same parse-then-default steps as NoticeType. The first read on a parsed instance fills
        /// the key; later reads return the stored list.
        /// </summary>
        public override Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList ChatEventList {
            get {
                if ((lazyParser.HasAttribute("ChatEventList") && !properties.Contains("ChatEventList"))) {
                    lazyParser.Parse("ChatEventList");
                }
                if (properties.Contains("ChatEventList")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(properties["ChatEventList"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList))));
            }
            set {
                properties["ChatEventList"] = value;
            }
        }

        /// <summary>
        /// Protected, so only the class hierarchy reads it directly. No constructor sets it, so its
        /// value comes from the protected setter, the parser or the indexer getter. Each entry list
        /// is parsed separately by its own name.
        /// </summary>
        protected override Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList NewPartyEntry {
            get {
                if ((lazyParser.HasAttribute("NewPartyEntry") && !properties.Contains("NewPartyEntry"))) {
                    lazyParser.Parse("NewPartyEntry");
                }
                if (properties.Contains("NewPartyEntry")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(properties["NewPartyEntry"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList))));
            }
            set {
                properties["NewPartyEntry"] = value;
            }
        }

        /// <summary>
        /// Same steps as NewPartyEntry, for the "PartyLeftEntry" key. Parsing it does not fill any
        /// other entry.
        /// </summary>
        protected override Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList PartyLeftEntry {
            get {
                if ((lazyParser.HasAttribute("PartyLeftEntry") && !properties.Contains("PartyLeftEntry"))) {
                    lazyParser.Parse("PartyLeftEntry");
                }
                if (properties.Contains("PartyLeftEntry")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(properties["PartyLeftEntry"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList))));
            }
            set {
                properties["PartyLeftEntry"] = value;
            }
        }

        /// <summary>
        /// Same steps for "MessageEntry". It returns the NullValues default for BasicChatEventList
        /// when neither stored nor parsed.
        /// </summary>
        protected override Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList MessageEntry {
            get {
                if ((lazyParser.HasAttribute("MessageEntry") && !properties.Contains("MessageEntry"))) {
                    lazyParser.Parse("MessageEntry");
                }
                if (properties.Contains("MessageEntry")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(properties["MessageEntry"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList))));
            }
            set {
                properties["MessageEntry"] = value;
            }
        }

        /// <summary>
        /// Same steps for "ReenterEntry". A value stored through the protected setter is never
        /// replaced by parsed data.
        /// </summary>
        protected override Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList ReenterEntry {
            get {
                if ((lazyParser.HasAttribute("ReenterEntry") && !properties.Contains("ReenterEntry"))) {
                    lazyParser.Parse("ReenterEntry");
                }
                if (properties.Contains("ReenterEntry")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(properties["ReenterEntry"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList))));
            }
            set {
                properties["ReenterEntry"] = value;
            }
        }

        /// <summary>
        /// Same steps for "NoticeEntry", the last of the five entry lists registered in attrsInfo.
        /// </summary>
        protected override Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList NoticeEntry {
            get {
                if ((lazyParser.HasAttribute("NoticeEntry") && !properties.Contains("NoticeEntry"))) {
                    lazyParser.Parse("NoticeEntry");
                }
                if (properties.Contains("NoticeEntry")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(properties["NoticeEntry"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList))));
            }
            set {
                properties["NoticeEntry"] = value;
            }
        }

        /// <summary>
        /// The cast needs a boxed int, which is what the four-argument constructor, this setter and
        /// the indexer setter all store.
        /// </summary>
        public override int SavedPosition {
            get {
                if (properties.Contains("SavedPosition")) {
                    return ((int)(properties["SavedPosition"]));
                }
                return ((int)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int))));
            }
            set {
                properties["SavedPosition"] = value;
            }
        }

        public System.Collections.IDictionary Properties {
            get {
                return this.properties;
            }
        }

        public System.Collections.IDictionary AttrsInfo {
            get {
                return Torravan.Platform.WebMedia.Protocols.BasicChat.ChatTranscriptData.attrsInfo;
            }
        }

        public System.Collections.IList CustomPackagers {
            get {
                return this.packagers;
            }
        }

        /// <summary>
        /// The getter also reaches the protected entry lists by name. For example,
        /// this["MessageEntry"] calls Parse when the parser has it and then returns the stored
        /// list, or null.
        /// </summary>
        public override object this[string name] {
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name)) {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Only the four public names are stored. The five entry lists and any other name leave
            // the dictionary unchanged, so the entry lists can only be written through their
            // protected setters.
            set {
                if ((string.Compare(name, "StartAt") == 0)) {
                    properties[name] = ((string)(value));
                    return;
                }
                if ((string.Compare(name, "SessionId") == 0)) {
                    properties[name] = ((string)(value));
                    return;
                }
                if ((string.Compare(name, "ChatEventList") == 0)) {
                    properties[name] = ((Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEventList)(value));
                    return;
                }
                if ((string.Compare(name, "SavedPosition") == 0)) {
                    properties[name] = ((int)(value));
                }
            }
        }

        /// <summary>
        /// Reports a name as present before parsing. For example, an unparsed "NoticeEntry" known
        /// to the parser gives true while Properties has no such key.
        /// </summary>
        public override bool Contains(string name) {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        public override string ToString(bool hide, bool truncate) {
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
namespace Torravan.Platform.WebMedia.Protocols.BasicChat {
    /// <summary>
    /// User description with PersonId, UserNickname, UserType, SecureKey, ProtocolType and
    /// TimeZoneOffset. Only the two enum members, UserType and ProtocolType, are parsed lazily.
    /// </summary>
    [System.Serializable()]
    internal sealed class UserInfoData : Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo, Torravan.Platform.Commons.Protocols.Internal.IDataSupport {

        private System.Collections.ArrayList packagers;

        /// <summary>
        /// Returns the parser built for this instance. It is used only by the UserType,
        /// ProtocolType and indexer getters.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser {
            get {
                return this.lazyParser;
            }
        }

        public string GetEnumDescription(System.Type enumType, int val) {
            return Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// The same kind of property-name store as the other bodies. The typed setters, both value
        /// constructors and the indexer setter all write here.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private static readonly System.Collections.Hashtable attrsInfo;
        private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

        /// <summary>
        /// Creates the parser and leaves every property unset. Both value constructors chain here
        /// first.
        /// </summary>
        public UserInfoData() {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
        }

        /// <summary>
        /// UserType and ProtocolType use XmlEnumCodec; the other four are plain AttributeInfo
        /// entries. SecureKey's entry is the only one in this document whose first and last flags
        /// are true.
        /// </summary>
        static UserInfoData() {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["PersonId"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "PersonId", "personId", false, false, true, false);
            attrsInfo["UserNickname"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "UserNickname", "userNick", false, false, true, false);
            attrsInfo["UserType"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.XmlEnumCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.UserType), "UserType", "userType", false, false, true, false);
            attrsInfo["SecureKey"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "SecureKey", "secureKey", true, false, true, true);
            attrsInfo["ProtocolType"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.XmlEnumCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType), "ProtocolType", "protocolType", false, false, true, false);
            attrsInfo["TimeZoneOffset"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "TimeZoneOffset", "timeZoneOffset", false, false, true, false);
        }

        /// <summary>
        /// Omits secureKey, so SecureKey stays unset and its getter returns the string default
        /// until something is set.
        /// </summary>
        public UserInfoData(string personId, string userNickname, Torravan.Platform.WebMedia.Protocols.BasicChat.UserType userType, Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType protocolType, int timeZoneOffset) : 
                this() {
            properties["PersonId"] = personId;
            properties["UserNickname"] = userNickname;
            properties["UserType"] = userType;
            properties["ProtocolType"] = protocolType;
            properties["TimeZoneOffset"] = timeZoneOffset;
        }

        /// <summary>
        /// Takes secureKey between userType and protocolType. personId, userNickname and secureKey
        /// are all strings, so passing them in the wrong order still compiles and stores the values
        /// under the wrong keys.
        /// </summary>
        public UserInfoData(string personId, string userNickname, Torravan.Platform.WebMedia.Protocols.BasicChat.UserType userType, string secureKey, Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType protocolType, int timeZoneOffset) : 
                this() {
            properties["PersonId"] = personId;
            properties["UserNickname"] = userNickname;
            properties["UserType"] = userType;
            properties["SecureKey"] = secureKey;
            properties["ProtocolType"] = protocolType;
            properties["TimeZoneOffset"] = timeZoneOffset;
        }

        /// <summary>
        /// Plain dictionary read: PersonId is never parsed lazily and falls back to the string
        /// default from NullValues.
        /// </summary>
        public override string PersonId {
            get {
                if (properties.Contains("PersonId")) {
                    return ((string)(properties["PersonId"]));
                }
                return ((string)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string))));
            }
            set {
                properties["PersonId"] = value;
            }
        }

        public override string UserNickname {
            get {
                if (properties.Contains("UserNickname")) {
                    return ((string)(properties["UserNickname"]));
                }
                return ((string)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string))));
            }
            set {
                properties["UserNickname"] = value;
            }
        }

        /// <summary>
        /// Parsed on first read when the parser has it and no value is stored; otherwise the stored
        /// value or the UserType default is returned.
        /// </summary>
        public override Torravan.Platform.WebMedia.Protocols.BasicChat.UserType UserType {
            get {
                if ((lazyParser.HasAttribute("UserType") && !properties.Contains("UserType"))) {
                    lazyParser.Parse("UserType");
                }
                if (properties.Contains("UserType")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.UserType)(properties["UserType"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.UserType)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.UserType))));
            }
            set {
                properties["UserType"] = value;
            }
        }

        /// <summary>
        /// Read only from the dictionary. It is unset after the five-argument constructor, and the
        /// getter then returns the NullValues string default.
        /// </summary>
        public override string SecureKey {
            get {
                if (properties.Contains("SecureKey")) {
                    return ((string)(properties["SecureKey"]));
                }
                return ((string)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string))));
            }
            set {
                properties["SecureKey"] = value;
            }
        }

        /// <summary>
        /// Same parse-then-default steps as UserType, using the "ProtocolType" key and the
        /// ProtocolType default.
        /// </summary>
        public override Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType ProtocolType {
            get {
                if ((lazyParser.HasAttribute("ProtocolType") && !properties.Contains("ProtocolType"))) {
                    lazyParser.Parse("ProtocolType");
                }
                if (properties.Contains("ProtocolType")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType)(properties["ProtocolType"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType))));
            }
            set {
                properties["ProtocolType"] = value;
            }
        }

        /// <summary>
        /// The unboxing cast expects a boxed int, which both constructors, the setter and the
        /// indexer setter store.
        /// </summary>
        public override int TimeZoneOffset {
            get {
                if (properties.Contains("TimeZoneOffset")) {
                    return ((int)(properties["TimeZoneOffset"]));
                }
                return ((int)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int))));
            }
            set {
                properties["TimeZoneOffset"] = value;
            }
        }

        public System.Collections.IDictionary Properties {
            get {
                return this.properties;
            }
        }

        public System.Collections.IDictionary AttrsInfo {
            get {
                return Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfoData.attrsInfo;
            }
        }

        public System.Collections.IList CustomPackagers {
            get {
                return this.packagers;
            }
        }

        /// <summary>
        /// Returns the stored value, otherwise parses by name if the parser has it, and finally
        /// returns the raw dictionary result, which is null rather than a typed default when still
        /// absent.
        /// </summary>
        public override object this[string name] {
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name)) {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Handles all six names, each cast to its property type before storing. A name outside
            // these six is ignored.
            set {
                if ((string.Compare(name, "PersonId") == 0)) {
                    properties[name] = ((string)(value));
                    return;
                }
                if ((string.Compare(name, "UserNickname") == 0)) {
                    properties[name] = ((string)(value));
                    return;
                }
                if ((string.Compare(name, "UserType") == 0)) {
                    properties[name] = ((Torravan.Platform.WebMedia.Protocols.BasicChat.UserType)(value));
                    return;
                }
                if ((string.Compare(name, "SecureKey") == 0)) {
                    properties[name] = ((string)(value));
                    return;
                }
                if ((string.Compare(name, "ProtocolType") == 0)) {
                    properties[name] = ((Torravan.Platform.WebMedia.Protocols.BasicChat.ProtocolType)(value));
                    return;
                }
                if ((string.Compare(name, "TimeZoneOffset") == 0)) {
                    properties[name] = ((int)(value));
                }
            }
        }

        /// <summary>
        /// True for a stored name or one the parser reports. It never triggers parsing.
        /// </summary>
        public override bool Contains(string name) {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        public override string ToString(bool hide, bool truncate) {
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
namespace Torravan.Platform.WebMedia.Protocols.BasicChat {
    /// <summary>
    /// New-party event body: user id, time shift, visibility, user data, event id and nested
    /// UserInfo and MessageText bodies. Only Visibility and UserData are parsed lazily.
    /// </summary>
    [System.Serializable()]
    internal sealed class NewPartyInfoData : Torravan.Platform.WebMedia.Protocols.BasicChat.NewPartyInfo, Torravan.Platform.Commons.Protocols.Internal.IDataSupport {

        private System.Collections.ArrayList packagers;

        /// <summary>
        /// Returns this instance's parser. The Visibility, UserData and indexer getters call it.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser {
            get {
                return this.lazyParser;
            }
        }

        public string GetEnumDescription(System.Type enumType, int val) {
            return Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Property-name store. The nested UserInfo and MessageText objects are kept here whole, as
        /// single values.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private static readonly System.Collections.Hashtable attrsInfo;
        private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

        /// <summary>
        /// Parser only. Both value constructors chain here before filling the dictionary.
        /// </summary>
        public NewPartyInfoData() {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
        }

        /// <summary>
        /// Visibility uses XmlEnumCodec and UserData uses XmlKeyValueCodec for KeyValueCollection.
        /// UserInfo and MessageText use the shorter AttributeInfo overload with two flags, and
        /// their types are other chat bodies. EventId is an int.
        /// </summary>
        static NewPartyInfoData() {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["UserId"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "UserId", "userId", false, false, true, false);
            attrsInfo["TimeShift"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "TimeShift", "timeShift", false, false, true, false);
            attrsInfo["Visibility"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.XmlEnumCodec>(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility), "Visibility", "visibility", false, false, true, false);
            attrsInfo["UserData"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.WebMedia.Protocols.XmlKeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "UserData", "userData", false, false, true, false);
            attrsInfo["EventId"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "EventId", "eventId", false, false, true, false);
            attrsInfo["UserInfo"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo), "UserInfo", "userInfo", false, true);
            attrsInfo["MessageText"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText), "MessageText", "msgText", false, true);
        }

        /// <summary>
        /// Leaves EventId unset. The EventId getter then returns the int default from NullValues
        /// unless the property is set later.
        /// </summary>
        public NewPartyInfoData(string userId, int timeShift, Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility visibility, Torravan.Platform.Commons.Collections.KeyValueCollection userData, Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo userInfo, Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText) : 
                this() {
            properties["UserId"] = userId;
            properties["TimeShift"] = timeShift;
            properties["Visibility"] = visibility;
            properties["UserData"] = userData;
            properties["UserInfo"] = userInfo;
            properties["MessageText"] = messageText;
        }

        /// <summary>
        /// Same as the six-argument form with eventId added as the last parameter, so calls differ
        /// only by that trailing int.
        /// </summary>
        public NewPartyInfoData(string userId, int timeShift, Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility visibility, Torravan.Platform.Commons.Collections.KeyValueCollection userData, Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo userInfo, Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText messageText, int eventId) : 
                this() {
            properties["UserId"] = userId;
            properties["TimeShift"] = timeShift;
            properties["Visibility"] = visibility;
            properties["UserData"] = userData;
            properties["UserInfo"] = userInfo;
            properties["MessageText"] = messageText;
            properties["EventId"] = eventId;
        }

        /// <summary>
        /// UserId is not parsed lazily. It is the stored string or the NullValues string default.
        /// </summary>
        public override string UserId {
            get {
                if (properties.Contains("UserId")) {
                    return ((string)(properties["UserId"]));
                }
                return ((string)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string))));
            }
            set {
                properties["UserId"] = value;
            }
        }

        /// <summary>
        /// The cast requires a boxed int, which the constructors, setter and indexer setter store.
        /// </summary>
        public override int TimeShift {
            get {
                if (properties.Contains("TimeShift")) {
                    return ((int)(properties["TimeShift"]));
                }
                return ((int)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int))));
            }
            set {
                properties["TimeShift"] = value;
            }
        }

        /// <summary>
        /// Calls Parse only when the parser has "Visibility" and nothing is stored, so a
        /// constructor-supplied value always wins.
        /// </summary>
        public override Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility Visibility {
            get {
                if ((lazyParser.HasAttribute("Visibility") && !properties.Contains("Visibility"))) {
                    lazyParser.Parse("Visibility");
                }
                if (properties.Contains("Visibility")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility)(properties["Visibility"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility))));
            }
            set {
                properties["Visibility"] = value;
            }
        }

        /// <summary>
        /// Same steps as Visibility. When neither stored nor parsed, it returns
        /// NullValues.GetDefault for KeyValueCollection.
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData {
            get {
                if ((lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))) {
                    lazyParser.Parse("UserData");
                }
                if (properties.Contains("UserData")) {
                    return ((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["UserData"]));
                }
                return ((Torravan.Platform.Commons.Collections.KeyValueCollection)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection))));
            }
            set {
                properties["UserData"] = value;
            }
        }

        /// <summary>
        /// Read straight from the dictionary with no parsing. The value is whatever UserInfo object
        /// a constructor or the setter stored, including null.
        /// </summary>
        public override Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo UserInfo {
            get {
                if (properties.Contains("UserInfo")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo)(properties["UserInfo"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.UserInfo))));
            }
            set {
                properties["UserInfo"] = value;
            }
        }

        /// <summary>
        /// Same as UserInfo: a dictionary read with no parser call, falling back to the MessageText
        /// default.
        /// </summary>
        public override Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText MessageText {
            get {
                if (properties.Contains("MessageText")) {
                    return ((Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText)(properties["MessageText"]));
                }
                return ((Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.WebMedia.Protocols.BasicChat.MessageText))));
            }
            set {
                properties["MessageText"] = value;
            }
        }

        /// <summary>
        /// Set only by the seven-argument constructor, the setter or the indexer. Otherwise the int
        /// default is returned.
        /// </summary>
        public override int EventId {
            get {
                if (properties.Contains("EventId")) {
                    return ((int)(properties["EventId"]));
                }
                return ((int)(Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int))));
            }
            set {
                properties["EventId"] = value;
            }
        }

        public System.Collections.IDictionary Properties {
            get {
                return this.properties;
            }
        }

        public System.Collections.IDictionary AttrsInfo {
            get {
                return Torravan.Platform.WebMedia.Protocols.BasicChat.NewPartyInfoData.attrsInfo;
            }
        }

        public System.Collections.IList CustomPackagers {
            get {
                return this.packagers;
            }
        }

        /// <summary>
        /// Lookup by name: a stored value first, then Parse if the parser reports the name, then
        /// the raw dictionary entry, which is null if still absent.
        /// </summary>
        public override object this[string name] {
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name)) {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Stores UserId, TimeShift, Visibility, UserData and EventId. UserInfo, MessageText
            // and unknown names leave the dictionary unchanged, so the nested bodies are set only
            // through a constructor or their typed setters.
            set {
                if ((string.Compare(name, "UserId") == 0)) {
                    properties[name] = ((string)(value));
                    return;
                }
                if ((string.Compare(name, "TimeShift") == 0)) {
                    properties[name] = ((int)(value));
                    return;
                }
                if ((string.Compare(name, "Visibility") == 0)) {
                    properties[name] = ((Torravan.Platform.WebMedia.Protocols.BasicChat.Visibility)(value));
                    return;
                }
                if ((string.Compare(name, "UserData") == 0)) {
                    properties[name] = ((Torravan.Platform.Commons.Collections.KeyValueCollection)(value));
                    return;
                }
                if ((string.Compare(name, "EventId") == 0)) {
                    properties[name] = ((int)(value));
                }
            }
        }

        /// <summary>
        /// True for a stored name or one the parser reports, without parsing. For example,
        /// "UserData" can report true before UserData is first read.
        /// </summary>
        public override bool Contains(string name) {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        /// <summary>
        /// Same delegation as the other bodies: this object and both flags go to
        /// ToStringHelper.ToString.
        /// </summary>
        public override string ToString(bool hide, bool truncate) {
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
