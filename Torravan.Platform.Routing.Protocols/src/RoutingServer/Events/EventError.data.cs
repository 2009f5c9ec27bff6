/*
 * Holds the fields of a routing server error event in a dictionary keyed by name, so each value is
 * either present, absent, or not yet decoded. A static table describes each field name, its CLR
 * type and codec details. Typed properties, the string indexer and Contains all read and write the
 * same instance dictionary. Context and Result can stay encoded until first read: their getters
 * and the indexer ask the lazy parser whether it holds the attribute, and call Parse before
 * looking again. Missing fields read as the NullValues default for their type, and
 * RetrieveReference and Contains let callers tell absence apart from a stored value.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Events
{
///<summary>
/// Universal Routing Server has encountered an unexpected situation.
///</summary>
[Serializable]
internal sealed class EventErrorData : EventError
    , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport
    , IUpdatableProtocolId, IReferenceable
{

    #region [. Attributes info .]

    /// <summary>
    /// Shared by all instances and filled once in the static constructor. It maps each property
    /// name to an AttributeInfo giving its CLR type, two string identifiers and four flags, and
    /// AttrsInfo returns it.
    /// </summary>
    private static readonly Hashtable attrsInfo;

    #endregion

    #region [. Constructors .]

    /// <summary>
    /// Creates the lazy parser bound to this instance; the field-setting constructor chains here so
    /// the parser exists before any value is stored.
    /// </summary>
    public EventErrorData()
    {
        lazyParser = new CodecLazyParser(this);
    }

     /// <summary>
     /// Stores every argument under its property name, nulls included, so Contains reports all
     /// eleven fields as present and string or object getters return a passed null rather than the
     /// NullValues default. ReferenceId is not a parameter and stays absent until something sets
     /// it.
     /// </summary>
     public EventErrorData(
         int clientId
         , string tServer
         , string routingPoint
         , string path
         , string timestamp
         , Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus routingPointStatus
         , Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode errorCode
         , string errorMessage
         , string message
         , Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext context
         , Torravan.Platform.Commons.Collections.KeyValueCollection result
     ) : this()
     {
         this.properties[@"ClientId"] = clientId;
         this.properties[@"TServer"] = tServer;
         this.properties[@"RoutingPoint"] = routingPoint;
         this.properties[@"Path"] = path;
         this.properties[@"Timestamp"] = timestamp;
         this.properties[@"RoutingPointStatus"] = routingPointStatus;
         this.properties[@"ErrorCode"] = errorCode;
         this.properties[@"ErrorMessage"] = errorMessage;
         this.properties[@"Message"] = message;
         this.properties[@"Context"] = context;
         this.properties[@"Result"] = result;
     }

    /// <summary>
    /// Runs once per type before first use, so every instance shares the same metadata; its keys
    /// are the same strings the properties and the indexer use for the instance dictionary.
    /// </summary>
    static EventErrorData()
    {
        attrsInfo = new Hashtable();

        // ReferenceId has an entry like the other fields but is filled only through its setter,
        // the indexer or UpdateReference.
        attrsInfo["ReferenceId"]
            = new AttributeInfo(typeof(int), "R_refID", "1"
            , false, false
            , true, false);

        attrsInfo["ClientId"]
            = new AttributeInfo(typeof(int), "R_client_number", "12"
            , false, false
            , true, false);

        attrsInfo["TServer"]
            = new AttributeInfo(typeof(System.String), "R_tserver", "3"
            , false, false
            , true, false);

        attrsInfo["RoutingPoint"]
            = new AttributeInfo(typeof(System.String), "R_cdn", "4"
            , false, false
            , true, false);

        attrsInfo["Path"]
            = new AttributeInfo(typeof(System.String), "R_path", "5"
            , false, false
            , true, false);

        attrsInfo["Timestamp"]
            = new AttributeInfo(typeof(System.String), "R_time", "6"
            , false, false
            , true, false);

        attrsInfo["RoutingPointStatus"]
            = new AttributeInfo(typeof(Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus), "R_cdn_status", "8"
            , false, false
            , true, false);

        attrsInfo["ErrorCode"]
            = new AttributeInfo(typeof(Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode), "R_ErrorCode", "9"
            , false, false
            , true, false);

        attrsInfo["ErrorMessage"]
            = new AttributeInfo(typeof(System.String), "R_ErrorMessage", "10"
            , false, false
            , true, false);

        attrsInfo["Message"]
            = new AttributeInfo(typeof(System.String), "R_Message", "11"
            , false, false
            , true, false);

        // Context and Result are the only entries built with CodecAttributeInfo, which names a
        // codec type for their structured values; they are also the only typed properties whose
        // getters consult the lazy parser.
        attrsInfo["Context"]
            = new CodecAttributeInfo<Torravan.Platform.Routing.Protocol.RoutingServer.Internal.OperationContextCodec>(typeof(Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext), "Context", "Context"
            , false, false
            , true, false);

        attrsInfo["Result"]
            = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "R_result", "16"
            , false, false
            , true, false);


    }
    #endregion
    #region [. Lazy parser .]
    /// <summary>
    /// Assigned once in the default constructor; its HasAttribute and Parse calls are how getters,
    /// the indexer and Contains reach values not yet in the properties dictionary.
    /// </summary>
    private readonly CodecLazyParser lazyParser;
    public CodecLazyParser LazyParser
    {
        get { return lazyParser; }
    }
    #endregion

    #region [. Enum descriptions .]
    /// <summary>
    /// Delegates to RoutingServerEnumDescription so enum values of this protocol are described by
    /// one shared lookup.
    /// </summary>
    public string GetEnumDescription(Type enumType, int val)
    {
        return RoutingServerEnumDescription.GetDescription(enumType, val);
    }

    #endregion
    #region [. Fields .]

    #region [. Properties .]
    /// <summary>
    /// Instance store for every field value, keyed by property name; a key that was never assigned
    /// stays absent, which is what Contains and RetrieveReference test.
    /// </summary>
    private readonly IDictionary properties = new HybridDictionary();

    /// <summary>
    /// Checks for the key before casting, because an absent key reads as null from the dictionary
    /// and unboxing null to int would throw; when the key is absent it returns the NullValues
    /// default for int instead.
    /// </summary>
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

    public override int ClientId
    {
        get
        {
            if(properties.Contains("ClientId"))
            {
                return (int)(properties["ClientId"]);
            }
            return (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
properties["ClientId"] = value;
        }
    }

    /// <summary>
    /// A stored null is returned as null; only an absent key falls back to the NullValues default
    /// for string, and the same holds for the other string fields.
    /// </summary>
    public override System.String TServer
    {
        get
        {
            if(properties.Contains("TServer"))
            {
                return (System.String)(properties["TServer"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["TServer"] = value;
        }
    }

    public override System.String RoutingPoint
    {
        get
        {
            if(properties.Contains("RoutingPoint"))
            {
                return (System.String)(properties["RoutingPoint"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["RoutingPoint"] = value;
        }
    }

    public override System.String Path
    {
        get
        {
            if(properties.Contains("Path"))
            {
                return (System.String)(properties["Path"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["Path"] = value;
        }
    }

    public override System.String Timestamp
    {
        get
        {
            if(properties.Contains("Timestamp"))
            {
                return (System.String)(properties["Timestamp"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["Timestamp"] = value;
        }
    }

    /// <summary>
    /// Enum values are stored boxed, and the direct cast expects the value under this key to be of
    /// this enum type, which the setter and the indexer ensure.
    /// </summary>
    public override Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus RoutingPointStatus
    {
        get
        {
            if(properties.Contains("RoutingPointStatus"))
            {
                return (Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus)(properties["RoutingPointStatus"]);
            }
            return (Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus)NullValues.GetDefault(typeof(Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus));
        }
        set
        {
properties["RoutingPointStatus"] = value;
        }
    }

    public override Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode ErrorCode
    {
        get
        {
            if(properties.Contains("ErrorCode"))
            {
                return (Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode)(properties["ErrorCode"]);
            }
            return (Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode)NullValues.GetDefault(typeof(Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode));
        }
        set
        {
properties["ErrorCode"] = value;
        }
    }

    public override System.String ErrorMessage
    {
        get
        {
            if(properties.Contains("ErrorMessage"))
            {
                return (System.String)(properties["ErrorMessage"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["ErrorMessage"] = value;
        }
    }

    public override System.String Message
    {
        get
        {
            if(properties.Contains("Message"))
            {
                return (System.String)(properties["Message"]);
            }
            return (System.String)NullValues.GetDefault(typeof(System.String));
        }
        set
        {
properties["Message"] = value;
        }
    }

    /// <summary>
    /// When the lazy parser has Context and the dictionary does not, Parse runs first. The
    /// dictionary is then checked again, so a parsed value is returned only if Parse stored it
    /// under this key; otherwise the getter returns the NullValues default.
    /// </summary>
    public override Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext Context
    {
        get
        {
			if (lazyParser.HasAttribute("Context") && !properties.Contains("Context"))
			{
				lazyParser.Parse("Context");
			}

			if(properties.Contains("Context"))
            {
                return (Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext)(properties["Context"]);
            }
            return (Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext)NullValues.GetDefault(typeof(Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext));
        }
        set
        {
properties["Context"] = value;
        }
    }

    /// <summary>
    /// Follows the same lazy pattern as Context; once a value sits in the dictionary, later reads
    /// skip the parser, so a value set here takes precedence over any still-encoded one.
    /// </summary>
    public override Torravan.Platform.Commons.Collections.KeyValueCollection Result
    {
        get
        {
			if (lazyParser.HasAttribute("Result") && !properties.Contains("Result"))
			{
				lazyParser.Parse("Result");
			}

			if(properties.Contains("Result"))
            {
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["Result"]);
            }
            return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
        }
        set
        {
properties["Result"] = value;
        }
    }

    #endregion

    #region [. Fields .]
    /// <summary>
    /// Returns the live dictionary, not a copy, so writes through it bypass the typed setters and
    /// the indexer's casts.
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
    /// Reads through the inherited Endpoint property but writes the inherited end_point field
    /// directly.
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
    /// Returns null when ReferenceId was never stored, so callers can tell an unset reference from
    /// a stored default value; otherwise it returns the boxed int.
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
    /// A null reference leaves ReferenceId untouched; any other value must unbox to int or the cast
    /// throws. For example, UpdateReference(7) followed by RetrieveReference() returns 7.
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
     /// Reads any name by trying stored values first, then a lazy parse if the parser holds the
     /// name, and finally a plain dictionary lookup that yields null for unknown names.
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

            // Looked up again after the parse; the result is null when the name is unknown or
            // parsing stored nothing.
            return properties[name];
        }
        set
        {
            // string.Compare is case-sensitive, so only exact property names are accepted; any
            // other name, such as "clientid", is silently ignored. Each cast rejects values of the
            // wrong type, and casting null to int throws.
            if(string.Compare(name, @"ReferenceId") == 0){
                properties[name] = (int)value;
                return;
            }
            if(string.Compare(name, @"ClientId") == 0){
                properties[name] = (int)value;
                return;
            }
            if(string.Compare(name, @"TServer") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"RoutingPoint") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"Path") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"Timestamp") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"RoutingPointStatus") == 0){
                properties[name] = (Torravan.Platform.Routing.Protocols.RoutingServer.RoutingPointStatus)value;
                return;
            }
            if(string.Compare(name, @"ErrorCode") == 0){
                properties[name] = (Torravan.Platform.Routing.Protocols.RoutingServer.ErrorCode)value;
                return;
            }
            if(string.Compare(name, @"ErrorMessage") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"Message") == 0){
                properties[name] = (System.String)value;
                return;
            }
            if(string.Compare(name, @"Context") == 0){
                properties[name] = (Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext)value;
                return;
            }
            if(string.Compare(name, @"Result") == 0){
                properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                return;
            }
        }
    }


    /// <summary>
    /// Returns true both for values already stored and for attributes the lazy parser still holds,
    /// so it can be true before the value has been decoded.
    /// </summary>
    public override bool Contains(string name)
    {
        return properties.Contains(name) || lazyParser.HasAttribute(name);
    }

    /// <summary>
    /// Formatting is left to ToStringHelper, with hide and truncate passed through unchanged.
    /// </summary>
    public override string ToString (bool hide, bool truncate)
    {
        return ToStringHelper.ToString(this, hide, truncate);
    }

}

}
