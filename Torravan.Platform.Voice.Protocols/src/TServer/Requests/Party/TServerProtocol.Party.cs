/*
 * Holds the fields of a ring-back treatment request for one DN and connection in a name-keyed
 * dictionary, which typed properties and a string indexer both read and write. A static table,
 * shared by all instances, maps each field name to its type, attribute name, numeric tag and
 * flags. ConnID, Reasons and Extensions are filled on demand. When their getter finds no stored
 * value but the lazy parser reports the attribute, it parses that one attribute into the
 * dictionary before reading it. ReferenceID and ThisDN are read only from the dictionary.
 */
using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using System.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party {
    /// <summary>
    /// All values live in properties, so the typed properties, the indexer and the Properties view
    /// always see the same state.
    /// </summary>
    [Serializable]
    sealed class RequestGiveRingBackTreatmentData : RequestGiveRingBackTreatment, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
        /// <summary>
        /// Built once by the static constructor and shared by every instance; its keys are the same
        /// names used as keys in properties.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Created in the parameterless constructor, which both other constructors chain to, so it
        /// is set on every instance built through them.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val) {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Keyed by field name. A key that is present counts as set even when its value is null,
        /// because the getters test Contains and not the value.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestGiveRingBackTreatmentData() {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all four arguments, nulls included, so each of these names then reports as
        /// present; ReferenceID stays absent.
        /// </summary>
        public RequestGiveRingBackTreatmentData(string thisDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions)
            : this() {
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
            properties["Reasons"] = reasons;
            properties["Extensions"] = extensions;
        }
        /// <summary>
        /// The tag strings and boolean flags pass unchanged into the attribute entries; the
        /// CodecAttributeInfo entries also name the codec used for ConnectionId and
        /// KeyValueCollection values.
        /// </summary>
        static RequestGiveRingBackTreatmentData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);

        }
        /// <summary>
        /// Sets only ThisDN and ConnID; Reasons and Extensions stay absent until assigned or lazily
        /// parsed.
        /// </summary>
        public RequestGiveRingBackTreatmentData(string thisDN, ConnectionId connID)
            : this() {
            properties["ThisDN"] = thisDN;
            properties["ConnID"] = connID;
        }
        public override int ReferenceID {
            get {
                // With nothing stored, returns whatever NullValues gives for Int32 instead of
                // throwing; no lazy parse is tried for this field.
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
        public override ConnectionId ConnID {
            get {
                // Parses only when the parser knows the attribute and nothing is stored yet, so a
                // value assigned directly is not replaced by a parse.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                    lazyParser.Parse("ConnID");
                return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            } set {
                properties["ConnID"] = value;
            }
        }
        public override KeyValueCollection Reasons {
            get {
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
        /// Returns null when no ReferenceID was stored, so callers can tell an unset reference from
        /// a stored zero.
        /// </summary>
        public object RetrieveReference() {
            if (!properties.Contains("ReferenceID"))
                return null;

            return ReferenceID;
        }

        /// <summary>
        /// A null leaves any existing ReferenceID in place. The unbox needs exactly a boxed Int32,
        /// so, for example, a boxed long throws InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference) {
            if (reference == null)
                return;

            ReferenceID = (Int32)reference;

        }
        /// <summary>
        /// Checks the stored value first, then runs a one-time lazy parse of that name. A name
        /// neither stored nor parsable yields null, since HybridDictionary returns null for a
        /// missing key.
        /// </summary>
        public override object this[string name] {
            get {
                if (properties.Contains(name))
                    return properties[name];
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                return properties[name];
            } set {
                // Casts to each field's type, so a wrong type throws InvalidCastException and a
                // null ReferenceID throws on unboxing. Names other than these five are ignored
                // without error, and matching is case-sensitive.
                if (String.Compare(name, "ReferenceID") == 0)
                    properties[name] = (System.Int32)value;
                else if (String.Compare(name, "ThisDN") == 0)
                    properties[name] = (System.String)value;
                else if (String.Compare(name, "ConnID") == 0)
                    properties[name] = (ConnectionId)value;
                else if (String.Compare(name, "Reasons") == 0)
                    properties[name] = (KeyValueCollection)value;
                else if (String.Compare(name, "Extensions") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }
        /// <summary>
        /// True for stored values and for values the lazy parser can still supply, so it can report
        /// a name the indexer has not parsed yet.
        /// </summary>
        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }


}
