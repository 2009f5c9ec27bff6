namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Agent
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
  using Torravan.Platform.Commons.Protocols;
  using Torravan.Platform.Commons.Protocols.Internal;
  using Torravan.Platform.Commons.Collections;



  /* ------------------------------------------------------------
  Description : Implementation of the RequestAgentReadyData class.
  ------------------------------------------------------------ */
	[Serializable]
	sealed internal class RequestAgentReadyData : RequestAgentReady, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
    /// <summary>
    /// Created in every constructor and never replaced, so Reasons, Extensions, the indexer and
    /// Contains can call it without a null check.
    /// </summary>
    private readonly CodecLazyParser _lazyParser;
    /// <summary>
    /// Never assigned in this class, so CustomPackagers returns null unless a base class or decoder
    /// sets it.
    /// </summary>
    private ArrayList packagers;

    public CodecLazyParser LazyParser { get { return _lazyParser; } }

    /// <summary>
    /// Retrieves a description for the specified enumeration value
    /// </summary>
    /// <param name="enumType"><see cref="Type"/> to retreive a description for</param>
    /// <param name="val">int value of the specified enumeration <see cref="Type"/></param>
    /// <returns>Value of <see cref="DescriptionAttribute"/> or <paramref name="val"/>.ToString() if the attribute is not found</returns>
    public string GetEnumDescription(Type enumType, int val)
    {
      return TServerEnumDescription.GetDescription(enumType, val);
    }

    /// <summary>
    /// Only keys present here count as set; ToString and RetrieveReference tell "unset" from "set
    /// to default" by key presence, so getters never store defaults.
    /// </summary>
    private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// No arguments constructor, mainly used by automatic message decoding
		/// </summary>
		public RequestAgentReadyData():base()
		{
      _lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Full constructor, added automatically for now, to ease use of messages
		/// </summary>
		/// <param name="thisDN">Position in which a logged-in agent is to be in the Ready state. (Line=%s)</param>
		/// <param name="agentWorkMode">Optional. Specifies the agent work mode.</param>
		/// <param name="thisQueue">Specifies the skill to be set for an agent.</param>
		/// <param name="reasons">User-defined reasons regarding agent status. Starts with the item template applied in
		/// TRequestAgentLogin.
		/// For more information, refer to Management Framework Technical Reference: Agent's Workspace.</param>
		/// <param name="extensions">Optional. Extension attributes and their values.</param>

		public RequestAgentReadyData(string thisDN, AgentWorkMode agentWorkMode, string thisQueue, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			// Keys are stored even when the argument is null, so a null reasons or extensions here
			// counts as present and is never lazily parsed afterwards.
			properties["ThisDN"] = thisDN;
			properties["AgentWorkMode"] = agentWorkMode;
			properties["ThisQueue"] = thisQueue;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
		/// <summary>
		/// The table is shared by every instance and keyed by the same property names the indexer
		/// and getters use; a new field needs an entry here and a matching indexer case.
		/// </summary>
		static RequestAgentReadyData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(System.String), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		/// <summary>
		/// Constructor with mandatory parameters.
		/// Added automatically for now, to ease creation of message with mandatory fields. You still
    /// need to add optional fields manually.
		/// </summary>
		/// <param name="thisDN">Position in which a logged-in agent is to be in the Ready state. (Line=%s)</param>
		/// <param name="agentWorkMode">Optional. Specifies the agent work mode.</param>

		public RequestAgentReadyData(string thisDN, AgentWorkMode agentWorkMode)
			: this()
		{
			properties["ThisDN"] = thisDN;
			properties["AgentWorkMode"] = agentWorkMode;
		}
    /// <summary>
    /// Gets or sets the value of field ReferenceID.<br/>
    /// Available since release 8.0.000.14.
    /// </summary>
    public override int ReferenceID
    {
      get
      {
        // An unset ReferenceID reads as the type default, which cannot be told from an explicit
        // zero; RetrieveReference checks the key instead.
        if (properties.Contains("ReferenceID"))
        {
          return (int) properties["ReferenceID"];
        }
        return (int) NullValues.GetDefault(typeof(int));
      }
      set
      {
        properties["ReferenceID"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of field ThisDN.<br/>
    /// Position in which a logged-in agent is to be in the Ready state. (Line=%s)
    /// </summary>
    public override string ThisDN
    {
      get
      {
        if (properties.Contains("ThisDN"))
        {
          return (string) properties["ThisDN"];
        }
        return (string) NullValues.GetDefault(typeof(string));
      }
      set
      {
        properties["ThisDN"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of field AgentWorkMode.<br/>
    /// Optional. Specifies the agent work mode.
    /// </summary>
    public override AgentWorkMode AgentWorkMode
    {
      get
      {
        if (properties.Contains("AgentWorkMode"))
        {
          return (AgentWorkMode) properties["AgentWorkMode"];
        }
        return (AgentWorkMode) NullValues.GetDefault(typeof(AgentWorkMode));
      }
      set
      {
        properties["AgentWorkMode"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of field ThisQueue.<br/>
    /// Specifies the skill to be set for an agent.
    /// </summary>
    public override string ThisQueue
    {
      get
      {
        if (properties.Contains("ThisQueue"))
        {
          return (string) properties["ThisQueue"];
        }
        return (string) NullValues.GetDefault(typeof(string));
      }
      set
      {
        properties["ThisQueue"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of field Reasons.<br/>
    /// User-defined reasons regarding agent status. Starts with the item template applied in
    /// TRequestAgentLogin.
    /// For more information, refer to Management Framework Technical Reference: Agent's Workspace.
    /// </summary>
    public override KeyValueCollection Reasons
    {
      get
      {
        // Packed fields are decoded only on first read; once a value is in the dictionary,
        // including one set by the setter, the packed copy is no longer consulted.
        if (_lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) _lazyParser.Parse("Reasons");

        if (properties.Contains("Reasons"))
        {
          return (KeyValueCollection) properties["Reasons"];
        }
        return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
      }
      set
      {
        properties["Reasons"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of field Extensions.<br/>
    /// Optional. Extension attributes and their values.
    /// </summary>
    public override KeyValueCollection Extensions
    {
      get
      {
        if (_lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) _lazyParser.Parse("Extensions");

        if (properties.Contains("Extensions"))
        {
          return (KeyValueCollection) properties["Extensions"];
        }
        return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
      }
      set
      {
        properties["Extensions"] = value;
      }
    }

    public IDictionary Properties
    {
      get
      {
        return properties;
      }
    }

    readonly static private Hashtable attrsInfo;
    public IDictionary AttrsInfo
    {
      get { return attrsInfo;}
    }

    /* IDataSupport section, not intended for public use*/
    Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
    {
      get
      {
        return base.Endpoint;
      }
      set
      {
        // Writes the inherited field directly, while the getter reads through base.Endpoint.
        end_point = value;
      }
    }
    public void SetProtocolDescription(ProtocolDescription pd)
    {
      protocolDescr = pd;
    }

    public void SetProtocolId(int prot_id)
    {
      protId = prot_id;
    }
    public IList CustomPackagers
    {
      get
      {
        return packagers;
      }
    }

    public object RetrieveReference()
    {
      // Returns null rather than the default so callers can tell that no reference was assigned.
      if (!properties.Contains("ReferenceID")) return null;
      return ReferenceID;
    }

    public void UpdateReference(object reference)
    {
      // A null reference leaves any existing ReferenceID untouched; a non-Int32 object throws on
      // the cast.
      if (reference == null) return;
      ReferenceID = (Int32) reference;
    }

    /* IAtributesSupport section */

    public override object this[string name]
    {
      get
      {
        // Stored values win over packed data, so a field set after decoding is returned without
        // parsing.
        if (properties.Contains(name)) return properties[name];
        if (_lazyParser.HasAttribute(name)) _lazyParser.Parse(name);
        // For a name that is neither stored nor packed, the dictionary lookup yields null.
        return properties[name];
      }
      set
      {
        // Each known name is cast to its field type, so a wrongly typed value throws
        // InvalidCastException; an unknown name is silently ignored.
        if (String.Compare(name, "ReferenceID") == 0) { properties[name] = (Int32) value; return; }
        if (String.Compare(name, "ThisDN") == 0) { properties[name] = (String) value; return; }
        if (String.Compare(name, "AgentWorkMode") == 0) { properties[name] = (AgentWorkMode) value; return; }
        if (String.Compare(name, "ThisQueue") == 0) { properties[name] = (String) value; return; }
        if (String.Compare(name, "Reasons") == 0) { properties[name] = (KeyValueCollection) value; return; }
        if (String.Compare(name, "Extensions") == 0) { properties[name] = (KeyValueCollection) value; return; }
      }
    }

    public override bool Contains(string name)
    {
      // True for packed fields not yet parsed, so Contains can report a field before its getter
      // has decoded it.
      return properties.Contains(name) || _lazyParser.HasAttribute(name);
    }

    /// <summary>
    /// Produces output from only those attributes, which were set
    /// </summary>
    /// <param name="hide">All sensetive data are hidden in string output</param>
    /// <param name="truncate">String output is truncated to limited number of characters depending on log level</param>
    /// <returns>string with all attributes those set</returns>
    public override string ToString(bool hide, bool truncate)
    {
      return ToStringHelper.ToString(this, hide, truncate);
    }
  }
}
