/*
 * Carries a request for data about an execution, identified by ExecutionId, with ReferenceId as
 * its only other field. Values live in a dictionary keyed by name and described by a static table
 * shared by all instances. Typed properties and the indexer setter write that dictionary, while
 * the indexer getter and Contains also consult the lazy parser for names not yet stored. Absent
 * fields read as the NullValues default for int.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
///<summary>
/// Asks the Universal Routing Server to return data about a previously requested process.
///</summary>
[Serializable]
internal sealed class RequestQueryExecutionData : RequestQueryExecution
    , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport
    , IUpdatableProtocolId, IReferenceable
{

    #region [. Attributes info .]

    private static readonly Hashtable attrsInfo;

    #endregion

    #region [. Constructors .]

    public RequestQueryExecutionData()
    {
        lazyParser = new CodecLazyParser(this);
    }

     /// <summary>
     /// Chains to the default constructor so the lazy parser exists, then stores ExecutionId;
     /// ReferenceId remains absent, so RetrieveReference returns null until UpdateReference or the
     /// setter stores one.
     /// </summary>
     public RequestQueryExecutionData(
         int executionId
     ) : this()
     {
         this.properties[@"ExecutionId"] = executionId;
     }

    /// <summary>
    /// Built once per type; both entries are typed int, and ExecutionId's entry uses identifier
    /// strings different from ReferenceId's.
    /// </summary>
    static RequestQueryExecutionData()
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
            // Checks presence first because an absent key reads as null, and unboxing null to int
            // would throw.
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
    /// Null means no ReferenceId was ever stored; a stored 0 is returned as 0.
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
    /// A null argument does nothing; for example, UpdateReference(5) makes both ReferenceId and
    /// RetrieveReference return 5.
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
     /// Tries stored values first, then a lazy parse when the parser holds the name, then a lookup
     /// that is null for unknown names.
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
            // Compares case-sensitively; unmatched names are silently dropped, and a value that
            // does not unbox to int throws.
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
    /// Returns true if the value is stored or still held by the lazy parser, even before any parse.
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
