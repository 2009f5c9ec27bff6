using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
  /// <summary>
  /// Event data for an agent activity report. Every attribute lives in one dictionary keyed by the
  /// attribute name; an attribute never set reads back as the NullValues default for its type, not
  /// as an error.
  /// </summary>
  [Serializable]
  internal sealed class EventActivityReportData : EventActivityReport, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
  {
    /// <summary>
    /// Shared by all instances and filled once in the static constructor. Keys must match the
    /// dictionary keys used by the properties and the indexer, or a lookup by name will not find
    /// the wire metadata.
    /// </summary>
    static private readonly Hashtable attrsInfo;
    /// <summary>
    /// Created once per instance and given this object, so collection attributes can be decoded
    /// into the same dictionary the getters read.
    /// </summary>
    private readonly CodecLazyParser lazyParser;
    private ArrayList packagers;

    /////////////////////////////////////////////////
    #region IDataSupport interface
    public CodecLazyParser LazyParser
    {
      get { return lazyParser; }
    }

    /// <summary>
    /// Enum values are described through the interaction server table, so PartyType prints by name
    /// rather than by number.
    /// </summary>
    public string GetEnumDescription(Type enumType, int val)
    {
      return InteractionServerEnumDescription.GetDescription(enumType, val);
    }

    /// <summary>
    /// HybridDictionary suits the small number of attributes an event carries. Its keys compare
    /// case-sensitively, so "placeId" and "PlaceId" are different entries.
    /// </summary>
    private readonly IDictionary properties = new HybridDictionary();

    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region Various constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EventActivityReportData"/> class.
    /// </summary>
    public EventActivityReportData()
    {
      lazyParser = new CodecLazyParser(this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EventActivityReportData"/> class.
    /// </summary>
    /// <param name="proxyClientId">ID of the connection between server and client.</param>
    /// <param name="partyType">The type of a reported party.</param>
    /// <param name="tenantId">Tenant identifier of a reporting party.</param>
    /// <param name="placeId">Place identifier of a reporting party.</param>
    /// <param name="agentId">Agent identifier of a reporting party.</param>
    /// <param name="eventTime">Timestamp of the event.</param>
    /// <param name="interactionsInFocus">List of interactions that are currently in focus.</param>
    /// <param name="interactionsOutOfFocus">List of interactions that are currently out of focus.</param>
    /// <param name="extension">Interaction extensions.</param>
    /// <param name="reason">Reason of the event.</param>
    public EventActivityReportData(System.Int32 proxyClientId, PartyType partyType, System.Int32 tenantId, System.String placeId, System.String agentId, DateTime eventTime, KeyValueCollection interactionsInFocus, KeyValueCollection interactionsOutOfFocus, KeyValueCollection extension, ReasonInfo reason)
      : this()
    {
      // Stores every argument as given, nulls included. A null stays a present key, so Contains
      // reports it as set and RetrieveReference-style checks on presence see it.
      properties["ProxyClientId"] = proxyClientId;
      properties["PartyType"] = partyType;
      properties["TenantId"] = tenantId;
      properties["PlaceId"] = placeId;
      properties["AgentId"] = agentId;
      properties["EventTime"] = eventTime;
      properties["InteractionsInFocus"] = interactionsInFocus;
      properties["InteractionsOutOfFocus"] = interactionsOutOfFocus;
      properties["Extension"] = extension;
      properties["Reason"] = reason;
    }

    /// <summary>
    /// Runs once before first use of the type. Each entry pairs the property name with its wire
    /// name and numeric tag; the three key-value attributes use the key-value codec so they can be
    /// decoded later on demand.
    /// </summary>
    static EventActivityReportData()
    {
      attrsInfo = new Hashtable();
      attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
      attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
      attrsInfo["PartyType"] = new AttributeInfo(typeof(PartyType), "attr_party_type", "54", false, false, true, false);
      attrsInfo["TenantId"] = new AttributeInfo(typeof(System.Int32), "attr_tenant_id", "12", false, false, true, false);
      attrsInfo["PlaceId"] = new AttributeInfo(typeof(System.String), "attr_place_id", "11", false, false, true, false);
      attrsInfo["AgentId"] = new AttributeInfo(typeof(System.String), "attr_agent_id", "13", false, false, true, false);
      attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
      attrsInfo["InteractionsInFocus"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_interactions_in_focus", "130", false, false, true, false);
      attrsInfo["InteractionsOutOfFocus"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_interactions_out_of_focus", "131", false, false, true, false);
      attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
      // Reason has no wire name or tag and uses the shorter constructor, so it is described by its
      // own structure rather than as a single tagged value.
      attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EventActivityReportData"/> class.
    /// </summary>
    /// <param name="interactionsInFocus">List of interactions that are currently in focus.</param>
    /// <param name="interactionsOutOfFocus">List of interactions that are currently out of focus.</param>
    public EventActivityReportData(KeyValueCollection interactionsInFocus, KeyValueCollection interactionsOutOfFocus)
      : this()
    {
      // Only the two focus lists are set; every other attribute falls back to its default until
      // assigned.
      properties["InteractionsInFocus"] = interactionsInFocus;
      properties["InteractionsOutOfFocus"] = interactionsOutOfFocus;
    }

    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region Message data properties

    /// <summary>
    /// <para>Gets or sets the ReferenceId attribute.    
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.Int32.
    /// </value>

    public override int ReferenceId
    {
      get
      {
        // Presence is checked before the cast: unboxing a missing entry (null) to Int32 would
        // throw.
        if (properties.Contains("ReferenceId"))
        {
          return (System.Int32)properties["ReferenceId"];
        }
        // An absent ReferenceId reads as the Int32 default, which callers cannot tell apart from a
        // real stored value; use RetrieveReference to see whether it was set.
        return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
      }
      set { properties["ReferenceId"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the ProxyClientId attribute.    
    /// </para>
    /// <para>ID of the connection between server and client.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.Int32.
    /// </value>

    public override int ProxyClientId
    {
      get
      {
        if (properties.Contains("ProxyClientId"))
        {
          return (System.Int32)properties["ProxyClientId"];
        }
        return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
      }
      set { properties["ProxyClientId"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the PartyType attribute.    
    /// </para>
    /// <para>The type of a reported party.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.contacts.protocols.InteractionServer.PartyType.
    /// </value>

    public override PartyType PartyType
    {
      get
      {
        if (properties.Contains("PartyType"))
        {
          return (PartyType)properties["PartyType"];
        }
        return (PartyType)NullValues.GetDefault(typeof(PartyType));
      }
      set { properties["PartyType"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the TenantId attribute.    
    /// </para>
    /// <para>Tenant identifier of a reporting party.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.Int32.
    /// </value>

    public override int TenantId
    {
      get
      {
        if (properties.Contains("TenantId"))
        {
          return (System.Int32)properties["TenantId"];
        }
        return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
      }
      set { properties["TenantId"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the PlaceId attribute.    
    /// </para>
    /// <para>Place identifier of a reporting party.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.String.
    /// </value>

    public override string PlaceId
    {
      get
      {
        if (properties.Contains("PlaceId"))
        {
          return (System.String)properties["PlaceId"];
        }
        return (System.String)NullValues.GetDefault(typeof(System.String));
      }
      set { properties["PlaceId"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the AgentId attribute.    
    /// </para>
    /// <para>Agent identifier of a reporting party.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.String.
    /// </value>

    public override string AgentId
    {
      get
      {
        if (properties.Contains("AgentId"))
        {
          return (System.String)properties["AgentId"];
        }
        return (System.String)NullValues.GetDefault(typeof(System.String));
      }
      set { properties["AgentId"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the EventTime attribute.    
    /// </para>
    /// <para>Timestamp of the event.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.DateTime.
    /// </value>

    public override DateTime EventTime
    {
      get
      {
        if (properties.Contains("EventTime"))
        {
          return (System.DateTime)properties["EventTime"];
        }
        return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
      }
      set { properties["EventTime"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the InteractionsInFocus attribute.    
    /// </para>
    /// <para>List of interactions that are currently in focus.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.commons.collections.KeyValueCollection.
    /// </value>

    public override KeyValueCollection InteractionsInFocus
    {
      get
      {
        // Decode only if the parser holds raw data and nothing is stored yet. A value set through
        // the setter is therefore never overwritten by the parser.
        if (lazyParser.HasAttribute("InteractionsInFocus")
            && !properties.Contains("InteractionsInFocus"))
        {
          lazyParser.Parse("InteractionsInFocus");
        }
        // Checked again after parsing, since parsing may leave no entry.
        if (properties.Contains("InteractionsInFocus"))
        {
          return (KeyValueCollection)properties["InteractionsInFocus"];
        }
        return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
      }
      set { properties["InteractionsInFocus"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the InteractionsOutOfFocus attribute.    
    /// </para>
    /// <para>List of interactions that are currently out of focus.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.commons.collections.KeyValueCollection.
    /// </value>

    public override KeyValueCollection InteractionsOutOfFocus
    {
      get
      {
        // Same rule as InteractionsInFocus: a stored value wins over undecoded raw data.
        if (lazyParser.HasAttribute("InteractionsOutOfFocus")
            && !properties.Contains("InteractionsOutOfFocus"))
        {
          lazyParser.Parse("InteractionsOutOfFocus");
        }
        if (properties.Contains("InteractionsOutOfFocus"))
        {
          return (KeyValueCollection)properties["InteractionsOutOfFocus"];
        }
        return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
      }
      set { properties["InteractionsOutOfFocus"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the Extension attribute.    
    /// </para>
    /// <para>Interaction extensions.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.commons.collections.KeyValueCollection.
    /// </value>

    public override KeyValueCollection Extension
    {
      get
      {
        // Same lazy rule: parse only when raw data exists and no value is stored.
        if (lazyParser.HasAttribute("Extension")
            && !properties.Contains("Extension"))
        {
          lazyParser.Parse("Extension");
        }
        if (properties.Contains("Extension"))
        {
          return (KeyValueCollection)properties["Extension"];
        }
        return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
      }
      set { properties["Extension"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the Reason property.    
    /// </para>
    /// <para>Type: com.torravan.platform.contacts.protocols.InteractionServer.ReasonInfo.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.contacts.protocols.InteractionServer.ReasonInfo.
    /// </value>
    public override ReasonInfo Reason
    {
      get
      {
        if (properties.Contains("Reason"))
        {
          return (ReasonInfo)properties["Reason"];
        }
        return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
      }
      set { properties["Reason"] = value; }
    }

    /// <summary>
    /// <para>Gets the message properties dictionary.    
    /// </para>
    /// </summary>
    /// <value>
    /// Dictionary with message properties.
    /// </value>
    public IDictionary Properties { get { return properties; } }

    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region Different protected properties and methods

    /// <summary>
    /// <para>Gets the attribute info.
    /// </para>
    /// </summary>
    /// <value>
    /// Attribute info.
    /// </value>
    public IDictionary AttrsInfo { get { return attrsInfo; } }


    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region IEndpointSupport interface
    Endpoint IEndpointSupport.Endpoint
    {
      get { return Endpoint; }
      set { end_point = value; }
    }
    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region IProtocolDescriptionSupport interface
    public void SetProtocolDescription(ProtocolDescription pd)
    {
      protocolDescr = pd;
    }
    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region IUpdatableProtocolId interface
    public void SetProtocolId(int prot_id)
    {
      protId = prot_id;
    }
    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region ICustomPackageable interface
    public IList CustomPackagers
    {
      get { return packagers; }
    }
    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region IReferenceable interface
    public object RetrieveReference()
    {
      // Returns null rather than the property, so an unset reference is distinguishable from a
      // stored zero.
      if (!properties.Contains("ReferenceId"))
      {
        return null;
      }
      return ReferenceId;
    }

    /// <summary>
    /// A null reference leaves any stored ReferenceId unchanged. A boxed value of any type other
    /// than int throws on the cast.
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
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region Indexer

    public override object this[string name]
    {
      get
      {
        // A stored value wins, so the parser runs only for names not yet in the dictionary.
        if (properties.Contains(name))
        {
          return properties[name];
        }
        else if (lazyParser.HasAttribute(name))
        {
          lazyParser.Parse(name);
        }
        // Reads the dictionary again after parsing. For an unknown name the result is null, not
        // the type default the typed properties give.
        return properties[name];
      }
      set { 
        // Each known name casts to its declared type, so a wrongly typed value throws here instead
        // of breaking a later typed getter. Comparison is ordinal and case-sensitive.
        if (String.Compare(name, "ReferenceId") == 0)
        {
          properties[name] = (System.Int32)value;
          return;
        }
        if (String.Compare(name, "ProxyClientId") == 0)
        {
          properties[name] = (System.Int32)value;
          return;
        }
        if (String.Compare(name, "PartyType") == 0)
        {
          properties[name] = (PartyType)value;
          return;
        }
        if (String.Compare(name, "TenantId") == 0)
        {
          properties[name] = (System.Int32)value;
          return;
        }
        if (String.Compare(name, "PlaceId") == 0)
        {
          properties[name] = (System.String)value;
          return;
        }
        if (String.Compare(name, "AgentId") == 0)
        {
          properties[name] = (System.String)value;
          return;
        }
        if (String.Compare(name, "EventTime") == 0)
        {
          properties[name] = (DateTime)value;
          return;
        }
        if (String.Compare(name, "InteractionsInFocus") == 0)
        {
          properties[name] = (KeyValueCollection)value;
          return;
        }
        if (String.Compare(name, "InteractionsOutOfFocus") == 0)
        {
          properties[name] = (KeyValueCollection)value;
          return;
        }
        // Reason has no branch, and any other name also falls through, so the assignment is
        // silently dropped; set Reason through its property.
        if (String.Compare(name, "Extension") == 0)
        {
          properties[name] = (KeyValueCollection)value;
          return;
        }
      }
    }

    public override bool Contains(string name)
    {
      // True for raw attributes not yet decoded, so Contains can be true while Properties lacks
      // the key.
      return properties.Contains(name) || lazyParser.HasAttribute(name);
    }

    #endregion
    /////////////////////////////////////////////////

    ///////////////////////////////////////////////////
    #region ToString

    public override string ToString(bool hide, bool truncate)
    {
      return ToStringHelper.ToString(this, hide, truncate);
    }
    #endregion
    ///////////////////////////////////////////////////
  }
}
