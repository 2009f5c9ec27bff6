/*
 * Represents a client registration request carrying a protocol name, a library version number, a
 * client name, a client id and an optional capabilities collection. All of these are stored in a
 * name-keyed dictionary described by a static attribute table. ClientCapabilities and the indexer
 * can fill a missing value through the lazy parser. The other typed getters read only the
 * dictionary and return NullValues defaults when a key is absent. Endpoint, protocol description
 * and protocol id are set on the base class through interface members, and the type carries no
 * ReferenceId and does not implement IReferenceable.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;

#endregion Using Directives

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	[Serializable()]
	sealed class RequestRegisterClientData : RequestRegisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId
	{
      #region Statics
      private static readonly Hashtable attrsInfo = new Hashtable();
      static RequestRegisterClientData()
      {
        attrsInfo["ProtocolName"] = new AttributeInfo(typeof(String), "PROTOCOL", "0", false, false, true, false);
        attrsInfo["LibraryInternalVersion"] = new AttributeInfo(typeof(Int32), "LIB_INTERNAL_VERSION", "33", false, false, true, false);
        attrsInfo["ClientName"] = new AttributeInfo(typeof(String), "CLIENT_NAME", "1", false, false, true, false);
        attrsInfo["ClientId"] = new AttributeInfo(typeof(Int32), "CLIENT_ID", "35", false, false, true, false);
        // ClientCapabilities is the only entry here described with StatKeyValueCodec, matching its
        // KeyValueCollection type.
        attrsInfo["ClientCapabilities"] = new CodecAttributeInfo<StatKeyValueCodec>(typeof(KeyValueCollection), "XAB_CAPABILITIES ", "71", false, false, true, false);

      }
      #endregion Statics

      #region Lazy parser
      /// <summary>
      /// Every constructor creates it with this instance. The ClientCapabilities getter and the
      /// indexer rely on Parse storing its result in properties.
      /// </summary>
      private readonly CodecLazyParser lazyParser;
      public CodecLazyParser LazyParser
      {
        get
        {
          return lazyParser;
        }
      }
      #endregion
      #region Properties
      public string GetEnumDescription(Type enumType, int val)
      {
        return StatServerEnumDescription.GetDescription(enumType, val);
      }
      #endregion Properties


      /// <summary>
      /// Backing store for every field. Presence of a key, not its value, decides whether getters
      /// return the stored value or a NullValues default.
      /// </summary>
      readonly IDictionary properties = new HybridDictionary();

        public RequestRegisterClientData()
        {
          lazyParser = new CodecLazyParser(this);;

        }


        /// <summary>
        /// Stores all five values, including a null capabilities collection. A stored null is then
        /// returned as null without any parse attempt.
        /// </summary>
        public RequestRegisterClientData(String protocolName, Int32 libraryInternalVersion, String clientName, Int32 clientId, KeyValueCollection clientCapabilities)
        {
          lazyParser = new CodecLazyParser(this);;

          properties["ProtocolName"] = protocolName;
          properties["LibraryInternalVersion"] = libraryInternalVersion;
          properties["ClientName"] = clientName;
          properties["ClientId"] = clientId;
          properties["ClientCapabilities"] = clientCapabilities;

        }

        



        /// <summary>
        /// Leaves ClientCapabilities absent, so its getter may fill it from the lazy parser or else
        /// return the KeyValueCollection default. Example: ("p", 1, "c", 7) reads back ProtocolName
        /// "p", LibraryInternalVersion 1, ClientName "c" and ClientId 7.
        /// </summary>
        public RequestRegisterClientData(String protocolName, Int32 libraryInternalVersion, String clientName, Int32 clientId)
        {
          lazyParser = new CodecLazyParser(this);;

          properties["ProtocolName"] = protocolName;
          properties["LibraryInternalVersion"] = libraryInternalVersion;
          properties["ClientName"] = clientName;
          properties["ClientId"] = clientId;

        }

        
      

      public override String ProtocolName
      {
        get
        {
            if (properties.Contains("ProtocolName"))
            {
                return (String)properties["ProtocolName"];
            }


            return (String)NullValues.GetDefault(typeof(String));
        }
        set
        {
          properties["ProtocolName"] = value;
        }
      }

      public override Int32 LibraryInternalVersion
      {
        get
        {
            // Like the other scalar getters, this reads only the dictionary and does not consult
            // the lazy parser.
            if (properties.Contains("LibraryInternalVersion"))
            {
                return (Int32)properties["LibraryInternalVersion"];
            }


            return (Int32)NullValues.GetDefault(typeof(Int32));
        }
        set
        {
          properties["LibraryInternalVersion"] = value;
        }
      }

      public override String ClientName
      {
        get
        {
            if (properties.Contains("ClientName"))
            {
                return (String)properties["ClientName"];
            }


            return (String)NullValues.GetDefault(typeof(String));
        }
        set
        {
          properties["ClientName"] = value;
        }
      }

      public override Int32 ClientId
      {
        get
        {
            if (properties.Contains("ClientId"))
            {
                return (Int32)properties["ClientId"];
            }


            return (Int32)NullValues.GetDefault(typeof(Int32));
        }
        set
        {
          properties["ClientId"] = value;
        }
      }

	  public override KeyValueCollection ClientCapabilities
      {
        get
        {
          // Parses only while the key is absent, so a value stored by a setter or an earlier parse
          // is never overwritten here. If the parse stores nothing, the default is returned and
          // the next read tries again.
          if (lazyParser.HasAttribute("ClientCapabilities") && !properties.Contains("ClientCapabilities"))
          {
            lazyParser.Parse("ClientCapabilities");
          }

            if (properties.Contains("ClientCapabilities"))
            {
              return (KeyValueCollection)properties["ClientCapabilities"];
            }


            return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
        set
        {
          properties["ClientCapabilities"] = value;
        }
      }
      
      #region IDataSupport implementationEx

		public IDictionary Properties
		{
			get	{ return properties; }
		}

        public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

        /// <summary>
        /// Reachable only through IEndpointSupport. Writes go to the base field end_point, and
        /// reads go through the base Endpoint property.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
		{
			set
			{
				base.end_point = value;
			}
			get { return base.Endpoint; }
		}

		/// <summary>
		/// Replaces the base field protocolDescr with the given description, storing a null as is.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Replaces the base field protId with the given id.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

        /// <summary>
        /// Marked NonSerialized, so a deserialized instance starts with null here and
        /// CustomPackagers recreates an empty list when first read.
        /// </summary>
        [NonSerialized]
        ArrayList packagers = null;

        public IList CustomPackagers
        {
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
        }

        #endregion

       
       /// <summary>
       /// Returns a stored value first, otherwise makes one parse attempt for a name the parser
       /// knows. If the name is still missing, the result is null rather than an exception.
       /// </summary>
       public override object this[string name]
      {
        get
        {
          if (properties.Contains(name))
          {
            return properties[name];
          }

          if (lazyParser.HasAttribute(name))
          {
            lazyParser.Parse(name);
          }

          return properties[name];
        }
        // Each of the five names is cast to its declared type before storing, so a wrong type
        // throws and nothing is stored. Any other name is ignored without error.
        set
        {
          if (String.Compare(name, "ProtocolName") == 0)
          {
            properties[name] = (String)value;
            return;
          }
          if (String.Compare(name, "LibraryInternalVersion") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "ClientName") == 0)
          {
            properties[name] = (String)value;
            return;
          }
          if (String.Compare(name, "ClientId") == 0)
          {
            properties[name] = (Int32)value;
            return;
          }
          if (String.Compare(name, "ClientCapabilities") == 0)
          {
            properties[name] = (KeyValueCollection)value;
            return;
          }
        }


      }

      /// <summary>
      /// True when the name is stored or still parseable, even if a typed getter would return a
      /// default for it.
      /// </summary>
      public override bool Contains(string name)
      {
        return properties.Contains(name) || lazyParser.HasAttribute(name);
      }
      /// <summary>
      /// Formatting is left to ToStringHelper, with the hide and truncate flags passed through
      /// unchanged.
      /// </summary>
      public override String ToString(bool hide, bool truncate)
      {
        return ToStringHelper.ToString(this, hide, truncate);
      }

		
	}

}
