/*
 * Holds a debug event's values in a per-instance dictionary keyed by property name, with a static
 * table giving each attribute's type and wire names. Typed properties read and write that
 * dictionary directly and fall back to a registered default when a key is absent. The indexer
 * getter and Contains also ask a lazy parser, built over this instance, which fills the dictionary
 * on first named access. Interface setters for endpoint, protocol description and protocol id
 * write the base class's protected fields, which the base read-only properties then return.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Events
{

// Debug event carrying one string attribute. Only the indexer getter uses the lazy parser here,
// and DebugMessage reads properties directly.
[System.Serializable]
#region class EventDebugData
internal sealed class EventDebugData : EventDebug , Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IReferenceable 
{
    #region Private Fields
    /// <summary>
    /// Built once in the static constructor and shared by every instance; maps each property name
    /// to its type and wire names.
    /// </summary>
    private static readonly System.Collections.Hashtable attrsInfo;
    /// <summary>
    /// Created in the parameterless constructor, which the other constructor chains to, so each
    /// instance has one before any property is read.
    /// </summary>
    private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
    private System.Collections.ArrayList packagers;
    #endregion
    #region Public Properties
    public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser 
    {
        get { return lazyParser; }
    }
    #endregion
    #region Public Operators 


    public string GetEnumDescription(System.Type enumType, int val)
    {
        return Torravan.Platform.Routing.Protocols.RoutingServer.RoutingServerEnumDescription.GetDescription(enumType, val);
    }
    #endregion


    /// <summary>
    /// A key that is present counts as set, even when its value equals the default;
    /// RetrieveReference and Contains test presence, not value.
    /// </summary>
    private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();


    #region Ctors
    public EventDebugData()
    {
        lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
    }
    public EventDebugData(System.String debugMessage)
        : this()
    {
        // ReferenceId stays unset, so RetrieveReference returns null until one is assigned.
        properties["DebugMessage"] = debugMessage ;
    }
    #endregion


    #region Class Ctor
    static EventDebugData() 
    {
        attrsInfo = new System.Collections.Hashtable();
        // Same reference attribute layout as the other routing events. DebugMessage is a plain
        // string and has no codec.
        attrsInfo["ReferenceId"] = (new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof (System.Int32),"R_refID","1", false, false, true, false));
        attrsInfo["DebugMessage"] = (new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof (System.String),"R_command","17", false, false, true, false));
    }
    #endregion


    #region Public Properties



    public override System.Int32 ReferenceId
    {
        get
        {
            if (properties.Contains("ReferenceId"))
                return (System.Int32)properties["ReferenceId"];
            // An absent key yields the NullValues default for Int32, which cannot be told apart
            // from a stored value of the same number; RetrieveReference checks key presence for
            // that reason.
            return (System.Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof (System.Int32));
        }
        set
        {
            properties["ReferenceId"] = value;
        }
    }
    public override System.String DebugMessage
    {
        get
        {
            // The DebugMessage property never consults the lazy parser. A value present only in
            // raw data shows up through this[name] but not through this property.
            if (properties.Contains("DebugMessage"))
                return (System.String)properties["DebugMessage"];
            return (System.String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof (System.String));
        }
        set
        {
            properties["DebugMessage"] = value;
        }
    }

    #endregion
    #region Public Methods


    public System.Collections.IDictionary Properties
    {
        get { return properties; }
    }

    public System.Collections.IDictionary AttrsInfo
    {
        get { return attrsInfo; }
    }

    Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
    {
        get
        {
            return base.Endpoint;
        }
        set
        {
            // The setter writes the protected base field, and the getter reads it back through the
            // base virtual property.
            end_point = value;
        }
    }

    /// <summary>
    /// Replaces the RoutingServer factory description that the base field initializer assigns.
    /// </summary>
    public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
    {
        protocolDescr = pd;
    }

    public void SetProtocolId(int prot_id)
    {
        protId = prot_id;
    }

    public System.Collections.IList CustomPackagers { get { return packagers; } }

    /// <summary>
    /// Null is returned when no reference was ever stored. This keeps "unset" distinct from the
    /// default int.
    /// </summary>
    public object RetrieveReference()
    {
        return !properties.Contains("ReferenceId") ? null : ReferenceId;
    }

    public void UpdateReference(object reference)
    {
        // A null reference leaves any stored ReferenceId untouched; a non-int value throws
        // InvalidCastException at the unboxing cast.
        if (reference == null) return;
        ReferenceId = (int)reference;
    }

    #endregion
    #region Indexator




    public override object this[string name]
    {
        get
        {
            if (properties.Contains(name))
            {
                return properties[name];
            }
            else if (lazyParser.HasAttribute(name))
            {
                lazyParser.Parse(name);
                // The result is read back from properties after Parse, so this returns whatever
                // Parse stored under the name, or null if it stored nothing, since a
                // HybridDictionary returns null for a missing key.
                return properties[name];
            }
            return null;
        }
        // Names other than ReferenceId and DebugMessage are ignored. A wrong value type throws at
        // the cast.
        set
        {
            // string.Compare here is case-sensitive, so a name that differs only in case is
            // dropped like an unknown one.
            if (string.Compare(name, "ReferenceId") == 0)
            {
                properties[name] = (int)value;
            }


            if (string.Compare(name, "DebugMessage") == 0)
            {
                properties[name] = (string)value;
            }
        }


    }

    #endregion
    #region Contains

    public override bool Contains(string name) 
    {
        if (properties.Contains(name))
        {
            return true;
        }
        // A name present only in raw data counts as contained before any parse, so Contains can be
        // true while Properties still lacks the key.
        if (lazyParser.HasAttribute(name))
        {
            return true;
        }
        return false;
    }

    #endregion
    #region ToString
    public override string  ToString(bool hide, bool truncate)
    {
        // Formatting goes to the shared helper with this instance; the base ToString() passes true
        // for both flags.
        return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
    }

    #endregion
}
#endregion
}
#pragma warning restore 1591
