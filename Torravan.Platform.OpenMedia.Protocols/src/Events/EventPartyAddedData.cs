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
  /// Event data for a party added to an interaction, built on the same dictionary and lazy-parser
  /// scheme. Only Extension is decoded on demand.
  /// </summary>
  [Serializable]
  internal sealed class EventPartyAddedData : EventPartyAdded, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
  {
    static private readonly Hashtable attrsInfo;
    private readonly CodecLazyParser lazyParser;
    private ArrayList packagers;

    /////////////////////////////////////////////////
    #region IDataSupport interface
    public CodecLazyParser LazyParser
    {
      get { return lazyParser; }
    }

    /// <summary>
    /// Enum values such as Operation are described through the interaction server table.
    /// </summary>
    public string GetEnumDescription(Type enumType, int val)
    {
      return InteractionServerEnumDescription.GetDescription(enumType, val);
    }

    /// <summary>
    /// Case-sensitive keys; a missing key means the attribute was never set.
    /// </summary>
    private readonly IDictionary properties = new HybridDictionary();

    #endregion
    /////////////////////////////////////////////////

    /////////////////////////////////////////////////
    #region Various constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EventPartyAddedData"/> class.
    /// </summary>
    public EventPartyAddedData()
    {
      lazyParser = new CodecLazyParser(this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EventPartyAddedData"/> class.
    /// </summary>
    /// <param name="proxyClientId">ID of the connection between server and client.</param>
    /// <param name="operation">Operation flags.</param>
    /// <param name="eventTime">Timestamp of the event.</param>
    /// <param name="submittedToRouterAt">Timestamp of the interaction queue submission.</param>
    /// <param name="initialInFocusState">Initial focus state of interaction for the party.</param>
    /// <param name="interaction">Information on the interaction.</param>
    /// <param name="actor">Information on the actor associated with the event.</param>
    /// <param name="party">Information on the added party.</param>
    /// <param name="reason">Reason of the event.</param>
    /// <param name="extension">User defined key-values that should be associated with the interaction.</param>
    public EventPartyAddedData(System.Int32 proxyClientId, InteractionOperation operation, DateTime eventTime, DateTime submittedToRouterAt, System.Boolean initialInFocusState, InteractionProperties interaction, ActorInfo actor, PartyInfo party, ReasonInfo reason, KeyValueCollection extension)
      : this()
    {
      // Arguments are stored as given; null objects stay present keys.
      properties["ProxyClientId"] = proxyClientId;
      properties["Operation"] = operation;
      properties["EventTime"] = eventTime;
      properties["SubmittedToRouterAt"] = submittedToRouterAt;
      properties["InitialInFocusState"] = initialInFocusState;
      properties["Interaction"] = interaction;
      properties["Actor"] = actor;
      properties["Party"] = party;
      properties["Reason"] = reason;
      properties["Extension"] = extension;
    }

    /// <summary>
    /// Filled once per type. Interaction, Actor, Party and Reason have no wire name or tag and use
    /// the shorter constructor, so they are carried as structures; the rest have numeric tags.
    /// </summary>
    static EventPartyAddedData()
    {
      attrsInfo = new Hashtable();
      attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
      attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
      attrsInfo["Operation"] = new AttributeInfo(typeof(InteractionOperation), "attr_operation", "70", false, false, true, false);
      attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
      attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
      attrsInfo["InitialInFocusState"] = new AttributeInfo(typeof(System.Boolean), "attr_initial_in_focus_state", "132", false, false, true, false);
      attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
      attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
      attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
      attrsInfo["Party"] = new AttributeInfo(typeof(PartyInfo), "Party", "", false, true);
      attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EventPartyAddedData"/> class.
    /// </summary>
    /// <param name="eventTime">Timestamp of the event.</param>
    /// <param name="interaction">Information on the interaction.</param>
    /// <param name="actor">Information on the actor associated with the event.</param>
    /// <param name="party">Information on the added party.</param>
    /// <param name="reason">Reason of the event.</param>
    public EventPartyAddedData(DateTime eventTime, InteractionProperties interaction, ActorInfo actor, PartyInfo party, ReasonInfo reason)
      : this()
    {
      // ProxyClientId, Operation, SubmittedToRouterAt, InitialInFocusState and Extension stay
      // unset and read as defaults.
      properties["EventTime"] = eventTime;
      properties["Interaction"] = interaction;
      properties["Actor"] = actor;
      properties["Party"] = party;
      properties["Reason"] = reason;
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
        // Checked before the unboxing cast, which would throw on a missing entry.
        if (properties.Contains("ReferenceId"))
        {
          return (System.Int32)properties["ReferenceId"];
        }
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
    /// <para>Gets or sets the Operation attribute.    
    /// </para>
    /// <para>Operation flags.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.contacts.protocols.InteractionServer.InteractionOperation.
    /// </value>

    public override InteractionOperation Operation
    {
      get
      {
        if (properties.Contains("Operation"))
        {
          return (InteractionOperation)properties["Operation"];
        }
        return (InteractionOperation)NullValues.GetDefault(typeof(InteractionOperation));
      }
      set { properties["Operation"] = value; }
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
    /// <para>Gets or sets the SubmittedToRouterAt attribute.    
    /// </para>
    /// <para>Timestamp of the interaction queue submission.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.DateTime.
    /// </value>

    public override DateTime SubmittedToRouterAt
    {
      get
      {
        if (properties.Contains("SubmittedToRouterAt"))
        {
          return (System.DateTime)properties["SubmittedToRouterAt"];
        }
        return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
      }
      set { properties["SubmittedToRouterAt"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the InitialInFocusState attribute.    
    /// </para>
    /// <para>Initial focus state of interaction for the party.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: System.Boolean.
    /// </value>

    public override bool InitialInFocusState
    {
      get
      {
        if (properties.Contains("InitialInFocusState"))
        {
          return (System.Boolean)properties["InitialInFocusState"];
        }
        // An unset flag reads as false, the Boolean default, the same as an explicit false.
        return (System.Boolean)NullValues.GetDefault(typeof(System.Boolean));
      }
      set { properties["InitialInFocusState"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the Interaction property.    
    /// </para>
    /// <para>Type: com.torravan.platform.contacts.protocols.InteractionServer.InteractionProperties.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.contacts.protocols.InteractionServer.InteractionProperties.
    /// </value>
    public override InteractionProperties Interaction
    {
      get
      {
        if (properties.Contains("Interaction"))
        {
          return (InteractionProperties)properties["Interaction"];
        }
        return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
      }
      set { properties["Interaction"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the Actor property.    
    /// </para>
    /// <para>Type: com.torravan.platform.contacts.protocols.InteractionServer.ActorInfo.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.contacts.protocols.InteractionServer.ActorInfo.
    /// </value>
    public override ActorInfo Actor
    {
      get
      {
        if (properties.Contains("Actor"))
        {
          return (ActorInfo)properties["Actor"];
        }
        return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
      }
      set { properties["Actor"] = value; }
    }

    /// <summary>
    /// <para>Gets or sets the Party property.    
    /// </para>
    /// <para>Type: com.torravan.platform.contacts.protocols.InteractionServer.PartyInfo.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.contacts.protocols.InteractionServer.PartyInfo.
    /// </value>
    public override PartyInfo Party
    {
      get
      {
        if (properties.Contains("Party"))
        {
          return (PartyInfo)properties["Party"];
        }
        return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
      }
      set { properties["Party"] = value; }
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
    /// <para>Gets or sets the Extension attribute.    
    /// </para>
    /// <para>User defined key-values that should be associated with the interaction.
    /// </para>
    /// </summary>
    /// <value>
    /// Type: com.torravan.platform.commons.collections.KeyValueCollection.
    /// </value>

    public override KeyValueCollection Extension
    {
      get
      {
        // Parse only when raw data exists and nothing is stored, so an assigned Extension is never
        // replaced by decoded data.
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
      // Null means no ReferenceId was ever stored, unlike the property, which would return the
      // Int32 default.
      if (!properties.Contains("ReferenceId"))
      {
        return null;
      }
      return ReferenceId;
    }

    /// <summary>
    /// Null leaves the stored value untouched; a non-int value throws on the cast.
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
        // A stored value takes precedence; parsing happens only for names still undecoded.
        if (properties.Contains(name))
        {
          return properties[name];
        }
        else if (lazyParser.HasAttribute(name))
        {
          lazyParser.Parse(name);
        }
        // Unknown names give null here rather than a type default.
        return properties[name];
      }
      set { 
        // Known names cast to their declared type so a wrong type throws at assignment. Matching
        // is ordinal and case-sensitive.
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
        if (String.Compare(name, "Operation") == 0)
        {
          properties[name] = (InteractionOperation)value;
          return;
        }
        if (String.Compare(name, "EventTime") == 0)
        {
          properties[name] = (DateTime)value;
          return;
        }
        if (String.Compare(name, "SubmittedToRouterAt") == 0)
        {
          properties[name] = (DateTime)value;
          return;
        }
        if (String.Compare(name, "InitialInFocusState") == 0)
        {
          properties[name] = (System.Boolean)value;
          return;
        }
        // Interaction, Actor, Party, Reason and unknown names have no branch, so assigning them
        // here is silently ignored; use the typed properties.
        if (String.Compare(name, "Extension") == 0)
        {
          properties[name] = (KeyValueCollection)value;
          return;
        }
      }
    }

    public override bool Contains(string name)
    {
      // Also true for attributes still held undecoded by the parser, which Properties does not yet
      // show.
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
