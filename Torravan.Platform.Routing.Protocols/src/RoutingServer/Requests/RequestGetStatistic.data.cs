/*
 * Carries a statistics request with three string fields, Tenant, Targets and Statistic, plus
 * ReferenceId. These are stored in a dictionary keyed by name and described by a static metadata
 * table shared by all instances. Typed properties and the indexer setter write that dictionary,
 * while the indexer getter and Contains also consult the lazy parser for names not yet stored.
 * Absent strings read as the NullValues default for string, and an absent ReferenceId reads as the
 * int default.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
///<summary>
/// sent from a client to the server to obtain statistical information.
///</summary>
[Serializable]
internal sealed class RequestGetStatisticData : RequestGetStatistic
    , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport
    , IUpdatableProtocolId, IReferenceable
{

    #region [. Attributes info .]

    private static readonly Hashtable attrsInfo;

    #endregion

    #region [. Constructors .]

    public RequestGetStatisticData()
    {
        lazyParser = new CodecLazyParser(this);
    }

     /// <summary>
     /// Stores all three arguments, nulls included, so each counts as present and reads back as
     /// passed rather than as the NullValues default; ReferenceId stays absent.
     /// </summary>
     public RequestGetStatisticData(
         string tenant
         , string targets
         , string statistic
     ) : this()
     {
         this.properties[@"Tenant"] = tenant;
         this.properties[@"Targets"] = targets;
         this.properties[@"Statistic"] = statistic;
     }

    /// <summary>
    /// Runs once per type; its keys are the same strings the properties and indexer use, since
    /// AttrsInfo hands this one table out for every instance.
    /// </summary>
    static RequestGetStatisticData()
    {
        attrsInfo = new Hashtable();

        attrsInfo["ReferenceId"]
            = new AttributeInfo(typeof(int), "R_refID", "1"
            , false, false
            , true, false);

        // For the three string fields both identifier strings are equal, unlike the entry for
        // ReferenceId.
        attrsInfo["Tenant"]
            = new AttributeInfo(typeof(System.String), "CustomerID", "CustomerID"
            , false, false
            , true, false);

        attrsInfo["Targets"]
            = new AttributeInfo(typeof(System.String), "TargetList", "TargetList"
            , false, false
            , true, false);

        attrsInfo["Statistic"]
            = new AttributeInfo(typeof(System.String), "Statistic", "Statistic"
            , false, false
            , true, false);


    }
    #endregion
    #region [. Lazy parser .]
    /// <summary>
    /// Created once per instance in the default constructor and used by the indexer getter and
    /// Contains.
    /// </summary>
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

    public override System.String Tenant
    {
        get
        {
            // A stored null is returned as null; only an absent key uses the NullValues default.
            if(properties.Contains("Tenant"))
            {
                return (System.String)(properties["Tenant"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["Tenant"] = value;
        }
    }

    public override System.String Targets
    {
        get
        {
            if(properties.Contains("Targets"))
            {
                return (System.String)(properties["Targets"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["Targets"] = value;
        }
    }

    public override System.String Statistic
    {
        get
        {
            if(properties.Contains("Statistic"))
            {
                return (System.String)(properties["Statistic"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["Statistic"] = value;
        }
    }

    #endregion

    #region [. Fields .]
    /// <summary>
    /// Returns the live dictionary, not a copy, so writes through it skip the setter casts.
    /// </summary>
    public IDictionary Properties
    {
        get { return properties; }
    }

    public IDictionary AttrsInfo
    {
        get { return attrsInfo;}
    }

    /// <summary>
    /// Reads the inherited Endpoint property and writes the inherited end_point field.
    /// </summary>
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
    /// Returns null when no ReferenceId is stored, so an unset reference can be told apart from a
    /// stored default.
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
    /// Null is ignored; any other value must unbox to int.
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
     /// Stored values win; otherwise the lazy parser may parse the name, and the final lookup gives
     /// null for names that are neither stored nor parsed.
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
            // Accepts exact, case-sensitive names only: this["tenant"] = "x" changes nothing,
            // while this["Tenant"] = "x" stores the value. A non-string value for a string field
            // makes the cast throw.
            if(string.Compare(name, @"ReferenceId") == 0){
                properties[name] = (int)value;
                return;
            }
            if(string.Compare(name, @"Tenant") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"Targets") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"Statistic") == 0){
                properties[name] = (System.String)value;
                return;
            }
        }
    }


    /// <summary>
    /// Returns true for stored values and for names the lazy parser still holds.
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
