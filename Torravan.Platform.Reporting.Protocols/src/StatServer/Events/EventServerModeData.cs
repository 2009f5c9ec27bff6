/*
 * Holds the fields of a server-mode event in a string-keyed property dictionary, with a static
 * table giving each field's type, wire name and numeric id. Typed getters read the dictionary and
 * fall back to NullValues defaults when a key is absent, while setters just store the value. The
 * string indexer checks the dictionary first, then asks the lazy parser to decode the named
 * attribute on demand. ReferenceId is exposed for referencing only once it has been set.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections.Specialized;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events {
[Serializable]
internal sealed class EventServerModeData : EventServerMode , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
    /// <summary>
    /// Shared by every instance and filled once by the static constructor; its keys are the same
    /// names used as keys in the property dictionary.
    /// </summary>
    private static readonly Hashtable attrsInfo;
    /// <summary>
    /// Every constructor chains to the parameterless one, so this parser always exists and is bound
    /// to this instance.
    /// </summary>
    private readonly CodecLazyParser lazyParser;
    public CodecLazyParser LazyParser {get {return lazyParser;}}
    public string GetEnumDescription(Type enumType, int val)
    {
        return StatServerEnumDescription.GetDescription(enumType, val);
    }
    private ArrayList packagers;
    /// <summary>
    /// A missing key means the field was never set or parsed, which differs from a stored default
    /// value.
    /// </summary>
    private readonly IDictionary properties = new HybridDictionary();
    public EventServerModeData() {
        lazyParser = new CodecLazyParser(this);
    }
    /// <summary>
    /// ReferenceId is not set here; it arrives later through its setter or UpdateReference.
    /// </summary>
    public EventServerModeData(int tag, int timestamp, int intervalLength, int intValue, string stringValue):this() {
        properties["Tag"] = tag;
        properties["Timestamp"] = timestamp;
        properties["IntervalLength"] = intervalLength;
        properties["IntValue"] = intValue;
        properties["StringValue"] = stringValue;
    }
    static EventServerModeData() {
        attrsInfo = new Hashtable();
        // Each entry gives the field's type, wire name, numeric id as text and four flags;
        // VoidValueEx is the only entry whose third flag is false.
        attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
        attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
        attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);
        attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);
        attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);
        attrsInfo["StringValue"] = new AttributeInfo(typeof(string), "STRING_VALUE", "26", false, false, true, false);
        attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
    }
    /// <summary>
    /// Leaves Tag unset, so Tag reads the int default unless it is assigned or parsed later.
    /// </summary>
    public EventServerModeData(int timestamp, int intervalLength, int intValue):this() {
        properties["Timestamp"] = timestamp;
        properties["IntervalLength"] = intervalLength;
        properties["IntValue"] = intValue;
    }
    public override int ReferenceId {
        get {
            if(properties.Contains("ReferenceId")) {
                return (int)properties["ReferenceId"];
            }
            // The default is returned but not stored, so Contains still reports the key as absent.
            return (int) NullValues.GetDefault(typeof(int));
        }
        set { properties["ReferenceId"] = value; } }
    public override int Tag {
        get {
            if(properties.Contains("Tag")) {
                return (int)properties["Tag"];
            }
            return (int) NullValues.GetDefault(typeof(int));
        }
        set { properties["Tag"] = value; } }
    public override int Timestamp {
        get {
            if(properties.Contains("Timestamp")) {
                return (int)properties["Timestamp"];
            }
            return (int) NullValues.GetDefault(typeof(int));
        }
        set { properties["Timestamp"] = value; } }
    public override int IntervalLength {
        get {
            if(properties.Contains("IntervalLength")) {
                return (int)properties["IntervalLength"];
            }
            return (int) NullValues.GetDefault(typeof(int));
        }
        set { properties["IntervalLength"] = value; } }
    public override int IntValue {
        get {
            if(properties.Contains("IntValue")) {
                return (int)properties["IntValue"];
            }
            return (int) NullValues.GetDefault(typeof(int));
        }
        set { properties["IntValue"] = value; } }
    public override string StringValue {
        get {
            if(properties.Contains("StringValue")) {
                return (string)properties["StringValue"];
            }
            return (string) NullValues.GetDefault(typeof(string));
        }
        set { properties["StringValue"] = value; } }
    /// <summary>
    /// The indexer setter has no branch for this name, so it is only assigned through this property
    /// or by parsing.
    /// </summary>
    protected override byte[] VoidValueEx {
        get {
            if(properties.Contains("VoidValueEx")) {
                return (byte[])properties["VoidValueEx"];
            }
            return (byte[]) NullValues.GetDefault(typeof(byte[]));
        }
        set { properties["VoidValueEx"] = value; } }
    public System.Collections.IDictionary Properties { get {
            return properties;
        } }
public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }

Endpoint IEndpointSupport.Endpoint {
    get { return base.Endpoint; }
    set { end_point = value; } }
public void SetProtocolDescription(ProtocolDescription pd) { protocolDescr = pd; }
public void SetProtocolId(int prot_id) { protId = prot_id; }
/// <summary>
/// Created on first access; later calls return the same list.
/// </summary>
public System.Collections.IList CustomPackagers { get {
        if(packagers == null) {
            packagers = new ArrayList();
        }
        return packagers; } }
/// <summary>
/// Returns null rather than the int default when unset, so callers can tell an unset id from zero.
/// </summary>
public object RetrieveReference() {
    if(!properties.Contains("ReferenceId")) {
        return null; }
    return ReferenceId; }

/// <summary>
/// A null reference leaves ReferenceId unchanged; a boxed value that is not an int throws
/// InvalidCastException.
/// </summary>
public void UpdateReference(object reference) {
    if(reference == null) {
        return; }
    ReferenceId = (int)reference; }
    
public override object this[String name]{
    get {
        if(properties.Contains(name)) {
            return properties[name];
        }
        // If the name is neither stored nor known to the parser, the final lookup yields null
        // because HybridDictionary returns null for missing keys.
        if(lazyParser.HasAttribute(name)) {
            lazyParser.Parse(name);
        }
        return properties[name];
    }
    set {
        // Each known name is cast to its declared type, so a value of the wrong type throws;
        // unknown names, including VoidValueEx, are silently ignored.
        if(String.Compare(name, "ReferenceId") == 0) {
            properties[name] = (int)value;
        } else
        if(String.Compare(name, "Tag") == 0) {
            properties[name] = (int)value;
        } else
        if(String.Compare(name, "Timestamp") == 0) {
            properties[name] = (int)value;
        } else
        if(String.Compare(name, "IntervalLength") == 0) {
            properties[name] = (int)value;
        } else
        if(String.Compare(name, "IntValue") == 0) {
            properties[name] = (int)value;
        } else
        if(String.Compare(name, "StringValue") == 0) {
            properties[name] = (string)value;
        }
    }
}
public override bool Contains(string name) {
    // Reports a parseable attribute as present without parsing it.
    return properties.Contains(name) || lazyParser.HasAttribute(name);
}
public override string ToString(bool hide, bool truncate) {
    return ToStringHelper.ToString(this, hide, truncate);
}
}
}
