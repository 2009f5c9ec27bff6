/*
 * Carries a request to cancel an execution, identified by ExecutionId, as a dictionary keyed by
 * name plus a static metadata table for the two fields ReferenceId and ExecutionId. Typed
 * properties and the indexer setter write the same dictionary, while the indexer getter and
 * Contains also consult the lazy parser for names not yet stored. Absent fields read as the
 * NullValues default for int, and RetrieveReference returns null until a reference is stored.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
///<summary>
/// Asks the Universal Routing Server to cancel a previously requested process.
///</summary>
[Serializable]
internal sealed class RequestCancelExecutionData : RequestCancelExecution
    , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport
    , IUpdatableProtocolId, IReferenceable
{

    #region [. Attributes info .]

    private static readonly Hashtable attrsInfo;

    #endregion

    #region [. Constructors .]

    public RequestCancelExecutionData()
    {
        lazyParser = new CodecLazyParser(this);
    }

     /// <summary>
     /// Chains to the default constructor for the lazy parser, then stores ExecutionId. For
     /// example, new RequestCancelExecutionData(42) gives ExecutionId 42 and leaves ReferenceId
     /// unstored, so RetrieveReference() returns null.
     /// </summary>
     public RequestCancelExecutionData(
         int executionId
     ) : this()
     {
         this.properties[@"ExecutionId"] = executionId;
     }

    /// <summary>
    /// Fills the shared table once per type; both entries are typed int, and ExecutionId's entry
    /// uses identifier strings different from ReferenceId's.
    /// </summary>
    static RequestCancelExecutionData()
    {
        attrsInfo = new Hashtable();

        attrsInfo["ReferenceId"]
            = new AttributeInfo(typeof(int), "R_refID", "1"
            , false, false
            , true, false);

        attrsInfo["ExecutionId"]
            = new AttributeInfo(typeof(int), "R_CTL_REF", "ReqReferenceID"
            , false, false
            , true, false);


    }
    #endregion
    #region [. Lazy parser .]
    private readonly CodecLazyParser lazyParser;
    public CodecLazyParser LazyParser
    {
        get { return lazyParser; }
    }
    #endregion

    #region [. Enum descriptions .]
    public string GetEnumDescription(Type enumType, int val)
    {
        return RoutingServerEnumDescription.GetDescription(enumType, val);
    }

    #endregion
    #region [. Fields .]

    #region [. Properties .]
    private readonly IDictionary properties = new HybridDictionary();

    public override int ReferenceId
    {
        get
        {
            // The presence check avoids unboxing null; an absent key yields the NullValues default
            // for int.
            if(properties.Contains("ReferenceId"))
            {
                return (int)(properties["ReferenceId"]);
            }
            return (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
properties["ReferenceId"] = value;
        }
    }

    public override int ExecutionId
    {
        get
        {
            if(properties.Contains("ExecutionId"))
            {
                return (int)(properties["ExecutionId"]);
            }
            return (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
properties["ExecutionId"] = value;
        }
    }

    #endregion

    #region [. Fields .]
    public IDictionary Properties
    {
        get { return properties; }
    }

    public IDictionary AttrsInfo
    {
        get { return attrsInfo;}
    }

    Endpoint IEndpointSupport.Endpoint
    {
        get { return Endpoint; }
        set { end_point = value; }
    }

    public void SetProtocolDescription(ProtocolDescription pd)
    {
        protocolDescr = pd;
    }

    public void SetProtocolId(int prot_id)
    {
        protId = prot_id;
    }
    #endregion

    #region [. Custom packagers .]

    private ArrayList packagers = null;

    public IList CustomPackagers
    {
        get { return packagers; }
    }

    #endregion

    #endregion

    #region [. Reference support .]

    /// <summary>
    /// Null signals that no reference was stored, which is distinct from any int value.
    /// </summary>
    public object RetrieveReference()
    {
        if(!properties.Contains("ReferenceId"))
        {
            return null;
        }
        return ReferenceId;
    }

    /// <summary>
    /// Ignores null; any other value must unbox to int or the cast throws.
    /// </summary>
    public void UpdateReference(object reference)
    {
        if (reference == null)
        {
            return;
        }
        ReferenceId = (int)reference;
    }

    #endregion
     /// <summary>
     /// The getter falls back to the lazy parser only for names not yet stored, and returns null
     /// for unknown names.
     /// </summary>
     public override object this[string name]
     {
        get
        {
			if(properties.Contains(name)){
				return properties[name];
			}

			if(lazyParser.HasAttribute(name))
			{
				lazyParser.Parse(name);
			}

            return properties[name];
        }
        set
        {
            // Matches names case-sensitively; names other than these two are ignored, and a null
            // or non-int value makes the cast throw.
            if(string.Compare(name, @"ReferenceId") == 0){
                properties[name] = (int)value;
                return;
            }
            if(string.Compare(name, @"ExecutionId") == 0){
                properties[name] = (int)value;
                return;
            }
        }
    }


    /// <summary>
    /// Returns true if the value is stored or still held by the lazy parser.
    /// </summary>
    public override bool Contains(string name)
    {
        return properties.Contains(name) || lazyParser.HasAttribute(name);
    }

    public override string ToString (bool hide, bool truncate)
    {
        return ToStringHelper.ToString(this, hide, truncate);
    }

}

}
