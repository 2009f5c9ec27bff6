namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
  using Torravan.Platform.Commons.Protocols;
  using Torravan.Platform.Commons.Protocols.Internal;
  using Torravan.Platform.Commons.Collections;



  /* ------------------------------------------------------------
  Description : Implementation of the RequestSetDNDOnData class.
  ------------------------------------------------------------ */
	[Serializable]
	sealed internal class RequestSetDNDOnData : RequestSetDNDOn, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
    /// <summary>
    /// Created in every constructor and never replaced, so the lazy getters, indexer and Contains
    /// need no null check.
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
    /// Only keys present here count as set; this message carries no AgentWorkMode or ThisQueue.
    /// </summary>
    private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// No arguments constructor, mainly used by automatic message decoding
		/// </summary>
		public RequestSetDNDOnData():base()
		{
      _lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Full constructor, added automatically for now, to ease use of messages
		/// </summary>
		/// <param name="thisDN">DN that is to receive private message notifications. (DN Number, switch)</param>
		/// <param name="reasons">Optional. Specifies user-defined reasons to turn DND mode on and off. (KVList)</param>
		/// <param name="extensions">Optional. (KVList)</param>

		public RequestSetDNDOnData(string thisDN, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			// Keys are stored even for null arguments, so a null reasons or extensions counts as
			// present and is never lazily parsed.
			properties["ThisDN"] = thisDN;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}
		/// <summary>
		/// Shared by all instances; entries must match the indexer cases and property names.
		/// </summary>
		static RequestSetDNDOnData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}
		/// <summary>
		/// Constructor with mandatory parameters.
		/// Added automatically for now, to ease creation of message with mandatory fields. You still
    /// need to add optional fields manually.
		/// </summary>
		/// <param name="thisDN">DN that is to receive private message notifications. (DN Number, switch)</param>

		public RequestSetDNDOnData(string thisDN)
			: this()
		{
			properties["ThisDN"] = thisDN;
		}
    /// <summary>
    /// Gets or sets the value of field ReferenceID.<br/>
    /// Available since release 8.0.000.14.
    /// </summary>
    public override int ReferenceID
    {
      get
      {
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
    /// DN that is to receive private message notifications. (DN Number, switch)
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
    /// Gets or sets the value of field Reasons.<br/>
    /// Optional. Specifies user-defined reasons to turn DND mode on and off. (KVList)
    /// </summary>
    public override KeyValueCollection Reasons
    {
      get
      {
        // Decoded on first read only; a value already stored, even null, stops parsing.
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
    /// Optional. (KVList)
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
      // Null means no reference was assigned, distinct from an explicit zero.
      if (!properties.Contains("ReferenceID")) return null;
      return ReferenceID;
    }

    public void UpdateReference(object reference)
    {
      // A null reference leaves ReferenceID unchanged; a non-Int32 object throws on the cast.
      if (reference == null) return;
      ReferenceID = (Int32) reference;
    }

    /* IAtributesSupport section */

    public override object this[string name]
    {
      get
      {
        if (properties.Contains(name)) return properties[name];
        if (_lazyParser.HasAttribute(name)) _lazyParser.Parse(name);
        // Yields null for a name neither stored nor packed.
        return properties[name];
      }
      set
      {
        // Known names are cast to their field type and may throw; any other name, such as
        // AgentWorkMode, is ignored.
        if (String.Compare(name, "ReferenceID") == 0) { properties[name] = (Int32) value; return; }
        if (String.Compare(name, "ThisDN") == 0) { properties[name] = (String) value; return; }
        if (String.Compare(name, "Reasons") == 0) { properties[name] = (KeyValueCollection) value; return; }
        if (String.Compare(name, "Extensions") == 0) { properties[name] = (KeyValueCollection) value; return; }
      }
    }

    public override bool Contains(string name)
    {
      // True for packed fields not yet parsed.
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
