/*
 * Concrete data holder for the RoutingServer execution-error event. Values live in a per-instance
 * dictionary keyed by attribute name. Result and Context are decoded on first read through the
 * CodecLazyParser when they are present in received data. The static attrsInfo table gives the
 * type and codec of each attribute. The indexer, Contains and the typed properties all read that
 * dictionary, and ReferenceId doubles as the IReferenceable reference.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Events
{

[System.Serializable]
#region class EventExecutionErrorData
internal sealed class EventExecutionErrorData : EventExecutionError , Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IReferenceable 
{
    #region Private Fields
    /// <summary>
    /// Built once by the static constructor and shared by all instances; its keys are the same
    /// names used in the properties dictionary.
    /// </summary>
    private static readonly System.Collections.Hashtable attrsInfo;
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
    /// A key that is missing means "not set", which differs from a stored default;
    /// RetrieveReference and Contains depend on that difference.
    /// </summary>
    private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();


    #region Ctors
    public EventExecutionErrorData()
    {
        lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
    }
    /// <summary>
    /// Chains to this() so the lazy parser exists before any value is stored. ReferenceId is left
    /// unset.
    /// </summary>
    public EventExecutionErrorData(Torravan.Platform.Commons.Collections.KeyValueCollection result, OperationContext context, System.Int32 executionId)
        : this()
    {
        properties["Result"] = result ;
        properties["Context"] = context ;
        properties["ExecutionId"] = executionId ;
    }
    #endregion


    #region Class Ctor
    static EventExecutionErrorData() 
    {
        attrsInfo = new System.Collections.Hashtable();
        attrsInfo["ReferenceId"] = (new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof (System.Int32),"R_refID","1", false, false, true, false));
        attrsInfo["Result"] = (new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection),"R_result","16", false, false, true, false));
        attrsInfo["Context"] = (new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Protocol.RoutingServer.Internal.OperationContextCodec>(typeof (OperationContext),"Context","Context", false, false, true, false));
        attrsInfo["ExecutionId"] = (new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof (System.Int32),"R_CTL_REF","ReqReferenceID", false, false, true, false));
    }
    #endregion


    #region Public Properties



    /// <summary>
    /// Has no lazy parsing, unlike Result. If no value is stored it returns the NullValues default
    /// for Int32.
    /// </summary>
    public override System.Int32 ReferenceId
    {
        get
        {
            if (properties.Contains("ReferenceId"))
                return (System.Int32)properties["ReferenceId"];
            return (System.Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof (System.Int32));
        }
        set
        {
            properties["ReferenceId"] = value;
        }
    }
    public override Torravan.Platform.Commons.Collections.KeyValueCollection Result
    {
        get
        {
            // Parses only when the encoded data holds the attribute and no value is stored yet. A
            // value set through the setter is therefore never overwritten by decoding, and
            // decoding is not repeated once a value exists.
            if (lazyParser.HasAttribute("Result") && !properties.Contains("Result")) 
            {
                 lazyParser.Parse("Result");
            }
            if (properties.Contains("Result"))
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Result"];
            return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection));
        }
        set
        {
            properties["Result"] = value;
        }
    }
    /// <summary>
    /// Follows the same lazy pattern as Result.
    /// </summary>
    public override Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext Context
    {
        get
        {
            if (lazyParser.HasAttribute("Context") && !properties.Contains("Context")) 
            {
                 lazyParser.Parse("Context");
            }
            if (properties.Contains("Context"))
                return (OperationContext)properties["Context"];
            return (OperationContext)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof (OperationContext));
        }
        set
        {
            properties["Context"] = value;
        }
    }
    public override System.Int32 ExecutionId
    {
        get
        {
            if (properties.Contains("ExecutionId"))
                return (System.Int32)properties["ExecutionId"];
            return (System.Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof (System.Int32));
        }
        set
        {
            properties["ExecutionId"] = value;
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

    /// <summary>
    /// Explicit implementation: the getter reads the inherited Endpoint, and the setter writes the
    /// protected end_point field behind it.
    /// </summary>
    Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
    {
        get
        {
            return base.Endpoint;
        }
        set
        {
            end_point = value;
        }
    }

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
    /// Returns null when no ReferenceId is stored, not the default 0, so callers can tell an unset
    /// reference from a zero one.
    /// </summary>
    public object RetrieveReference()
    {
        return !properties.Contains("ReferenceId") ? null : ReferenceId;
    }

    /// <summary>
    /// A null reference is ignored; a value that is not a boxed int throws InvalidCastException
    /// when unboxed.
    /// </summary>
    public void UpdateReference(object reference)
    {
        if (reference == null) return;
        ReferenceId = (int)reference;
    }

    #endregion
    #region Indexator




    public override object this[string name]
    {
        // Stored values come first; otherwise the attribute is parsed from the encoded data and
        // then read back, and an unknown name gives null.
        get
        {
            if (properties.Contains(name))
            {
                return properties[name];
            }
            else if (lazyParser.HasAttribute(name))
            {
                lazyParser.Parse(name);
                return properties[name];
            }
            return null;
        }
        // Only the four attribute names are accepted; comparison is case-sensitive, so "result" is
        // silently ignored. Casts throw for a value of the wrong type, and a null for
        // "ReferenceId" or "ExecutionId" throws when unboxed.
        set
        {
            if (string.Compare(name, "ReferenceId") == 0)
            {
                properties[name] = (int)value;
            }


            if (string.Compare(name, "Result") == 0)
            {
                properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
            }


            if (string.Compare(name, "Context") == 0)
            {
                properties[name] = (Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext)value;
            }


            if (string.Compare(name, "ExecutionId") == 0)
            {
                properties[name] = (int)value;
            }
        }


    }

    #endregion
    #region Contains

    /// <summary>
    /// Returns true when a value is stored or present in the encoded data, without parsing it.
    /// </summary>
    public override bool Contains(string name) 
    {
        if (properties.Contains(name))
        {
            return true;
        }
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
        return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
    }

    #endregion
}
#endregion
}
#pragma warning restore 1591
