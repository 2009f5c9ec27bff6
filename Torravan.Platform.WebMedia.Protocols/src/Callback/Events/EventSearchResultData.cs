using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Events
{
  /// <summary>
  /// Data carrier behind EventSearchResult. Attribute values live in the properties dictionary, and
  /// values not yet read from the wire are parsed on demand by lazyParser.
  /// </summary>
  [Serializable]
      sealed class EventSearchResultData : EventSearchResult, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
  {
    
    /// <summary>
    /// Shared by all instances. It maps each property name to its type and wire name, for example
    /// ReferenceId to "refid".
    /// </summary>
    private static readonly Hashtable attrsInfo = new Hashtable();

    static EventSearchResultData()
    {
      attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false);
      // The list is decoded by SearchResultListCodec under the wire name "req".
      // SearchResultListCodec.GetList falls back to that same name.
      attrsInfo["SearchResultList"] = new CodecAttributeInfo<SearchResultListCodec>(typeof(SearchResultList), "SearchResultList", "req", false, false, true, false);
    }
    
    private readonly CodecLazyParser lazyParser;
    /// <summary>
    /// Get lazy parser of the message
    /// </summary>
    public CodecLazyParser LazyParser
    {
      get { return lazyParser; }
    }

    #region Class Methods

    public string GetEnumDescription(Type enumType, int val)
    {
      return CallbackEnumDescription.GetDescription(enumType, val);
    }
    #endregion
    
    private readonly IDictionary properties = new HybridDictionary();


    /// <summary>
    /// Every other constructor chains here, so lazyParser exists before any property is touched.
    /// </summary>
    public EventSearchResultData()
    {
      lazyParser = new CodecLazyParser(this);
    }

    /// <summary>
    /// Sets only the list. ReferenceId stays absent, so RetrieveReference returns null until it is
    /// assigned.
    /// </summary>
    public EventSearchResultData(
      SearchResultList searchResultList)
      : this()
    {
      properties["SearchResultList"] = searchResultList;
    }

    #region Public Properties
    public override int ReferenceId
    {
      // A missing value yields the type default instead of throwing. Use Contains to tell an
      // absent value from a real zero.
      get { 
        if (properties.Contains("ReferenceId"))
        {
          return (int)properties["ReferenceId"];
        }
        return (int)NullValues.GetDefault(typeof(int));
      }
      set {
        properties["ReferenceId"] = value;
      }
    }
    public override SearchResultList SearchResultList
    {
      get { 
        // Unlike ReferenceId, this getter triggers the lazy parse itself. A value that is already
        // stored is never re-parsed.
        if (lazyParser.HasAttribute("SearchResultList") && !properties.Contains("SearchResultList"))
        {
          lazyParser.Parse("SearchResultList");
        }
        if (properties.Contains("SearchResultList"))
        {
          return (SearchResultList)properties["SearchResultList"];
        }
        return (SearchResultList)NullValues.GetDefault(typeof(SearchResultList));
      }
      set {
        properties["SearchResultList"] = value;
      }
    }
    /// <summary>
    /// Gets the properties of the message.
    /// </summary>
    ///
    /// <value>
    /// Properties (attributes and extensions) in a form of collection.
    /// </value>
    public IDictionary Properties
    {
      get { return properties; }
    }
    
    /// <summary>
    /// Gets all public attribute information.
    /// </summary>
    ///
    /// <value>
    /// A collection of attribute information items.
    /// </value>
    public IDictionary AttrsInfo
    {
      get { return attrsInfo; }
    }
    #endregion
    #region IEndpointSupport impl
    Endpoint IEndpointSupport.Endpoint
    {
      get { return Endpoint; }
      set { end_point = value; }
    }
    #endregion
    #region IProtocolDescriptionSupport impl
    public void SetProtocolDescription(ProtocolDescription pd)
    {
      this.protocolDescr = pd;
    }
    #endregion
    #region IUpdatableProtocolId impl
    public void SetProtocolId(int prot_id)
    {
      this.protId = prot_id;
    }
    #endregion
    #region Internal Methods
    private ArrayList packagers;
    public IList CustomPackagers { get { return packagers; } }
    #endregion
    #region IReferenceable implementation
    /// <summary>
    /// Returns null rather than the default when ReferenceId was never set, so a real 0 and "unset"
    /// stay distinct.
    /// </summary>
    public object RetrieveReference()
    {
      if (!properties.Contains("ReferenceId"))
      {
        return null;
      }
      return this. ReferenceId;
    }

    public void UpdateReference(object reference)
    {
      if (reference == null)
      {
         return;
      }
      // This is an unboxing cast, so anything other than a boxed int throws InvalidCastException.
      // A null reference returns early instead.
      this.ReferenceId = ((System.Int32)(reference));
    }
    
    #endregion
    #region Indexer
    
    /// <summary>
    /// Gets values of the attributes and extensions.
    /// </summary>
    /// <param name="name">Name of the attribute or extension to retrieve value.</param>
    /// <returns>The attribute or extension value.</returns>
    /// <remarks>
    /// The Indexer is used to access a value of the attribute with a specified
    /// name, or a value of the extension with a specified key.
    /// </remarks>
    public override object this[string name]
    {
      get
      {
        // A value already stored wins. The parser is consulted only for names not yet in
        // properties.
        if (properties.Contains(name))
        {
          return properties[name];
        }
        if (lazyParser.HasAttribute(name))
        {
          lazyParser.Parse(name);
        }
        // The value is read again after parsing, so the result is whatever parsing stored. An
        // unknown name gives null.
        return properties[name];
      }
      set
      {
        // Only the declared attributes can be set here, each cast to its declared type. Any other
        // name is ignored.
        if (string.Compare(name, "ReferenceId") == 0)
        {
          properties[name] = (int)value;
          return;
        }
        if (string.Compare(name, "SearchResultList") == 0)
        {
          properties[name] = (SearchResultList)value;
          return;
        }
      }
    }

    /// <summary>
    /// Checks whether an attribute with the specified name is present in the message.
    /// </summary>
    /// <param name="name">Name of the attribute to check for.</param>
    /// <returns>Returns true if an attribute with the specified name exists.</returns>
    public override bool Contains(string name)
    {
        return properties.Contains(name) || lazyParser.HasAttribute(name);
    }
    #endregion

    
    /// <summary>
    /// Returns a string representation of all attributes and extensions of the message.
    /// </summary>
    ///
    /// <param name="hide">
    /// If <c>true</c>, the body of a long array or string will not be sent
    /// back to the output. Subclass implementation may use this flag to
    /// hide sensitive information like passwords.
    /// </param>
    ///
    /// <param name="truncate">
    /// If <c>true</c>, the body of a long array or string will be truncated
    /// when sent back to output.
    /// </param>
    ///
    /// <returns>
    /// A string representing all attributes and extensions.
    /// </returns>
    override public string ToString( bool hide, bool truncate )
    {
      return ToStringHelper.ToString(this, hide, truncate);
    }

  } // EventSearchResultData
} // namespace Torravan.Platform.WebMedia.Protocols.Callback.Events
